using UnityEngine;
using System;

/// <summary>
/// Settings of a play stage.
/// </summary>
[Serializable]
public class StageInfo
{
    public bool m_bCoinEffectCheck;
}

/// <summary>
/// Singleton of the play stage: its shop and upgrade windows, its popups, and the coins the herd
/// earns every COINTIME seconds once it is loaded.
/// </summary>
public class PlayScene : MonoBehaviour
{
    //싱글톤 선언
    private static PlayScene _instance;
    public static PlayScene instance { get { return _instance; } }

    // Set by StageInfoManager once the herd is loaded.
    [HideInInspector]
    public bool m_bInitLoadCheck;

    public StageInfo m_pStageInfo;

    // The shop window holds its ShopList.
    public GameObject m_goShopWindow;
    public GameObject m_goUpgradeWindow;

    private float m_fCoinTime;
    private float m_fTime;

    void Start()
    {
        if (_instance)
            DestroyImmediate(this.gameObject);
        else
            _instance = this;
    }

    void Update()
    {
        if (!m_bInitLoadCheck)
            return;

        if (0 == m_fCoinTime)
        {
            UpgradeManagerInfo();
            return;
        }

        m_fTime = m_fTime + Time.deltaTime;

        if (m_fTime >= m_fCoinTime)
        {
            m_fTime = 0;
            AnimalManager.instance.PlayTimeCoin();
        }
    }

    //상점 열기, 닫기
    public void SetShopActive(bool bFlag)
    {
        m_goShopWindow.SetActive(bFlag);

        if (bFlag)
            m_goShopWindow.GetComponent<ShopList>().CreateScroll();
    }

    public void PopupDestory()
    {
        PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.NONE);
    }

    public void UpgradeXButton()
    {
        m_goUpgradeWindow.SetActive(false);
    }

    /// <summary>
    /// Reads the COINTIME level's seconds, once UpgradeManager has its levels.
    /// </summary>
    public void UpgradeManagerInfo()
    {
        if (null == UpgradeManager.instance || null == UpgradeManager.instance.m_anUpgrade)
            return;

        m_fCoinTime = UpgradeManager.instance.m_pCoinTime[UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINTIME]].m_nValue;
    }
}
