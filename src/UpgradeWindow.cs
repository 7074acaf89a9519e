/*
 * Builds the upgrade list: CreateScroll clones the template row once per upgrade name into the
 * grid and fills each row from UpgradeManager, after destroying the rows of any earlier build.
 * UpgradeManager.instance must exist first; otherwise it logs and builds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeWindow : MonoBehaviour {

	public	UIDragScrollView	m_udsvContent;
	public	UIGrid				m_ugdContent;
	public	UIPanel				m_uplScroll;
	public	UIScrollView		m_usvContent;
	
	[HideInInspector]
	public	List<UpgradeContent>	m_lpStoreListMenu;
	
	// Use this for initialization
	void Start () {
		CreateScroll();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public	void	CreateScroll()
	{
		if(null == UpgradeManager.instance)
		{
			Debug.LogError("UpgradeManager.instance : Null");
			return;
		}
		
		ResetScroll();
		//Active Content;
		m_udsvContent.gameObject.SetActive(true);
		
		// Upgrade;
		//->UpgradeManager Service
		// Upgrade;
		m_lpStoreListMenu		= new List<UpgradeContent>();
		for(int i = 0; i < UpgradeManager.instance.m_asUpgradeName.Length; i++)
		{
			// The template is active only while cloning, so the clones start active; it is hidden
			// again after the loop.
			m_lpStoreListMenu.Add(NGUITools.AddChild(m_ugdContent.gameObject, m_udsvContent.gameObject).GetComponent<UpgradeContent>());
			//IOS - Card Diffrent Layer -> Front Main Camera DisActive 제거
			m_lpStoreListMenu[i].gameObject.layer	= m_usvContent.gameObject.layer;
			// Zero-padded names such as 009 and 010 keep name order equal to index order.
			m_lpStoreListMenu[i].gameObject.name	= i.ToString("000");
			
			m_lpStoreListMenu[i].SetContentData(i, UpgradeManager.instance.m_asUpgradeName[i], UpgradeManager.instance.m_anUpgrade[i]);
		}
		
		
		m_udsvContent.gameObject.SetActive(false);
		
		m_ugdContent.Reposition();
		m_ugdContent.repositionNow = true;
	}
	void	ResetScroll()
	{
		if(null != m_lpStoreListMenu)
		{
			if(0 < m_lpStoreListMenu.Count)
			{
				for(int i = 0; i < m_lpStoreListMenu.Count; i++)
				{
					Destroy(m_lpStoreListMenu[i].gameObject);
				}
				m_lpStoreListMenu.Clear();
				m_lpStoreListMenu	= null;
			}
		}
	}
}
