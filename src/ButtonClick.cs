using UnityEngine;

/// <summary>
/// OK/CANCEL of an animal's placement UI, or the close button of its info popup.
/// </summary>
public class ButtonClick : MonoBehaviour
{
    public enum BUTTONTYPE
    {
        OK,
        CANCEL,
    }

    public BUTTONTYPE m_eButtonType;

    void OnClick()
    {
        // While a placement UI is open the button belongs to it.
        if (AnimalManager.instance.GetDisposeModeCheck())
            AnimalManager.instance.DisposePopupMessage(m_eButtonType);
        else
            AnimalManager.instance.AnimalPopupDelete(m_eButtonType);
    }
}
