/*
 * Represents one upgrade row. SetContentData fills its labels from the current level and picks the
 * next level's coin price from the matching UpgradeManager array. BuyClick, sent by the row's buy
 * button, spends points, raises and saves the level, and refreshes the row. A row at the last
 * level swaps its button sprite, and that sprite name is what blocks further buying.
 */
using UnityEngine;

public class UpgradeContent : MonoBehaviour {

	public	UISprite	m_usBG;
	
	public	UISprite	m_usButton;
	
	public	UILabel		m_ulPrice;
	public	UILabel		m_ulTitle;
	
	public	UILabel		m_ulLevel;
	public	UILabel		m_ulTitle2;
	
	public	int			m_nPrice;
	
	public	int			m_nArray;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public	void	SetContentData(int nArray, string sName, int nLevel)
	{
		m_ulTitle.text	= sName;
		m_ulTitle2.text	= string.Empty;
		
		// Levels are stored from 0, so level 0 shows as Lv. 1.
		m_ulLevel.text	= "Lv. " + (nLevel + 1).ToString();
		
		m_nArray	= nArray;
		
		UpgradeInfo[]	upArray;
		
		// m_nArray is an UPGRADETYPE value; unknown values get an empty array and show as full.
		switch((UpgradeManager.UPGRADETYPE)m_nArray)
		{
			case UpgradeManager.UPGRADETYPE.PASTURE:
				upArray	= UpgradeManager.instance.m_pPasture;
				break;
				//-------------------------------
			case UpgradeManager.UPGRADETYPE.COINTIME:
				upArray	= UpgradeManager.instance.m_pCoinTime;
				break;
				//-------------------------------
			case UpgradeManager.UPGRADETYPE.COINMULTIPLY:
				upArray	= UpgradeManager.instance.m_pCoinMultiply;
				break;
				//-------------------------------
			case UpgradeManager.UPGRADETYPE.ATTACKCLICK:
				upArray	= UpgradeManager.instance.m_pAttackClick;
				break;
				//-------------------------------
			case UpgradeManager.UPGRADETYPE.ATTACKTIME:
				upArray	= UpgradeManager.instance.m_pAttackTime;
				break;
				//-------------------------------
			default:
				upArray	= new UpgradeInfo[0];
				break;
		}
			
		// The next level's data is at nLevel + 1. With 5 entries, level 3 reads entry 4's price,
		// while level 4 gives 5 <= 5 and the row is marked full.
		if(upArray.Length <= nLevel + 1)
		{
			m_ulPrice.gameObject.SetActive(false);
			
			m_usButton.spriteName = "upgrade_bttn_full_001";
		}
		else
		{
			m_ulPrice.text	= upArray[nLevel + 1].m_nCoinPrice.ToString();
			m_nPrice		= upArray[nLevel + 1].m_nCoinPrice;
		}
	}
	//----------------------------------------------
	//List BuyButton Click;
	void	BuyClick()
	{
		if(m_usButton.spriteName == "upgrade_bttn_full_001")
		{
			Debug.Log("Upgrade Full");
			return;
		}
		if(PlayerManager.instance.GetPoint() >= m_nPrice)
		{
			// Points are taken as a negative SetPoint value. The new level is saved under the
			// type's enum name, the same key UpgradeManager loads.
			PlayerManager.instance.SetPoint(-m_nPrice);
			
			UpgradeManager.instance.m_anUpgrade[m_nArray]++;
			PlayerManager.instance.SetPrefs(((UpgradeManager.UPGRADETYPE)m_nArray).ToString(), UpgradeManager.instance.m_anUpgrade[m_nArray]);
			
			SetContentData(m_nArray, UpgradeManager.instance.m_asUpgradeName[m_nArray], UpgradeManager.instance.m_anUpgrade[m_nArray]);
			
			if(null == PlayScene.instance)
			{
				Debug.LogError("PlayScene.instance : Null");
				return;
			}
			
			PlayScene.instance.UpgradeManagerInfo();
		}
		else
		{
			Debug.Log("Not Coin");
			
			PlayScene.instance.UpgradeXButton();
			
			PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.COINCHECK);
		}
	}
	
}
