using UnityEngine;

/// <summary>
/// Singleton of the player's coins, experience and level, saved in PlayerPrefs.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    //싱글톤 선언
    private static PlayerManager _instance;
    public static PlayerManager instance { get { return _instance; } }

    public int m_nLevel = 1;
    public int m_nPlayerPoint;
    public int m_nPlayerXP;

    /// <summary>
    /// Total experience that ends each level: entry 0 ends level 1.
    /// </summary>
    public int[] m_anLevelXP;

    void Start()
    {
        if (_instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;

        // A save replaces the scene's starting values.
        if (PlayerPrefs.HasKey("PlayerPoint"))
        {
            m_nPlayerPoint = GetPrefs("PlayerPoint");
            m_nPlayerXP = GetPrefs("PlayerXP");
            m_nLevel = GetPrefs("PlayerLevel");
        }
    }

    //음수면 지불
    public void SetPoint(int nPoint)
    {
        m_nPlayerPoint = m_nPlayerPoint + nPoint;
        Save();
    }

    public int GetPoint()
    {
        return m_nPlayerPoint;
    }

    public void SetXP(int nXP)
    {
        m_nPlayerXP = m_nPlayerXP + nXP;

        //레벨 업
        while (m_nLevel <= m_anLevelXP.Length && m_nPlayerXP >= m_anLevelXP[m_nLevel - 1])
            m_nLevel++;

        Save();
    }

    private void Save()
    {
        SetPrefs("PlayerPoint", m_nPlayerPoint);
        SetPrefs("PlayerXP", m_nPlayerXP);
        SetPrefs("PlayerLevel", m_nLevel);
    }

    public void SetPrefs(string sItem, int nValue)
    {
        PlayerPrefs.SetInt(sItem, nValue);
    }

    public int GetPrefs(string sItem)
    {
        return PlayerPrefs.GetInt(sItem);
    }
}
