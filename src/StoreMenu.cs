using UnityEngine;
using System;

/// <summary>
/// Category header button; reports its index to the list menu.
/// </summary>
public class StoreMenu : MonoBehaviour {
	public	UISprite	m_uspCategoryBG;
	
	public	GameObject	m_goMessageTarget;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void	OnClick()
	{
		//Name으로 Index 구분;
		int	nCategoryIndex	= Convert.ToInt32(this.name);
		
		if(null == m_goMessageTarget)
			return;
		
		m_goMessageTarget.SendMessage("ClickMenu", nCategoryIndex);
	}
}
