/*
 * Holds references to a yes/cancel dialog's labels and buttons, with no behavior.
 */
using UnityEngine;

public class UIYesCancel : MonoBehaviour
{
    public UILabel uiLabel_YesCancel_desc;
    public UILabel uiLabel_Yes;
    public UILabel uiLabel_No;
    public UIButtonTween yesButton;
    public UIButtonTween cancelButton;
}
