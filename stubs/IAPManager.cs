// Stand-in for the in-app purchase manager (billing): it connects to no store, so nothing is ever
// bought.
using UnityEngine;

public static class IAPManager
{
	public static void Init()
	{
		Debug.Log("IAPManager : no store connected");
	}
}
