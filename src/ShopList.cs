/*
 * Builds the shop's scrolling list for the current stage. CreateScroll waits until
 * StageInfoManager exists, removes any earlier rows, and picks the stage's six names, prices and
 * level limits. It then clones one ShopContent row per entry into the grid and gives each row its
 * data and the player's count of that animal type. Rows map to consecutive animal types starting
 * at TYPE1, and the grid is laid out once all rows exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopList : MonoBehaviour 
{
  public UIDragScrollView	m_udsvContent;
  public UIGrid				    m_ugdContent;
  public UIPanel			    m_uplScroll;

  public UIScrollView		  m_usvContent;

  [HideInInspector]
	public List<ShopContent>	m_lpStoreListMenu ;

	// Use this for initialization
	void Start () 
  {
  
  }
  
  // Update is called once per frame
  void Update () 
  {
  
  }

  public void CreateScroll()
  {
    // When the manager is missing, a coroutine calls CreateScroll again after 0.1 s, repeating
    // until the manager appears.
    if(!StageInfoManagerInstanceCheck()) return ;

    ResetScroll();

    int nMaxMenu = 0;
    string sAnimalIconName = string.Empty ;
    string[] sName = new string[0];
    int[] nPrice = new int[0];
    int[] nLimitLevel = new int[0];

    // Any other stage level, such as COVERMENU, leaves nMaxMenu at 0, so no rows are created.
    switch(StageInfoManager.instance.m_eStageLevelType)
    {
      case StageInfoManager.STAGELEVEL.STAGELEVEL1:
        sAnimalIconName = "shop_pig_";
        nMaxMenu = 6;
        sName = new string[] { "WHITE PIG", "PINK PIG", "BLACK PIG", "WHITE-COLLAR PIG", 
                                       "BLACK-SPOT PIG", "SPECIAL PIG" };
        nPrice = new int[] { 200, 260, 290, 350, 480, 0 };
        nLimitLevel = new int[] { 1, 3, 4, 5, 6, 99999 };
        break ;
      case StageInfoManager.STAGELEVEL.STAGELEVEL2:
        sAnimalIconName = "shop_goat_";
        nMaxMenu = 6;
        sName = new string[] { "WHITE GOAT", "BLACK GOAT", "GREY-SPOT GOAT", "BROWN GOAT", 
                                       "DARK-BROWN GOAT", "SPECIAL GOAT" };
        nPrice = new int[] { 530, 650, 780, 890, 950, 0 };
        nLimitLevel = new int[] { 7, 8, 9, 10, 11, 99999 };
        break ;
    }

    // The template row is switched on while cloning so the copies start active, and switched off
    // afterwards so the template itself stays hidden.
    m_udsvContent.gameObject.SetActive(true);

    m_lpStoreListMenu = new List<ShopContent>();

    AnimalManager.ANIMALTYPE eType = AnimalManager.ANIMALTYPE.TYPE1;

    for(int i = 0; nMaxMenu > i ; ++i)
    {
      m_lpStoreListMenu.Add(NGUITools.AddChild(m_ugdContent.gameObject, m_udsvContent.gameObject).GetComponent<ShopContent>());
      m_lpStoreListMenu[i].gameObject.layer = m_usvContent.gameObject.layer;

      // Rows are named by position with three digits, 001 to 006, and that name also completes the
      // icon sprite name, e.g. shop_pig_003.
      m_lpStoreListMenu[i].gameObject.name = (i+1).ToString("000");

      string sIcon = sAnimalIconName + m_lpStoreListMenu[i].gameObject.name;

      // The special entry borrows the fifth row's icon, so row 006 uses shop_pig_005 or
      // shop_goat_005, which SetMenuInfo then ends with _unable.
      if(99999 == nLimitLevel[i])
      {
        switch(StageInfoManager.instance.m_eStageLevelType)
        {
          case StageInfoManager.STAGELEVEL.STAGELEVEL1:
            sIcon = sAnimalIconName + m_lpStoreListMenu[4].gameObject.name;
            break ; 
          case StageInfoManager.STAGELEVEL.STAGELEVEL2:
            sIcon = sAnimalIconName + m_lpStoreListMenu[4].gameObject.name;
            break ; 
        }
      }

      // Row i sells animal type TYPE1 + i, and its count is the number of the player's animals
      // whose current type is that one.
      m_lpStoreListMenu[i].SetMenuInfo(StageInfoManager.instance.m_eStageLevelType, eType+i, 
                                       sIcon,
                                       sName[i], nPrice[i], nLimitLevel[i], GetAnimalTypeCount(eType+i));
    }

    m_udsvContent.gameObject.SetActive(false);

    // Reposition lays the grid out immediately, and repositionNow requests a further layout pass.
    m_ugdContent.Reposition();
    m_ugdContent.repositionNow = true;
  }

  /// <summary>
  /// Counts the entries in AnimalManager's data whose current type matches; it returns 0 when the
  /// manager or its list is missing or empty.
  /// </summary>
  private int GetAnimalTypeCount(AnimalManager.ANIMALTYPE eType)
  {
    int nCount = 0;

    if(null != AnimalManager.instance)
    {
      if(null != AnimalManager.instance.GetAnimalData())
      {
        if(0 < AnimalManager.instance.GetAnimalData().Count)
        {
          for(int i = 0; AnimalManager.instance.GetAnimalData().Count > i ; ++i)
          {
            if(eType == AnimalManager.instance.GetAnimalData()[i].m_eNowType)
            {
              ++nCount ;
            }
          }
        }
      }
    }

    return nCount;
  }

	/// <summary>
	/// Destroys every earlier row and drops the list. An existing but empty list is left as it is,
	/// and CreateScroll replaces it anyway.
	/// </summary>
	void ResetScroll()
	{
		if(null != m_lpStoreListMenu)
		{
			if(0 < m_lpStoreListMenu.Count)
			{
				for(int i = 0; m_lpStoreListMenu.Count > i ; i++)
				{
					DestroyObject(m_lpStoreListMenu[i].gameObject);
				}
				m_lpStoreListMenu.Clear();
				m_lpStoreListMenu = null ;
			}
		}
	}

  private bool StageInfoManagerInstanceCheck()
	{
		if(null == StageInfoManager.instance)
		{
			StartCoroutine(StageInfoManagerInstance(0.1f));
			return false;
		}  else {
			return true; 
		}
	}

	IEnumerator StageInfoManagerInstance(float delay)
	{
		yield return new WaitForSeconds(delay);
    CreateScroll();
	}
}
