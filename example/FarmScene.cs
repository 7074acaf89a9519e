/*
 * Builds a play stage's scene in code and then advances it frame by frame. Build first loads the
 * level and registers blank prefabs with Resources so later loads find them. It then creates each
 * manager, window and button and fills in the component fields. Some objects are kept inactive
 * until all their fields are set, and the buttons are wired to the scripts' methods. Run then
 * steps the game in FRAME-second frames.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds a play stage's scene as the engine would from its scene file, with the
/// inspector values, and runs its frames. The tests build the same scene.
/// </summary>
public static class FarmScene
{
    /// <summary>
    /// Length of one simulated frame in seconds; Run advances time only in steps of this size.
    /// </summary>
    public const float FRAME = 0.1f;
    /// <summary>
    /// Default game ID, written by Build into the ads helper's Android GameInfo.
    /// </summary>
    public const string ADS_GAME_ID = "1000001";

    public static void Build(string sLevel, string sAdsGameID = ADS_GAME_ID)
    {
        // Loads the level before any scene object is made.
        Application.LoadLevel(sLevel);

        Make("_Main Camera").AddComponent<Camera>();
        Make("Camera").AddComponent<Camera>();
        GameObject goRoot = Make("UI_Root");
        goRoot.AddComponent<UIRoot>().manualHeight = 720;

        // Registers the prefabs before any component that loads them is created.
        Prefabs();

        PlayerManager pPlayer = Make("PlayerManager").AddComponent<PlayerManager>();
        pPlayer.m_nPlayerPoint = 1000;
        pPlayer.m_nLevel = 1;
        // With PlayerManager.SetXP the level rises while level <= 11 and XP >= entry[level-1]. For
        // example, 120 XP from level 1 passes 50 and 100 but not 150, ending at level 3; the top
        // level is 12.
        pPlayer.m_anLevelXP = new int[] { 50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };

        UpgradeManager pUpgrade = Make("UpgradeManager").AddComponent<UpgradeManager>();
        // Tier 0 of each track costs 0, so it is the starting tier.
        pUpgrade.m_pPasture = Tiers(new int[] { 0, 500, 1500 }, new float[] { 0, 1, 2 });
        // PlayScene takes its coin interval from the current tier's value. At tier 0 it pays every
        // 10 seconds, which is 100 frames of FRAME.
        pUpgrade.m_pCoinTime = Tiers(new int[] { 0, 300, 900 }, new float[] { 10, 8, 6 });
        pUpgrade.m_pCoinMultiply = Tiers(new int[] { 0, 400, 1200 }, new float[] { 1, 1.5f, 2 });
        pUpgrade.m_pAttackClick = Tiers(new int[] { 0, 200 }, new float[] { 1, 2 });
        pUpgrade.m_pAttackTime = Tiers(new int[] { 0, 200 }, new float[] { 30, 20 });
        pUpgrade.m_asUpgradeName = new string[] { "PASTURE", "COIN TIME", "COIN MULTIPLY", "ATTACK CLICK", "ATTACK TIME" };
        // Each size f gives the corners (-f,0,15) and (0,0,15+f). For example, 7 gives (-7,0,15)
        // and (0,0,22), the same area as the starting positions below.
        pUpgrade.m_pFarmInfo = new float[] { 7, 9, 11 }.Select(f => new FarmSizeInfo { m_vLimitValue = new Vector3[] { new Vector3(-f, 0, 15), new Vector3(0, 0, 15 + f) } }).ToArray();

        GameObject goAnimal = Make("AnimalManager");
        AnimalManager pAnimal = goAnimal.AddComponent<AnimalManager>();
        pAnimal.m_goThis = Make("Animals", goAnimal);
        pAnimal.m_nCreateCount = 3;
        pAnimal.m_nLimitDay = 3;
        pAnimal.m_anGetPlayCoinValue = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        pAnimal.m_fInitAnimalPosXMin = -7;
        pAnimal.m_fInitAnimalPosXMax = 0;
        pAnimal.m_fInitAnimalPosZMin = 15;
        pAnimal.m_fInitAnimalPosZMax = 22;

        EffectManager pEffect = Make("EffectManager").AddComponent<EffectManager>();
        pEffect.m_goObjectShadow = (GameObject)Resources.Load("Effect/Shadow");
        // Order must follow EffectManager.EFFECTTYPE, because GetEffectType indexes this array by
        // the enum: placement effect at 0, sale effect at 1.
        pEffect.m_goEffect = new GameObject[] { (GameObject)Resources.Load("Effect/AnimalArrangement"), (GameObject)Resources.Load("Effect/AnimalSell") };

        // Made under the UI root; the popups it creates are parented under it.
        Make("PopupManager", goRoot).AddComponent<PopupManager>();
        Make("StageInfoManager").AddComponent<StageInfoManager>();

        PlayScene pPlay = Make("PlayScene").AddComponent<PlayScene>();
        pPlay.m_pStageInfo = new StageInfo { m_bCoinEffectCheck = true };
        pPlay.m_goShopWindow = ShopWindow(goRoot);
        UpgradeWindow pUpgradeWindow = UpgradeWindow(goRoot, pPlay);
        // Both windows start inactive.
        pPlay.m_goUpgradeWindow = pUpgradeWindow.gameObject;

        GameObject goAds = Make("UnityAdsHelper");
        // Stays inactive while its GameInfo is filled in and is activated only afterwards, so it
        // is never active without the game ID.
        goAds.SetActive(false);
        UnityAdsHelper pAds = goAds.AddComponent<UnityAdsHelper>();
        object pGameInfo = new UnityAdsHelper.GameInfo();
        // Writes the non-public instance field _gameID through reflection. The instance is held as
        // object and cast back when assigned to android.
        typeof(UnityAdsHelper.GameInfo).GetField("_gameID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pGameInfo, sAdsGameID);
        pAds.android = (UnityAdsHelper.GameInfo)pGameInfo;
        goAds.SetActive(true);

        // Reads PlayScene.instance at click time, because that singleton is set only in
        // PlayScene.Start.
        Button("ShopButton", goRoot, delegate { PlayScene.instance.SetShopActive(true); });
        // Activates the window before CreateScroll fills it.
        Button("UpgradeButton", goRoot, delegate { pUpgradeWindow.gameObject.SetActive(true); pUpgradeWindow.CreateScroll(); });
        Button("AdButton", goRoot, pAds.AdsButtonClick);

        StoreList(goRoot);
        Make("StoreButton", goRoot).AddComponent<StoreTempUI>();
        Make("TempUI", goRoot).AddComponent<TempUI>();

        GameObject goSound = Make("Soundmanager");
        // Kept inactive until its audio sources, clips and ads helper are all assigned.
        goSound.SetActive(false);
        Soundmanager pSound = goSound.AddComponent<Soundmanager>();
        pSound.m_pEffectSound = Make("EffectSound", goSound).AddComponent<AudioSource>();
        pSound.m_pAttackSound = Make("AttackSound", goSound).AddComponent<AudioSource>();
        pSound.m_pAnimalAutoSound = Make("AnimalAutoSound", goSound).AddComponent<AudioSource>();
        pSound.m_pAnimalClickSound = Make("AnimalClickSound", goSound).AddComponent<AudioSource>();
        pSound.m_pBGMSound = Make("BGMSound", goSound).AddComponent<AudioSource>();
        // One blank clip per enum name except LAST, named in lower case, in the enum's value
        // order.
        pSound.m_pEffectSoundClip = Clips<Soundmanager.EFFECTSOUND>();
        pSound.m_pAttackSoundClip = Clips<Soundmanager.ATTACKSOUND>();
        pSound.m_pAnimalSoundClip = Clips<Soundmanager.ANIMALSOUND>();
        pSound.m_pAds = pAds;
        goSound.SetActive(true);

        GameObject goVisitor = Make("VisitorManager");
        VisitorManager pVisitor = goVisitor.AddComponent<VisitorManager>();
        pVisitor.m_goVisitor = new GameObject[] { Make("Visitor0", goVisitor), Make("Visitor1", goVisitor), Make("Visitor2", goVisitor) };

        GameObject goXpCoin = Make("XpCoinEffect", goRoot);
        XpCoinEffect pXpCoin = goXpCoin.AddComponent<XpCoinEffect>();
        pXpCoin.m_goCoin = Make("Coin", goXpCoin);
        pXpCoin.m_usCoinSign = Widget<UISprite>("Sign", pXpCoin.m_goCoin);
        pXpCoin.m_usCoinBG = Widget<UISprite>("BG", pXpCoin.m_goCoin);
        pXpCoin.m_ulCoinValue = Widget<UILabel>("Value", pXpCoin.m_goCoin);
        pXpCoin.m_goXp = Make("XP", goXpCoin);
        pXpCoin.m_usXpSign = Widget<UISprite>("Sign", pXpCoin.m_goXp);
        pXpCoin.m_usXpBG = Widget<UISprite>("BG", pXpCoin.m_goXp);
        pXpCoin.m_ulXpValue = Widget<UILabel>("Value", pXpCoin.m_goXp);
    }

    /// <summary>
    /// Runs the game for that many seconds of frames.
    /// </summary>
    public static void Run(float fSeconds)
    {
        // The 0.001 tolerance stops float drift from adding a frame. For 0.5 seconds, five steps
        // of 0.1 can sum just under 0.5, and without it a sixth frame would run. Requests round up
        // to whole frames: 0.05 runs one frame, and 0 or less runs none.
        for (float f = 0; f < fSeconds - 0.001f; f += FRAME)
            Application.RunFrame(FRAME);
    }

    // The prefabs that Resources.Load finds; models, effects, popups and the shadow stay blank.
    static void Prefabs()
    {
        Prefab("Animal/AnimalInfo").AddComponent<AnimalInfo>();
        Prefab("Prefabs/AnimalInfoButton").AddComponent<DisposeUI>();

        // Copies of this placement UI carry OK and CANCEL buttons. AnimalInfo.DeleteDisposeUI
        // returns true only for CANCEL.
        GameObject goDispose = Prefab("Prefabs/DisposeUI");
        Make("OK", goDispose).AddComponent<ButtonClick>().m_eButtonType = ButtonClick.BUTTONTYPE.OK;
        Make("CANCEL", goDispose).AddComponent<ButtonClick>().m_eButtonType = ButtonClick.BUTTONTYPE.CANCEL;

        // Its ButtonClick keeps the default type, the first member, OK.
        Make("Close", Prefab("Prefabs/AnimalInfoPopup")).AddComponent<ButtonClick>();

        GameObject goCoin = Prefab("Effect/Obj_Coin");
        Widget<UISprite>("Sign", goCoin);
        Widget<UISprite>("Coin", goCoin);
        Widget<UILabel>("Value", goCoin);

        GameObject goXP = Prefab("Effect/Obj_XP");
        Widget<UISprite>("Sign", goXP);
        Widget<UILabel>("Value", goXP);
    }

    /// <summary>
    /// Builds the shop window with one inactive row template under its scroll view and returns the
    /// window object. Program reads the window's ShopList to list the rows.
    /// </summary>
    static GameObject ShopWindow(GameObject goRoot)
    {
        GameObject goWindow = Make("ShopWindow", goRoot);
        ShopList pList = goWindow.AddComponent<ShopList>();
        GameObject goScroll = Make("ScrollView", goWindow);
        pList.m_uplScroll = goScroll.AddComponent<UIPanel>();
        pList.m_usvContent = goScroll.AddComponent<UIScrollView>();
        pList.m_ugdContent = Make("Grid", goScroll).AddComponent<UIGrid>();

        GameObject goRow = Make("ShopRow", goScroll);
        pList.m_udsvContent = goRow.AddComponent<UIDragScrollView>();
        ShopContent pRow = goRow.AddComponent<ShopContent>();
        pRow.m_uspBG = Widget<UISprite>("BG", goRow);
        pRow.m_ulbCount = Widget<UILabel>("Count", goRow);
        pRow.m_ulbName = Widget<UILabel>("Name", goRow);
        pRow.m_uspAnimalIcon = Widget<UISprite>("Icon", goRow);
        pRow.m_uspCoinIcon = Widget<UISprite>("CoinIcon", goRow);
        pRow.m_ulbCoinPrice = Widget<UILabel>("Price", goRow);
        // Moves the price label to x 200 in the row.
        pRow.m_ulbCoinPrice.transform.localPosition = new Vector3(200, 0, 0);

        // The template and the window stay inactive until SetShopActive(true) activates the window
        // and calls CreateScroll.
        goRow.SetActive(false);
        goWindow.SetActive(false);
        return goWindow;
    }

    /// <summary>
    /// Returns the component rather than the object, so Build's upgrade button can call
    /// CreateScroll on it.
    /// </summary>
    static UpgradeWindow UpgradeWindow(GameObject goRoot, PlayScene pPlay)
    {
        GameObject goWindow = Make("UpgradeWindow", goRoot);
        UpgradeWindow pWindow = goWindow.AddComponent<UpgradeWindow>();
        GameObject goScroll = Make("ScrollView", goWindow);
        pWindow.m_uplScroll = goScroll.AddComponent<UIPanel>();
        pWindow.m_usvContent = goScroll.AddComponent<UIScrollView>();
        pWindow.m_ugdContent = Make("Grid", goScroll).AddComponent<UIGrid>();

        GameObject goRow = Make("UpgradeRow", goScroll);
        pWindow.m_udsvContent = goRow.AddComponent<UIDragScrollView>();
        UpgradeContent pRow = goRow.AddComponent<UpgradeContent>();
        pRow.m_usBG = Widget<UISprite>("BG", goRow);
        pRow.m_ulTitle = Widget<UILabel>("Title", goRow);
        pRow.m_ulTitle2 = Widget<UILabel>("Title2", goRow);
        pRow.m_ulLevel = Widget<UILabel>("Level", goRow);
        pRow.m_ulPrice = Widget<UILabel>("Price", goRow);
        pRow.m_usButton = Widget<UISprite>("BuyButton", goRow);
        pRow.m_usButton.spriteName = "upgrade_bttn_001";
        // The buy button's messages go to its row.
        pRow.m_usButton.gameObject.AddComponent<UpgradeBuyButton>().m_goMsgTarget = goRow;

        // The close button only deactivates the window, through PlayScene.UpgradeXButton.
        Button("UpgradeX", goWindow, pPlay.UpgradeXButton);

        goRow.SetActive(false);
        goWindow.SetActive(false);
        return pWindow;
    }

    /// <summary>
    /// Builds the main interface's store list. The list is its own store root and the target of its
    /// header's messages, and it holds one StoreContent row.
    /// </summary>
    static void StoreList(GameObject goRoot)
    {
        GameObject goMain = Make("MainGUI", goRoot);
        MainGUI pMain = goMain.AddComponent<MainGUI>();
        pMain.m_goStoreList = Make("StoreList", goMain);
        StoreListMenu pMenu = pMain.m_goStoreList.AddComponent<StoreListMenu>();
        pMenu.m_goStoreRoot = pMain.m_goStoreList;

        GameObject goHeader = Make("StoreMenu", pMain.m_goStoreList);
        pMenu.m_pBasicMenu = goHeader.AddComponent<StoreMenu>();
        pMenu.m_pBasicMenu.m_goMessageTarget = pMain.m_goStoreList;
        pMenu.m_pBasicMenu.m_uspCategoryBG = Widget<UISprite>("BG", goHeader);
        pMenu.m_pBasicMenu.m_uspCategoryBG.width = 300;
        pMenu.m_pBasicMenu.m_uspCategoryBG.height = 80;
        GameObject goView = Make("ScrollView", goHeader);
        pMenu.m_usvContent = goView.AddComponent<UIScrollView>();
        pMenu.m_uplScroll = goView.AddComponent<UIPanel>();
        pMenu.m_ugdContent = Make("ScrollGrid", goView).AddComponent<UIGrid>();

        GameObject goContent = Make("StoreContent", pMain.m_goStoreList);
        pMenu.m_udsvContent = goContent.AddComponent<UIDragScrollView>();
        StoreContent pContent = goContent.AddComponent<StoreContent>();
        pContent.m_uspBG = Widget<UISprite>("BG", goContent);
        pContent.m_uspBG.height = 60;

        // Three categories, each with three StoreContent slots that are still empty.
        pMenu.m_pCategoryCount = Enumerable.Range(0, 3).Select(i => new StoreCategory { m_pContent = new StoreContent[3] }).ToArray();
    }

    /// <summary>
    /// With no parent the object stays at the top of the scene.
    /// </summary>
    static GameObject Make(string sName, GameObject goParent = null)
    {
        GameObject go = new GameObject(sName);
        if (null != goParent)
            go.transform.parent = goParent.transform;
        return go;
    }

    static GameObject Prefab(string sPath)
    {
        // Named after the last path segment, so "Prefabs/DisposeUI" gives "DisposeUI". A path
        // without a slash keeps its whole text, because LastIndexOf returns -1. It is registered
        // under the full path.
        GameObject go = new GameObject(sPath.Substring(sPath.LastIndexOf('/') + 1));
        Resources.Register(sPath, go);
        return go;
    }

    static T Widget<T>(string sName, GameObject goParent) where T : Component, new()
    {
        return Make(sName, goParent).AddComponent<T>();
    }

    static void Button(string sName, GameObject goParent, EventDelegate.Callback pCall)
    {
        // UIButton runs its onClick delegates when it receives OnClick, which UICamera.Tap sends.
        Make(sName, goParent).AddComponent<UIButton>().onClick.Add(new EventDelegate(pCall));
    }

    static UpgradeInfo[] Tiers(int[] anPrice, float[] afValue)
    {
        // Pairs each price with the value at the same index. A shorter value array throws
        // IndexOutOfRangeException; extra values are ignored.
        return anPrice.Select((n, i) => new UpgradeInfo { m_nCoinPrice = n, m_nValue = afValue[i] }).ToArray();
    }

    static AudioClip[] Clips<T>() where T : struct, Enum
    {
        return Enum.GetNames(typeof(T)).Where(s => s != "LAST").Select(s => new AudioClip { name = s.ToLower() }).ToArray();
    }
}
