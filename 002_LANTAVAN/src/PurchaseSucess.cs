/*
 * Success notice that closes itself through Popups one second after each time it is enabled.
 */
using UnityEngine;
using System.Collections;

public class PurchaseSucess : Popup 
{
    public override PopupType Type { get { return PopupType.PurchaseSuccess; } }

    public void OnEnable()
    {
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(1f);

        Popups.CloseActivePopup();
    }
}
