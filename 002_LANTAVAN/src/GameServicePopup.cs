/*
 * Game-service sign-in popup. Link starts authentication, passes CloseActivePopup as its callback,
 * and logs the acceptance.
 */
using System;

public class GameServicePopup : Popup 
{
    public override PopupType Type
    {
        get { return PopupType.GameService; }
    }

    public void OnEnable()
    {
        NorleBex.Analytics.Event("GameServices:PopupShown");
    }

    public void Link()
    {
        GameService.Authenticate(Popups.CloseActivePopup);
        NorleBex.Analytics.Event("GameServices:PopupAccepted");
    }
}
