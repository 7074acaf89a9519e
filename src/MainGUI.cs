using UnityEngine;

/// <summary>
/// Singleton of the main interface; holds the store list that StoreTempUI opens and closes.
/// </summary>
public class MainGUI : MonoBehaviour
{
    //싱글톤 선언
    private static MainGUI _instance;
    public static MainGUI instance { get { return _instance; } }

    public GameObject m_goStoreList;

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }
}
