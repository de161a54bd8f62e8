/*
 * Failure notice that closes itself through Popups 1.5 seconds after each time it is enabled.
 */
using UnityEngine;
using System.Collections;

public class PurchaseFailed : Popup 
{
    public override PopupType Type { get { return PopupType.PurchaseFailed; } }

    public void OnEnable()
    {
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(1.5f);

        Popups.CloseActivePopup();
    }
}
