using UnityEngine;

/// <summary>
/// Singleton holding the shadow and the effects that AnimalManager copies.
/// </summary>
public class EffectManager : MonoBehaviour
{
    //싱글톤 선언
    private static EffectManager _instance;
    public static EffectManager instance { get { return _instance; } }

    public enum EFFECTTYPE
    {
        ANIMALARRAGEMENT,//배치
        ANIMALSELL,//판매
    }

    public GameObject m_goObjectShadow;

    // Indexed by EFFECTTYPE.
    public GameObject[] m_goEffect;

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    public GameObject GetEffectType(EFFECTTYPE eType)
    {
        return m_goEffect[(int)eType];
    }
}
