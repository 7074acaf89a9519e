using UnityEngine;

/// <summary>
/// Forwards the click to the owning upgrade row through SendMessage.
/// </summary>
public class UpgradeBuyButton : MonoBehaviour {
	
	public	GameObject	m_goMsgTarget;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void	OnClick()
	{
		if(null == m_goMsgTarget)
		{
			Debug.LogError("m_goMsgTarget : Null");
			return;
		}
		
		m_goMsgTarget.SendMessage("BuyClick");
	}
}
