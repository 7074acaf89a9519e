using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static AnimalManager;

/// <summary>
/// One test a job that the game offers, from the example's scene.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Both stages give a first herd of three TYPE1 animals at STEP2, each with its own stage's
    /// model path.
    /// </summary>
    [Theory]
    [InlineData("PlayStage1", "Animal/Stage1/Step2_1")]
    [InlineData("PlayStage2", "Animal/Stage2/Step2_1")]
    public void FirstRunBuildsTheStartingHerd(string sLevel, string sModel)
    {
        Start(sLevel);

        Assert.Equal(new[] { "AnimalInfo0", "AnimalInfo1", "AnimalInfo2" }, Herd.Select(p => p.name));
        Assert.All(Herd, p =>
        {
            Assert.Equal(ANIMALTYPE.TYPE1, p.m_eNowType);
            Assert.Equal(ANIMALSTEP.STEP2, p.m_eNowStep);
            Assert.Equal(sModel, ModelOf(p));
            Assert.Equal(3f, p.m_goShadow.transform.localScale.x);
        });
        Assert.True(PlayScene.instance.m_bInitLoadCheck);
    }

    [Fact]
    public void ASecondStageAfterTheFirstLoadsAndSavesAsItself()
    {
        Start();
        Start("PlayStage2");

        Assert.Equal(StageInfoManager.STAGELEVEL.STAGELEVEL2, StageInfoManager.instance.m_eStageLevelType);
        Assert.Equal(3, Herd.Count);
        Assert.Equal("Animal/Stage2/Step2_1", ModelOf(Herd[0]));
        Assert.True(PlayScene.instance.m_bInitLoadCheck);
        // Quit runs OnApplicationQuit on the scene behaviours and then PlayerPrefs.Save, so the
        // key reads below see what was written. The count is saved under the second stage's name
        // only.
        Application.Quit();
        Assert.Equal(3, PlayerPrefs.GetInt("STAGELEVEL2AnimalCount"));
        Assert.False(PlayerPrefs.HasKey("STAGELEVEL1AnimalCount"));
    }

    [Fact]
    public void QuitSavesTheHerdAndTheNextStartRestoresIt()
    {
        Start();
        // Changes one animal's step, type, state, cure state, position and angle, and keeps its
        // creation time for comparison after the restart.
        AnimalInfo p = Herd[1];
        p.m_eNowStep = ANIMALSTEP.STEP3;
        p.SetAnimalType(ANIMALTYPE.TYPE2);
        p.SetState(ANIMALSTATE.GROWING);
        p.m_eCureState = ANIMALSTATE.CURE;
        p.m_goChild.transform.localPosition = new Vector3(-2, 0, 18);
        p.m_goChild.transform.localEulerAngles = new Vector3(0, 90, 0);
        DateTime dCreate = p.m_dCreateDate;

        Restart();

        Assert.Equal(3, Herd.Count);
        p = Herd[1];
        Assert.Equal(ANIMALSTEP.STEP3, p.m_eNowStep);
        Assert.Equal(ANIMALTYPE.TYPE2, p.m_eNowType);
        Assert.Equal(ANIMALSTATE.GROWING, p.m_eNowState);
        // The old state comes back as START, not as the state before GROWING.
        Assert.Equal(ANIMALSTATE.START, p.m_eOldState);
        Assert.Equal(ANIMALSTATE.CURE, p.m_eCureState);
        Assert.Equal(-2f, p.m_goChild.transform.localPosition.x);
        Assert.Equal(18f, p.m_goChild.transform.localPosition.z);
        Assert.Equal(90f, p.m_goChild.transform.localEulerAngles.y);
        // The creation time only has to match within one second.
        Assert.True(Math.Abs((p.m_dCreateDate - dCreate).TotalSeconds) < 1);
        // The model path follows step and type: STEP3 with TYPE2 gives Step3_2, just as STEP2 with
        // TYPE1 gives Step2_1.
        Assert.Equal("Animal/Stage1/Step3_2", ModelOf(p));
    }

    [Fact]
    public void ShopListShowsTheStageRows()
    {
        Start();
        Tap("ShopButton");

        Transform tGrid = PlayScene.instance.m_goShopWindow.GetComponent<ShopList>().m_ugdContent.transform;
        Assert.Equal(new[] { "001", "002", "003", "004", "005", "006" }, Enumerable.Range(0, tGrid.childCount).Select(i => tGrid.GetChild(i).name));
        ShopContent pRow = Get<ShopContent>("001");
        Assert.Equal("WHITE PIG", pRow.m_ulbName.text);
        Assert.Equal("200", pRow.m_ulbCoinPrice.text);
        Assert.Equal("3", pRow.m_ulbCount.text);
        // The expected coin icon x is 163, written as 200 - 30 - 7.
        Assert.Equal(200f - 30 - 7, pRow.m_uspCoinIcon.transform.localPosition.x);
        pRow = Get<ShopContent>("002");
        // A row that is still locked shows its level requirement in red instead of a price.
        Assert.Equal("REACH LEVEL 3", pRow.m_ulbCoinPrice.text);
        Assert.Equal(Color.red, pRow.m_ulbCoinPrice.color);
        pRow = Get<ShopContent>("006");
        Assert.Equal("SPECIAL PIG", pRow.m_ulbName.text);
        Assert.False(pRow.m_ulbCoinPrice.gameObject.activeSelf);

        // Buying and confirming one WHITE PIG raises that row's count from 3 to 4 when the shop
        // opens again.
        Tap("001");
        Tap("OK");
        Tap("ShopButton");
        Assert.Equal("4", Get<ShopContent>("001").m_ulbCount.text);
    }

    [Fact]
    public void BuyingARowAddsThatAnimal()
    {
        Start();
        Tap("StoreButton");
        Buy("001");

        // The starting 1000 points minus the row's price of 200 leaves 800.
        Assert.Equal(800, PlayerManager.instance.m_nPlayerPoint);
        Assert.False(PlayScene.instance.m_goShopWindow.activeSelf);
        Assert.False(MainGUI.instance.m_goStoreList.activeSelf);
        AnimalInfo p = Herd[3];
        Assert.Equal("AnimalInfo3_1Add", p.name);
        Assert.Equal(ANIMALTYPE.TYPE1, p.m_eNowType);
        Assert.Equal(ANIMALSTEP.STEP2, p.m_eNowStep);
        Assert.Equal("Animal/Stage1/Step2_1", ModelOf(p));
        Assert.True(p.m_pDisposeUI);
        Assert.Equal("AnimalInfo3_1Add", p.m_pInfoIcon.name);
        Assert.False(p.m_pInfoIcon.gameObject.activeSelf);
        // The placement effect hangs under the new animal's child; after three seconds the
        // Transform reads false, because destroyed objects compare to null.
        Transform tEffect = p.m_goChild.transform.FindChild("AnimalArrangement(Clone)");
        Assert.True(tEffect);
        FarmScene.Run(3);
        Assert.False(tEffect);

        // A breed with no model for the stage is not bought.
        AnimalManager.instance.AddAnimal(ANIMALTYPE.TYPE6);
        Assert.Equal(800, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(4, Herd.Count);

        // A press moved before release buys nothing and leaves the shop open.
        Tap("ShopButton");
        // Presses, moves the row 10 units up and releases it, all before any frame runs.
        GameObject goRow = GameObject.Find("001");
        goRow.SendMessage("OnPress", true);
        goRow.transform.localPosition += new Vector3(0, 10, 0);
        goRow.SendMessage("OnPress", false);
        Assert.True(PlayScene.instance.m_goShopWindow.activeSelf);
        Assert.Equal(800, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(4, Herd.Count);
    }

    [Fact]
    public void PlaceOrCancelTheNewAnimal()
    {
        Start();
        Buy("001");
        // After a purchase, placement mode is on until OK or CANCEL. AddLastAnimalMove moves the
        // newest animal, and the z of 20 is read back from its world position.
        Assert.True(AnimalManager.instance.GetDisposeModeCheck());
        Assert.True(AnimalManager.instance.CheckDisposeisDispose());
        AnimalManager.instance.AddLastAnimalMove(new Vector3(1, 0, 20));
        Assert.Equal(20f, Herd[3].m_goChild.transform.position.z);

        Tap("OK");
        Assert.False(AnimalManager.instance.GetDisposeModeCheck());
        Assert.False(AnimalManager.instance.CheckDisposeisDispose());
        Assert.Equal(4, Herd.Count);

        // A cancelled purchase leaves the herd at the four it had after the confirmed one.
        Buy("001");
        Tap("CANCEL");
        Assert.Equal(4, Herd.Count);
        Assert.False(AnimalManager.instance.GetDisposeModeCheck());

        // With two waiting, a cancel removes the animal whose placement it closed.
        Buy("001");
        Buy("001");
        Tap("CANCEL");
        // With animals 4 and 5 bought, the later one, AnimalInfo5_4Add, stays last and keeps its
        // placement UI after the cancel.
        Assert.Equal("AnimalInfo5_4Add", Herd.Last().name);
        Assert.True(Herd.Last().m_pDisposeUI);
    }

    [Fact]
    public void SellingAnAnimalPaysAndRemovesIt()
    {
        Start();
        Buy("001");
        Tap("OK");

        // Each sale pays at once: 800 + 50 = 850, then + 70 = 920. An unknown name changes
        // nothing, and the sold animals are gone after one frame.
        AnimalManager.instance.SellDeleteAnimal("AnimalInfo1", 50);
        Assert.Equal(850, PlayerManager.instance.m_nPlayerPoint);
        Assert.True(GameObject.Find("AnimalSell(Clone)"));
        AnimalManager.instance.SellDeleteAnimal("AnimalInfo3_1Add", 70);
        AnimalManager.instance.SellDeleteAnimal("Nobody", 70);
        FarmScene.Run(FarmScene.FRAME);

        Assert.Equal(920, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(new[] { "AnimalInfo0", "AnimalInfo2" }, Herd.Select(p => p.name));
        Assert.False(GameObject.Find("AnimalInfo3_1Add"));
    }

    [Fact]
    public void InfoButtonOpensAndClosesThePopup()
    {
        Start();
        Buy("001");
        Tap("OK");
        AnimalInfo p = Herd[3];

        // The info icons show only while the animal UI is on. The popup opens on a tap of the icon
        // and is destroyed on Close.
        AnimalManager.instance.SetAnimalUI(true);
        Assert.True(p.m_pInfoIcon.gameObject.activeSelf);
        Tap("AnimalInfo3_1Add");
        Assert.True(p.m_pAnimalPopupUI);
        Tap("Close");
        Assert.False(p.m_pAnimalPopupUI);
        Assert.False(GameObject.Find("Close"));

        AnimalManager.instance.SetAnimalUI(false);
        Assert.False(p.m_pInfoIcon.gameObject.activeSelf);
        AnimalManager.instance.SetStateActive(false);
        // SetStateActive(false) disables the AnimalInfo component of every animal in the herd.
        Assert.All(Herd, q => Assert.False(q.enabled));
    }

    [Fact]
    public void TheHerdEarnsEveryCoinTime()
    {
        Start();
        // Nothing is earned before the coin time of 10 seconds. At 10.5 seconds, three animals
        // earn 2 each, giving 1006, and the floating label shows 2.
        FarmScene.Run(9);
        Assert.Equal(1000, PlayerManager.instance.m_nPlayerPoint);

        FarmScene.Run(1.5f);
        Assert.Equal(1000 + 3 * 2, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal("2", Get<UILabel>("XpCoinEffect/1/Value").text);
    }

    [Fact]
    public void FloatingNumbersRiseAndGo()
    {
        Start();
        // Effects are numbered 1, 2, 3 in call order. A negative XPPLUS value still gets the minus
        // sign sprite, and its label keeps the minus.
        XpCoinEffect.instance.SetEffect(XpCoinEffect.EFFECTTYPE.COINPLUS, 5, Vector3.zero);
        XpCoinEffect.instance.SetEffect(XpCoinEffect.EFFECTTYPE.COINMINUS, 6, Vector3.zero);
        XpCoinEffect.instance.SetEffect(XpCoinEffect.EFFECTTYPE.XPPLUS, -3, Vector3.zero);

        Assert.Equal("text_coin_+_001", Get<UISprite>("XpCoinEffect/1/Sign").spriteName);
        Assert.Equal("text_coin_yellow_001", Get<UISprite>("XpCoinEffect/1/Coin").spriteName);
        Assert.Equal((Color)new Color32(252, 176, 64, 255), Get<UILabel>("XpCoinEffect/1/Value").color);
        Assert.Equal("text_coin_-_001", Get<UISprite>("XpCoinEffect/2/Sign").spriteName);
        Assert.Equal("text_coin_blue_001", Get<UISprite>("XpCoinEffect/2/Coin").spriteName);
        Assert.Equal("6", Get<UILabel>("XpCoinEffect/2/Value").text);
        Assert.Equal("text_xp_-_001", Get<UISprite>("XpCoinEffect/3/Sign").spriteName);
        Assert.Equal("-3", Get<UILabel>("XpCoinEffect/3/Value").text);

        Transform tCoin = GameObject.Find("XpCoinEffect/1").transform;
        Transform tXP = GameObject.Find("XpCoinEffect/3").transform;
        float fCoinY = tCoin.localPosition.y;
        float fXPY = tXP.localPosition.y;
        FarmScene.Run(1);
        // After one second the coin number has risen 5 units and the XP number 7.5 (to three
        // decimals); after two seconds both are destroyed.
        Assert.Equal(fCoinY + 5, tCoin.localPosition.y, 3);
        Assert.Equal(fXPY + 7.5f, tXP.localPosition.y, 3);
        FarmScene.Run(1);
        Assert.False(tCoin);
        Assert.False(tXP);
    }

    [Fact]
    public void BuyingAnUpgradeRaisesAndSavesItsLevel()
    {
        Start();
        Tap("UpgradeButton");
        Assert.Equal("Lv. 1", Get<UpgradeContent>("001").m_ulLevel.text);
        // Level 1 costs 300. After the purchase the next level shows 900, the level index 1 entry
        // reads 1, and COINTIME is saved at once without a quit.
        Assert.Equal("300", Get<UpgradeContent>("001").m_ulPrice.text);

        Tap("001/BuyButton");
        Assert.Equal(700, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(1, UpgradeManager.instance.m_anUpgrade[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("COINTIME"));
        Assert.Equal("Lv. 2", Get<UpgradeContent>("001").m_ulLevel.text);
        Assert.Equal("900", Get<UpgradeContent>("001").m_ulPrice.text);
        // The herd now earns every 8 seconds, not 10.
        FarmScene.Run(8.5f);
        // At 8.5 seconds the three animals have paid 2 each once: 700 + 6.
        Assert.Equal(700 + 3 * 2, PlayerManager.instance.m_nPlayerPoint);

        Restart();
        Assert.Equal(1, UpgradeManager.instance.m_anUpgrade[1]);
    }

    [Fact]
    public void StoreMenuExpandsTheTappedCategory()
    {
        Start();
        Tap("StoreButton");
        Transform tList = MainGUI.instance.m_goStoreList.transform;
        // Reaches a category's rows through its path: category, then ScrollView, then ScrollGrid.
        Func<string, Transform> Grid = s => tList.FindChild(s).FindChild("ScrollView").FindChild("ScrollGrid");

        Assert.Equal(3, Grid("0").childCount);
        Assert.Equal(0, Grid("1").childCount);
        Assert.Equal(0, Grid("2").childCount);
        Assert.Equal(new Vector4(150, -320, 300, 480), tList.FindChild("0").FindChild("ScrollView").GetComponent<UIPanel>().clipRange);

        // Tapping category 1 moves the three rows from category 0's grid into its own. Tapping a
        // row is checked only through the log line it writes.
        Tap("1");
        Assert.Equal(0, Grid("0").childCount);
        Assert.Equal(3, Grid("1").childCount);
        Tap("Content1");
        Assert.Contains("StoreContent : Content1", Log);
    }

    [Fact]
    public void StoreButtonTogglesTheStoreList()
    {
        Start();
        GameObject goList = MainGUI.instance.m_goStoreList;
        Assert.False(goList.activeSelf);

        // The store button toggles the list and turns on store dispose mode. A purchase closes the
        // list and sets the store state to OFF.
        Tap("StoreButton");
        Assert.True(goList.activeSelf);
        Assert.True(TempUI.instance.m_bStoreDisposeMode);
        Tap("StoreButton");
        Assert.False(goList.activeSelf);

        Tap("StoreButton");
        Buy("001");
        Assert.False(goList.activeSelf);
        Assert.Equal(StoreTempUI.STORESTATE.OFF, StoreTempUI.instance.m_eStoreState);
    }

    [Fact]
    public void AFinishedAdRewardsCoinsAndExperience()
    {
        Start();
        PopupManager.instance.SetPopupType(PopupManager.POPUPTYPE.COINCHECK);

        // A finished ad closes the popup and pays 100 coins and 50 XP, which is enough to reach
        // level 2.
        Tap("AdButton");

        Assert.Equal(PopupManager.POPUPTYPE.NONE, PopupManager.instance.m_ePopupType);
        Assert.Equal(1100, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(50, PlayerManager.instance.m_nPlayerXP);
        Assert.Equal(2, PlayerManager.instance.m_nLevel);
    }

    [Fact]
    public void SoundsPlayTheirClips()
    {
        Start();

        Soundmanager.instance.EffectSoundPlay(Soundmanager.EFFECTSOUND.COINUP);
        Soundmanager.instance.EffectSoundPlay(Soundmanager.EFFECTSOUND.LEVELUP);
        Soundmanager.instance.AttackSoundPlay(Soundmanager.ATTACKSOUND.DIE);
        Soundmanager.instance.AnimalSoundPlay(Soundmanager.ANIMALSOUND.TURKEYSOUND1);
        Soundmanager.instance.AnimalSoundPlayClick(Soundmanager.ANIMALSOUND.CHICHSOUND2);

        // Each line comes from the stub AudioSource as its name, the clip and volume times scale.
        // The first two pin the volume; the others match only the start of the line.
        Assert.Contains("AudioSource EffectSound plays coinup at volume 0.05", Log);
        Assert.Contains("AudioSource EffectSound plays levelup at volume 1", Log);
        Assert.Contains("AudioSource AttackSound plays die", Log);
        Assert.Contains("AudioSource AnimalAutoSound plays turkeysound1", Log);
        Assert.Contains("AudioSource AnimalClickSound plays chichsound2", Log);
    }

    [Fact]
    public void VisitorsStartHidden()
    {
        Start();
        Assert.All(VisitorManager.instance.m_goVisitor, go => Assert.False(go.activeSelf));

        VisitorManager.instance.SetVisitorState(VisitorManager.VISITORSTATE.STOP);
        // The visitor state is private, so reflection reads it to check that SetVisitorState
        // stored STOP.
        Assert.Equal(VisitorManager.VISITORSTATE.STOP, typeof(VisitorManager).GetField("m_eState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(VisitorManager.instance));
    }
}
