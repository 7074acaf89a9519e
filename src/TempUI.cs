using UnityEngine;

/// <summary>
/// Singleton that StoreTempUI puts in its store placement mode when the store opens.
/// </summary>
public class TempUI : MonoBehaviour
{
    //싱글톤 선언
    private static TempUI _instance;
    public static TempUI instance { get { return _instance; } }

    [HideInInspector]
    public bool m_bStoreDisposeMode;

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    public void StoreDisposeMode()
    {
        m_bStoreDisposeMode = true;
    }
}
