/*
 * Holds the upgrade tables and the player's current level per upgrade type as a shared singleton.
 * Levels are loaded from player prefs keyed by each type's enum name once PlayerManager exists,
 * retrying every 0.1 seconds until it does. A missing key is written as 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour {
	
	///param
	//--------------------
	private	static	UpgradeManager	_instance;
	//--------------------
	//Upgrade : Prefs를 이용한 Save & Load;
	public	UpgradeInfo[]	m_pPasture;
	public	UpgradeInfo[]	m_pCoinTime;
	public	UpgradeInfo[]	m_pCoinMultiply;
	public	UpgradeInfo[]	m_pAttackClick;
	public	UpgradeInfo[]	m_pAttackTime;
	//--------------------
	//PlayerPrefs;
	public	enum UPGRADETYPE
	{
		PASTURE,
		COINTIME,
		COINMULTIPLY,
		ATTACKCLICK,
		ATTACKTIME,
		LAST
	}
	/// <summary>
	/// One level per type, indexed by UPGRADETYPE and sized by LAST (5). m_asUpgradeName is read in
	/// the same order and must not be longer.
	/// </summary>
	[HideInInspector]
	public	int[]			m_anUpgrade;
	//--------------------
	public	string[]		m_asUpgradeName;
	//--------------------
	//Pasture Size upgrade, FarmManager
	public	FarmSizeInfo[]	m_pFarmInfo;
	//--------------------
	//---------
	//property
	//---------
	public	static	UpgradeManager	instance
	{
		get
		{
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if(_instance)
			DestroyImmediate(this.gameObject);
		else
			_instance = this;

		PlayerManagerInfo();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	//---------
	//sub system
	//---------
	void	Init()
	{
		m_anUpgrade	= new int[(int)UPGRADETYPE.LAST];
		// LAST only bounds the loop and the array and is never a stored key.
		for(UPGRADETYPE eUpgrade = UPGRADETYPE.PASTURE; eUpgrade < UPGRADETYPE.LAST; eUpgrade++)
		{
			if(!PlayerPrefs.HasKey(eUpgrade.ToString()))
			{
				PlayerManager.instance.SetPrefs(eUpgrade.ToString(), 0);
				m_anUpgrade[(int)eUpgrade]	= 0;
			}
			else
				m_anUpgrade[(int)eUpgrade]	= PlayerManager.instance.GetPrefs(eUpgrade.ToString());
		}
	}
	//--------
	//Method
	//--------
	public	void	PlayerManagerInfo()
	{
		if(null == PlayerManager.instance)
		{
			StartCoroutine(PlayerManagerCheck());
			return;
		}
		
		Init();
	}
	IEnumerator PlayerManagerCheck()
	{
		yield return new WaitForSeconds(0.1f);
		
		PlayerManagerInfo();
	}
}
