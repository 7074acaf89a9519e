/*
 * Keeps a single visitor manager across scene loads and, at start, hides every configured visitor
 * object when the array is non-empty. The state set through SetVisitorState is only stored.
 */
using UnityEngine;

public class VisitorManager : MonoBehaviour {

	public	enum		VISITORSTATE
	{
		ADD,
		STOP
	}
	//
	private	static VisitorManager	_instance;
	//
	private	VISITORSTATE			m_eState;
	//------------------------
	public	GameObject[]		m_goVisitor;
	//
	private	float				m_fDTime	= 0.0f;
	private	float				m_fVisitTime	= 5;
	//
	private	int					nVisitorCount	= 0;
	private	int					nVisitorLimitCount	= 15;
	//---------
	//property
	//---------
	public	static VisitorManager	instance
	{
		get
		{
			return _instance;
		}
	}
	//---------
	
	// Use this for initialization
	void Start () {
		
		if(_instance)
			DestroyImmediate(this.gameObject);
		else
		{
			DontDestroyOnLoad(this.gameObject);
			_instance = this;
		}
		
		if(null == m_goVisitor)
			return;
		
		if(0 == m_goVisitor.Length)
			return;
		
		HideVisit();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	//---------
	//sub system
	//---------
	public	void	SetVisitorState(VISITORSTATE eState)
	{
		m_eState	= eState;
	}
	//--------
	//Method
	//--------
	public	void	HideVisit()
	{
		// Expects m_goVisitor to be set and without null entries; Start checks the array before
		// calling.
		for(int i = 0; i < m_goVisitor.Length; i++)
		{
			m_goVisitor[i].SetActive(false);
		}
	}
}
