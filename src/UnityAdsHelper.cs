/*
 * Initializes Unity Ads on Awake and wraps readiness checks and ad display in static helpers.
 * ShowAd registers HandleShowResult as the result callback. That callback closes any popup on the
 * menu or play scene and, only when the ad was watched to the end, awards points and XP through
 * PlayerManager.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour {

	[Serializable]
	public struct GameInfo {
		[SerializeField]
		private string _gameID;
		
		[SerializeField]
		private string _testGameID;
		
		public string GetGameID() {
			// Debug builds prefer the test ID when it is set; release builds, or an empty test ID,
			// use the main ID.
			return ((Debug.isDebugBuild && !string.IsNullOrEmpty(_testGameID)) ? _testGameID : _gameID);
		}
	}

	public GameInfo iOS;
	public GameInfo android;
	
	public bool disableTestMode = false;
	public bool showInfoLogs = false;
	public bool showDebugLogs = false;
	public bool showWarningLogs = true;
	public bool showErrorLogs = true;

	private static ShowResult m_eResult;
	
	protected void Awake() {
		// Only the android entry is read here.
		string gameID			= android.GetGameID();
		
		if(string.IsNullOrEmpty(gameID))
		{
			Debug.LogError("A valid game ID is required to initialize Unity Ads.");
			return;
		}
		
		// Starts from None and ORs in one flag per enabled log switch.
		Advertisement.debugLevel	= Advertisement.DebugLevel.None;
		if(showInfoLogs) {
			Advertisement.debugLevel |= Advertisement.DebugLevel.Info;
		}
		if(showDebugLogs) {
			Advertisement.debugLevel |= Advertisement.DebugLevel.Debug;
		}
		if(showWarningLogs) {
			Advertisement.debugLevel |= Advertisement.DebugLevel.Warning;
		}
		if(showErrorLogs) {
			Advertisement.debugLevel |= Advertisement.DebugLevel.Error;
		}
		
		// Test mode is on only in debug builds that have not set disableTestMode.
		bool bTestMode		= Debug.isDebugBuild && !disableTestMode;
		Debug.Log(string.Format("Initializing Unity Ads for game ID {0} with test mode {1}...", gameID, bTestMode ? "enabled" : "disabled"));
		Advertisement.Initialize(gameID, bTestMode);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static bool isInitialized {
		get {
			return Advertisement.isInitialized;
		}
	}
	
	public static bool isReady(string zone = null) {
		// An empty zone becomes null, which selects the default placement.
		if(String.IsNullOrEmpty(zone)) {
			zone	= null;
		}
		
		return Advertisement.isReady(zone);
	}
	
	public static bool ShowAd(string zone = null, bool pauseGameDuringAd = true) {
		if(String.IsNullOrEmpty(zone)) {
			zone	= null;
		}
		
		if(Advertisement.isReady(zone) == false) {
			Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone ({0}) is not ready.", (zone == null) ? "default" : zone));
			return false;
		}
		
		ShowOptions options = new ShowOptions();
		options.pause				= pauseGameDuringAd;
		options.resultCallback		= HandleShowResult;
		
		// Returns true once the ad is requested; the outcome arrives later in HandleShowResult.
		Advertisement.Show(zone, options);
		
		return true;
	}
	//-----------------------------
	//	Ad End Check
	//-----------------------------
	private static void	HandleShowResult(ShowResult result)
	{
		if(null != MenuScene.instance)
		{
			MenuScene.instance.PopupDestory();
		}
		else
		{
			Debug.Log("MenuScene.instance : NULL");
		}
		
		if(null != PlayScene.instance)
		{
			PlayScene.instance.PopupDestory();
		}
		else
		{
			Debug.Log("PlayScene.instance : NULL");
		}
		
		m_eResult	= result;
		
		switch(m_eResult)
		{
			case ShowResult.Finished:
			{
				Debug.Log("The ad was successfully shown.");
				
				PlayerManager.instance.SetPoint(100);
				PlayerManager.instance.SetXP(50);
			}
			break;
			//-----------------------
			case ShowResult.Skipped:
			{
				Debug.Log("The ad was skipped before reaching the end.");
			}
			break;
			case ShowResult.Failed:
			{
				Debug.LogError("The ad failed to be shown.");
			}
			break;
		}
	}
	
	public void	AdsButtonClick()
	{
		ShowAd();
	}
}
