using UnityEngine;

/// <summary>
/// Singleton of the menu scene; an ad's end closes its popups.
/// </summary>
public class MenuScene : MonoBehaviour
{
    //싱글톤 선언
    private static MenuScene _instance;
    public static MenuScene instance { get { return _instance; } }

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    public void PopupDestory()
    {
        PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.NONE);
    }
}
