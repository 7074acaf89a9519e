/*
 * Builds a vertical store menu at run time from a template category button and a template content
 * item. ResetMenu first destroys the previous clones through ClearMenu and then stacks one
 * category clone per entry downward. Only for the selected index does it fill that category's
 * scroll grid with content clones and clip the grid to the height the buttons leave free. Category
 * clones are named by their index, which StoreMenu parses and sends back as ClickMenu to rebuild
 * the menu.
 */
using UnityEngine;

/// <summary>
/// The inspector length of m_pContent sets how many content rows that category gets, and its slots
/// are overwritten by the clones.
/// </summary>
[System.Serializable]
public class StoreCategory
{
	public StoreMenu m_pCategory;
	public StoreContent[] m_pContent;
}

public class StoreListMenu : MonoBehaviour {
	
	//Menu;
	public	StoreMenu		m_pBasicMenu;
	public	UIDragScrollView	m_udsvContent;
	public	UIGrid				m_ugdContent;
	public	UIPanel				m_uplScroll;
	public	UIScrollView		m_usvContent;
	
	//CategoryCount;
	public	StoreCategory[]		m_pCategoryCount;
	//상위 판넬.
	public	GameObject		m_goStoreRoot;
	
	//현재 선택 된 개수;
	public	int					m_nIndex	= 0;
	
	// Use this for initialization
	void Start () {
		ResetMenu();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void	ResetMenu()
	{
		ClearMenu();
		
		float			y			= 0;
		Vector2			vScroll		= Vector2.one;
		UIRoot	uir			= GameObject.Find("UI_Root").GetComponent<UIRoot>();
		
		
		// All category heights plus one content row must stay below the root height, e.g. 3×100 +
		// 120 = 420 < 1280. Otherwise the templates are hidden and the menu stays empty, since
		// ClearMenu has already run.
		if(0 < m_pCategoryCount.Length)
		{
			//Menu Size : Category + Content Size;
			float		fManualHeight	= m_pBasicMenu.m_uspCategoryBG.localSize.y * m_pCategoryCount.Length;
			fManualHeight		+= m_udsvContent.gameObject.GetComponent<StoreContent>().m_uspBG.localSize.y;
			if(uir.manualHeight <= fManualHeight)
			{
				Debug.LogError("Menu Height Error");
				m_pBasicMenu.gameObject.SetActive(false);
				m_udsvContent.gameObject.SetActive(false);
				return;
			}
		}
		
		GameObject		objTarget 	= null;
		m_pBasicMenu.m_uspCategoryBG.SetAnchor(objTarget);
		//카테고리 판넬 붙임.
		for(int i = 0; i < m_pCategoryCount.Length; i++)
		{
			//Categoty Button Create;
			m_pCategoryCount[i].m_pCategory		= NGUITools.AddChild(m_goStoreRoot, m_pBasicMenu.gameObject).GetComponent<StoreMenu>();
			// StoreMenu.OnClick converts this name back to an int, so it must stay a plain number.
			m_pCategoryCount[i].m_pCategory.name	= i.ToString();
			m_pCategoryCount[i].m_pCategory.gameObject.SetActive(true);
			
			m_pCategoryCount[i].m_pCategory.transform.localPosition		= new Vector3(m_pBasicMenu.m_uspCategoryBG.transform.localPosition.x, y, 0);
			y		-= m_pCategoryCount[i].m_pCategory.m_uspCategoryBG.localSize.y;
			vScroll	= m_pCategoryCount[i].m_pCategory.m_uspCategoryBG.localSize;
			
			if(i == m_nIndex)
			{
				if(null != m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").gameObject)
				{
					if(null != m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIScrollView>())
					{
						m_usvContent = null;
						m_usvContent	= m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIScrollView>();
					}
					
					if(null != m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIPanel>())
					{
						m_uplScroll	= null;
						m_uplScroll	= m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIPanel>();
					}
					
					if(null != m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").transform.FindChild("ScrollGrid"))
					{
						m_ugdContent	= null;
						m_ugdContent	= m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").
												transform.FindChild("ScrollGrid").GetComponent<UIGrid>();
						if(null != uir)
						{
							// Clip height is what the buttons leave: a root height of 1280 with
							// three 100-high categories gives 980, centred at -(980/2) - 100 =
							// -590. The x centre is half the width, so the clip starts at the
							// button's left edge.
							float	fClipY		= -((uir.manualHeight - (vScroll.y * m_pCategoryCount.Length)) / 2f) - vScroll.y;
							
							m_uplScroll.clipRange = new Vector4(vScroll.x / 2f, fClipY, vScroll.x, uir.manualHeight - (vScroll.y * m_pCategoryCount.Length));
						}
					}
					
				}
				//Content Create.
				for(int j = 0; j < m_pCategoryCount[i].m_pContent.Length; j++)
				{
					//Content Button Create;
					m_pCategoryCount[i].m_pContent[j]	= NGUITools.AddChild(m_ugdContent.gameObject, m_udsvContent.gameObject).GetComponent<StoreContent>();
					m_pCategoryCount[i].m_pContent[j].GetComponent<UIDragScrollView>().scrollView	= m_usvContent;
					m_pCategoryCount[i].m_pContent[j].name	= "Content" + j.ToString();
					m_pCategoryCount[i].m_pContent[j].gameObject.SetActive(true);
					
					Vector2	vContent	= m_pCategoryCount[i].m_pContent[j].m_uspBG.localSize;
					
					m_pCategoryCount[i].m_pContent[j].transform.localPosition	= 
						new Vector3(0, -((j * vContent.y) + m_pCategoryCount[i].m_pCategory.m_uspCategoryBG.localSize.y), 0);
					
					if(0 == j)
					{
						m_ugdContent.cellHeight	= vContent.y;
						
						// Pushes later categories below the scroll area once, at the first row. A
						// selected category with no content skips this, and the next button
						// follows directly.
						y -= (uir.manualHeight - (vScroll.y * m_pCategoryCount.Length));
					}
				}
					
			}
			else
			{
				if(null != m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIPanel>())
				{
					// A 1x1 clip hides the scroll area of categories that are not selected.
					m_pCategoryCount[i].m_pCategory.transform.FindChild("ScrollView").GetComponent<UIPanel>().clipRange = Vector4.one;
				}
			}
		}
		// vScroll holds the size of the last category built, so the grid sits one such height
		// below its parent.
		m_ugdContent.transform.localPosition	= new Vector3(0, -vScroll.y, 0);
		
		m_pBasicMenu.gameObject.SetActive(false);
		m_udsvContent.gameObject.SetActive(false);
		
		m_ugdContent.Reposition();
	}
	
	void	ClearMenu()
	{
		if(null != m_pCategoryCount)
		{
			if(0 < m_pCategoryCount.Length)
			{
				// Walks backwards and nulls each destroyed slot, so a second call finds nothing.
				// Content is only removed for categories whose button exists.
				for(int i = (m_pCategoryCount.Length - 1); i >= 0; i--)
				{
					if(null != m_pCategoryCount[i].m_pCategory)
					{
						if(0 < m_pCategoryCount[i].m_pContent.Length)
						{
							for(int j = (m_pCategoryCount[i].m_pContent.Length - 1); j >= 0; j--)
							{
								if(null != m_pCategoryCount[i].m_pContent[j])
								{
									Destroy(m_pCategoryCount[i].m_pContent[j].gameObject);
									
									m_pCategoryCount[i].m_pContent[j]	= null;
								}
							}
						}
							
						
						Destroy(m_pCategoryCount[i].m_pCategory.gameObject);
						m_pCategoryCount[i].m_pCategory	= null;
					}
				}
			}
		}
	}
	//---------------------------------------------
	void	ClickMenu(int nIndex)
	{
		// Reached by SendMessage from StoreMenu, and the whole menu is rebuilt with the new
		// selection.
		this.m_nIndex	= nIndex;
		
		ResetMenu();
	}
}
