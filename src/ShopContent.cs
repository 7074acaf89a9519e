/*
 * Drives one row of the animal shop list. SetMenuInfo fills the row from the caller's data and the
 * player's level, picks one of three looks, and sets whether the row sells. OnPress then uses that
 * sell type and the stored price. A buyable row records its world y on press and on release, and
 * only a release at the same y counts as a tap. A tap closes the shop and then either opens the
 * coin popup or passes the price and animal type to AnimalManager.
 */
using UnityEngine;

public class ShopContent : MonoBehaviour 
{
  private StageInfoManager.STAGELEVEL    m_eStageType;

  public UISprite m_uspBG;
  public UILabel m_ulbCount;
  public UILabel m_ulbName;
  public UISprite m_uspAnimalIcon;
  public UISprite m_uspCoinIcon;
  public UILabel m_ulbCoinPrice;

  private Dispose								   m_pDispose;

  public bool      m_bPressCheck;

  private AnimalManager.ANIMALTYPE   m_eAnimalType;

  public enum SELLTYPE
  {
    SELL     = 0, 
    NOTSELL  = 1
  }

  private SELLTYPE                   m_eSellType;

  /// <summary>
  /// Price shown on a buyable row and compared with the player's points when the row is tapped; it
  /// is set only in the buyable case of SetMenuInfo.
  /// </summary>
  private int                        m_nBuyPrice;
  /// <summary>
  /// World y of the row at press and at release; OnPress compares the two as exact floats.
  /// </summary>
  private float					           m_fDownYPos;
  private float					           m_fUpYPos;

	// Use this for initialization
	void Start () 
  {
  
  }
  
  // Update is called once per frame
  void Update () 
  {
  
  }

  public void SetMenuInfo(StageInfoManager.STAGELEVEL eStageType, AnimalManager.ANIMALTYPE eAnimalType, string sAnimalIconName, 
                          string sAnimalName, int nPrice, int nLimitLevel, int nAnimalCount)
  {
    m_eStageType = StageInfoManager.STAGELEVEL.STAGELEVEL1;
    m_eAnimalType = eAnimalType;

    switch(eStageType)
    {
      case StageInfoManager.STAGELEVEL.STAGELEVEL1: break ;
      case StageInfoManager.STAGELEVEL.STAGELEVEL2: break ;
    }

    // Without a PlayerManager, nothing on the row is filled in or changed.
    if(null != PlayerManager.instance)
    {
      // Buyable case: the player's level meets the row's limit, e.g. level 4 against a limit of 4.
      if(PlayerManager.instance.m_nLevel >= nLimitLevel)
      {
        m_uspAnimalIcon.spriteName  = sAnimalIconName+"_able";
        m_ulbName.text              = sAnimalName;
        m_ulbCoinPrice.text         = nPrice.ToString();
        m_nBuyPrice                 = nPrice;
        m_ulbCoinPrice.color        = Color.white;
        m_ulbCoinPrice.AssumeNaturalSize();
		// The coin icon goes left of the price label by the label's lineWidth plus 7 units and
		// keeps its own y and z; with the label at x 100 and a lineWidth of 40, the icon lands at
		// x 53.
		m_uspCoinIcon.transform.localPosition = new Vector3(m_ulbCoinPrice.transform.localPosition.x - m_ulbCoinPrice.lineWidth - 7.0f, 
                                                        m_uspCoinIcon.transform.localPosition.y, 
                                                        m_uspCoinIcon.transform.localPosition.z) ;

        m_eSellType                 = SELLTYPE.SELL;
        m_ulbCount.text             = nAnimalCount.ToString();
      }
      else if(99999 == nLimitLevel)
      {
        // A limit of 99999 marks the stage's special animal. Because the level test comes first,
        // this shows a greyed panel named after the stage, with the price, coin icon and count
        // hidden.
        m_uspAnimalIcon.spriteName  = sAnimalIconName + "_unable";
        switch(eStageType)
        {
          case StageInfoManager.STAGELEVEL.STAGELEVEL1: m_ulbName.text = "SPECIAL PIG"; break ;
          case StageInfoManager.STAGELEVEL.STAGELEVEL2: m_ulbName.text = "SPECIAL GOAT"; break ;
        }

        m_uspBG.spriteName          = "panel_unable_001";
        m_uspCoinIcon.gameObject.SetActive(false);
        m_ulbCount.gameObject.SetActive(false);
        m_ulbCoinPrice.color        = Color.white;
        m_ulbCoinPrice.gameObject.SetActive(false);

        m_eSellType                 = SELLTYPE.NOTSELL;
      }
      else
      {
        // Locked case: the price label is reused to show the level needed, e.g. REACH LEVEL 6 in
        // red.
        m_uspAnimalIcon.spriteName  = sAnimalIconName + "_unable" ;
        m_ulbName.text              = sAnimalName;
        m_uspBG.spriteName          = "panel_unable_001";
        m_uspCoinIcon.gameObject.SetActive(false);
        m_ulbCount.gameObject.SetActive(false);

        m_ulbCoinPrice.text         = "REACH LEVEL "+nLimitLevel.ToString();
        m_ulbCoinPrice.color        = Color.red;

        m_eSellType                 = SELLTYPE.NOTSELL;
      }
    }
  }

  void OnClick() 
  {
  }

  void OnPress(bool bFlag)
  {
	  // Rows set as not for sale ignore presses entirely, so press state and stored positions stay
	  // unchanged.
	  if(SELLTYPE.NOTSELL == m_eSellType) return ;

	  m_bPressCheck = bFlag;

    if(false == bFlag)
	  {
		  m_fUpYPos = transform.position.y;
		  // Only an exact tap buys. Any vertical movement between press and release, such as
		  // scrolling the list, cancels the purchase and leaves the shop open.
		  if(m_fDownYPos == m_fUpYPos)
		  {
        // The shop closes on every tap of a buyable row, including when the player cannot afford
        // it.
        PlayScene.instance.SetShopActive(false);
			  // The shop is already closed here, so a short balance only adds the coin popup; no
			  // price or animal is passed on.
			  if(PlayerManager.instance.m_nPlayerPoint < m_nBuyPrice)
			  {
				  PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.COINCHECK);
				  //실패
				  return ;
			  }

			  // The price is recorded on AnimalManager first, and then one animal of this row's
			  // type is added.
			  AnimalManager.instance.m_nBuyAnimalPrice = m_nBuyPrice;
			  AnimalManager.instance.AddAnimal(m_eAnimalType);
			  // A held Dispose object has its local y set to 0, and the reference is then dropped,
			  // so this runs once per reference.
			  if(null != m_pDispose)
			  {
				  m_pDispose.transform.localPosition = new Vector3(m_pDispose.transform.localPosition.x, 
                                                       0.0f, m_pDispose.transform.localPosition.z);
				  m_pDispose = null ;
			  }
		  }
	  }
	  else
	  {
		  // Press down: remember the row's y for the comparison on release.
		  m_fDownYPos = transform.position.y;
	  }
  }

  private void OnDrag() 
  {
  }
}
