/*
 * Quit confirmation popup; Quit exits the application through Application.Quit.
 */
using UnityEngine;

public class QuitPopup : Popup 
{
    public void Quit()
    {
        Application.Quit();
    }

    public override PopupType Type
    {
        get
        {
            return PopupType.Quit;
        }
    }
}
