using UnityEngine;

/// <summary>
/// Singleton that shows one popup at a time and keeps which one is open.
/// </summary>
public class PopupManager : MonoBehaviour
{
    //싱글톤 선언
    private static PopupManager _instance;
    public static PopupManager instance { get { return _instance; } }

    public enum POPUPTYPE
    {
        FARMFULLPOPUP,//농장 가득 참
        COINCHECK,//코인 부족
        NONE,//닫힘
    }

    [HideInInspector]
    public POPUPTYPE m_ePopupType = POPUPTYPE.NONE;

    private GameObject m_goPopup;

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    /// <summary>
    /// Shows that popup in place of the open one; NONE only closes.
    /// </summary>
    public void SetPopupType(POPUPTYPE eType)
    {
        if (null != m_goPopup)
            Destroy(m_goPopup);

        m_ePopupType = eType;

        if (POPUPTYPE.NONE != eType)
        {
            m_goPopup = (GameObject)Instantiate(Resources.Load("Popup/" + eType.ToString()));
            m_goPopup.transform.parent = transform;
        }
    }
}
