/*
 * Toggles the main GUI's store list on each click, tracking open or closed in m_eStoreState, and
 * keeps one instance alive across scene loads. At start it polls every 0.1 seconds until
 * MainGUI.instance exists and then hides the store list, so the state and the list begin closed
 * together.
 */
using UnityEngine;
using System.Collections;

public class StoreTempUI : MonoBehaviour
{

	public	enum	STORESTATE
	{
		ON,
		OFF
	}
	//
	private static	StoreTempUI		_instance;
	//
	[HideInInspector]
	public	STORESTATE	m_eStoreState	= STORESTATE.OFF;

	//---------
	//property
	//---------
	public	static StoreTempUI instance
	{
		get
		{
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		m_eStoreState	= STORESTATE.OFF;
		
		MainInstanceCheck();
		
		if(_instance)
			DestroyImmediate(this.gameObject);
		else
		{
			DontDestroyOnLoad(this.gameObject);
			_instance = this;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	//---------
	//sub system
	//---------
	void	MainInstanceCheck()
	{
		if(null == MainGUI.instance)
		{
			StartCoroutine(DelayCheckMain(0.1f));
			return;
		}
		
		MainGUI.instance.m_goStoreList.SetActive(false);
	}
	void	TempInstanceCheck()
	{
		if(null == TempUI.instance)
		{
			StartCoroutine(DelayCheckTemp(0.1f));
			return;
		}
	}
	//--------
	//Method
	//--------
	void	OnClick()
	{
		switch(m_eStoreState)
		{
			case STORESTATE.ON:
				m_eStoreState	= STORESTATE.OFF;
				if(null != MainGUI.instance)
				{
					MainGUI.instance.m_goStoreList.SetActive(false);
				}
				break;
			//-----------
			case STORESTATE.OFF:
				// Opening the store also switches TempUI to its store mode when it exists; closing
				// does not call it.
				m_eStoreState	= STORESTATE.ON;
				if(null != MainGUI.instance)
				{
					MainGUI.instance.m_goStoreList.SetActive(true);
				}
				if(null != TempUI.instance)
				{
					TempUI.instance.StoreDisposeMode();
				}
				break;
		}
	}
	/// <summary>
	/// Lets a list selection close the store without flipping the toggle.
	/// </summary>
	public	void	ClickListMenu()
	{
		m_eStoreState	= STORESTATE.OFF;
		
		if(null != MainGUI.instance)
		{
			MainGUI.instance.m_goStoreList.SetActive(false);
		}
	}
	IEnumerator DelayCheckMain(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		MainInstanceCheck();
	}
	IEnumerator DelayCheckTemp(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		TempInstanceCheck();
	}
}
