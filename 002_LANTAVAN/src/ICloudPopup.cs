/*
 * Popup registered as the ICloud type, with no behaviour beyond the base.
 */
using UnityEngine;

public class ICloudPopup : Popup 
{
    public override PopupType Type { get { return PopupType.ICloud; } }
}
