/*
 * Shows floating coin or XP numbers over world positions. The single instance hides itself at
 * start. SetEffect reactivates it and spawns a popup prefab from Resources, styled by effect type
 * and parented under this object at the point from ChangePos. Each popup rises for 2 seconds and
 * is then destroyed. Popups share only the instance and a running counter used for their names.
 */
using UnityEngine;
using System.Collections;

public class XpCoinEffect : MonoBehaviour {
	
	public enum EFFECTTYPE
	{
		XPPLUS		= 0,
		COINPLUS	= 1,
		COINMINUS	= 2,
	}
	//------------------------------------------------
	private static XpCoinEffect _instance;
	
	public static XpCoinEffect instance
	{
		get
		{
			return _instance;
		}
	}
	//------------------------------------------------
	public EFFECTTYPE	m_eType;
	public int			m_nValue;
	
	public GameObject	m_goCoin;
	public UISprite		m_usCoinSign;
	public UISprite		m_usCoinBG;
	public UILabel		m_ulCoinValue;
	
	public GameObject	m_goXp;
	public UISprite		m_usXpSign;
	public UISprite		m_usXpBG;
	public UILabel		m_ulXpValue;
	
	public GameObject	m_go;
	
	private	int			m_nCount;
	
	void Start() {
		if(_instance)
		{
			DestroyImmediate(this.gameObject);
			return;
		}
		else
			_instance = this;
		
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//------------------------------------------------
	//     Main
	//------------------------------------------------
	private	Camera	camera;					//  카메라.
	private	Camera	cameraUI;				//  UI카메라
	public	void SetEffect(EFFECTTYPE eType, int nValue, Vector3 vPos)
	{
		this.gameObject.SetActive(true);
		this.m_eType = eType;
		
		// Both coin types go through SetCoin, which picks the minus or plus style from m_eType
		// rather than from the value's sign.
		switch(this.m_eType)
		{
			case EFFECTTYPE.COINPLUS:
			case EFFECTTYPE.COINMINUS:
				SetCoin(nValue, vPos);
				break;
				//-------
			case EFFECTTYPE.XPPLUS:
				SetXp(nValue, vPos);
				break;
		}
		
		StartCoroutine(EffectTime());
	}
	void		SetCoin(int nValue, Vector3 vPos)
	{
		// Each call loads and clones a fresh prefab, so several popups can float at once.
		GameObject obj	= Instantiate(Resources.Load("Effect/Obj_Coin")) as GameObject;
		//-----------------------------------------------------------------
		if(this.m_eType == EFFECTTYPE.COINMINUS)
		{
			obj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName		= "text_coin_-_001";
			obj.transform.FindChild("Coin").GetComponent<UISprite>().spriteName		= "text_coin_blue_001";
			obj.transform.FindChild("Value").GetComponent<UILabel>().color			= new Color32(36, 170, 225, 255);
		}
		else if(this.m_eType == EFFECTTYPE.COINPLUS)
		{
			obj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName		= "text_coin_+_001";
			obj.transform.FindChild("Coin").GetComponent<UISprite>().spriteName		= "text_coin_yellow_001";
			obj.transform.FindChild("Value").GetComponent<UILabel>().color			= new Color32(252, 176, 64, 255);
		}
		
		obj.transform.FindChild("Value").GetComponent<UILabel>().text			= nValue.ToString();
		//-----------------------------------------------------------------
		obj.transform.parent			= transform;
		// Scale is reset after parenting because assigning a parent keeps the world scale.
		obj.transform.localScale		= Vector3.one;
			
		obj.transform.localPosition		= ChangePos(vPos);
		// Names count up 1, 2, 3 across both coin and XP popups.
		obj.name						= (++this.m_nCount).ToString();
		//-----------------------------------------------------------------
		obj.AddComponent<TweenPosition>();
		
		obj.GetComponent<TweenPosition>().from		= obj.transform.localPosition;
		// Coin popups rise 10 units over 2 seconds and XP popups 15; both are destroyed at 2
		// seconds, as the tween ends.
		obj.GetComponent<TweenPosition>().to		= new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 10, obj.transform.localPosition.z);
		obj.GetComponent<TweenPosition>().duration	= 2f;
		//-----------------------------------------------------------------
		Destroy(obj, 2f);
	}
	void		SetXp(int nValue, Vector3 vPos)
	{
		// The XP sign follows the value's sign, unlike coins; zero shows as plus.
		GameObject obj	= Instantiate(Resources.Load("Effect/Obj_XP")) as GameObject;
		//-----------------------------------------------------------------
		if(nValue < 0)
			obj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName		= "text_xp_-_001";
		else
			obj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName		= "text_xp_+_001";
		
		obj.transform.FindChild("Value").GetComponent<UILabel>().text				= nValue.ToString();
		//-----------------------------------------------------------------
		obj.transform.parent			= transform;
		obj.transform.localScale		= Vector3.one;
			
		obj.transform.localPosition		= ChangePos(vPos);
		obj.name						= (++this.m_nCount).ToString();
		//-----------------------------------------------------------------
		obj.AddComponent<TweenPosition>();
		
		obj.GetComponent<TweenPosition>().from		= obj.transform.localPosition;
		obj.GetComponent<TweenPosition>().to		= new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 15, obj.transform.localPosition.z);
		obj.GetComponent<TweenPosition>().duration	= 2f;
		//-----------------------------------------------------------------
		Destroy(obj, 2f);
	}
	//------------------------------------------------
	IEnumerator	EffectTime()
	{
		yield return new WaitForSeconds(2f);
	}
	//------------------------------------------------
	///
	/// 좌표를 변환 시켜서, UI의 LocalPosition을 반환 시킨다.
	/// 
	/// Param
	///		v : 3D 좌표.
	Vector3		ChangePos(Vector3 v)
	{
		// Both cameras are looked up by object name on every call, so these names must exist in
		// the scene.
		GameObject	objCameraUI = GameObject.Find("Camera");
		this.cameraUI			= objCameraUI.GetComponent<Camera>();
		
		GameObject	objCameraMain	= GameObject.Find("_Main Camera");
		this.camera				= objCameraMain.GetComponent<Camera>();
		
		Vector3	vec		= camera.WorldToViewportPoint(v);  
		
		UIRoot	uir		= GameObject.Find("UI_Root").GetComponent<UIRoot>();
		// fRatio converts screen pixels to UI units: a 1280 manual height on a 1920-pixel screen
		// gives about 0.667.
		float	fRatio	= (float)uir.manualHeight / Screen.height;
		
		// The viewport point is shifted by fixed offsets and scaled, then read back through the UI
		// camera. A world point at viewport (0.52, 0.43) becomes (0, 0) and, for a full-screen UI
		// camera, returns as screen (0, 0), which is used directly as the popup's local position.
		vec				= new Vector3(vec.x - 0.52f, vec.y - 0.43f) * fRatio;
		vec.z			= 0;
		
			
		Vector3	pos	= cameraUI.ViewportToScreenPoint(vec);  
		
		return new Vector3(pos.x, pos.y, 0);
	}
}
