using UnityEngine;

/// <summary>
/// Store content entry; clicking only logs its name.
/// </summary>
public class StoreContent : MonoBehaviour {

	public UISprite m_uspBG;
	
	// Use this for initialization
	void Start () {	
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
		Debug.Log("StoreContent : " + this.name);
	}
}
