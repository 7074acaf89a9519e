/*
 * These tests drive the farm scene through the SceneTest helpers and check one rule each. Start
 * builds a stage and runs it for half a second, and Tap fails unless the named object is active,
 * then taps it and runs one frame. Buy opens the shop and taps a row, and Restart quits, which
 * saves, then rebuilds the stage from the same PlayerPrefs file. The asserts rest on the starting
 * state the scene gives: 1000 coins and a herd of three, read fresh from AnimalManager through
 * Herd.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static AnimalManager;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// At level 5, row 004 still shows its price while row 005 shows the level it needs, so a row
    /// unlocks one level after its number.
    /// </summary>
    [Fact]
    public void ShopLocksRowsAboveTheLevelAndNeverSellsTheSpecialRow()
    {
        Start();
        PlayerManager.instance.m_nLevel = 5;
        Tap("ShopButton");

        Assert.Equal("350", Get<ShopContent>("004").m_ulbCoinPrice.text);
        Assert.Equal("REACH LEVEL 6", Get<ShopContent>("005").m_ulbCoinPrice.text);
        Tap("006");
        // The shop is opened again before row 005 is tapped, because Tap fails on an object that
        // is not active.
        Tap("ShopButton");
        Tap("005");
        // Neither tap bought anything: the herd is still three, the coins are still 1000 and the
        // shop stays open.
        Assert.Equal(3, Herd.Count);
        Assert.Equal(1000, PlayerManager.instance.m_nPlayerPoint);
        Assert.True(PlayScene.instance.m_goShopWindow.activeSelf);
    }

    [Fact]
    public void BuyingNeedsCoinsRoomAndAStillTap()
    {
        Start();
        PlayerManager.instance.m_nPlayerPoint = 100;
        Buy("001");
        Assert.Equal(PopupManager.POPUPTYPE.COINCHECK, PopupManager.instance.m_ePopupType);
        Assert.Equal(100, PlayerManager.instance.m_nPlayerPoint);

        PlayerManager.instance.m_nPlayerPoint = 1000;
        AnimalManager.instance.m_nLimitCount = 3;
        // With the limit at 3 and three animals already in the herd, the farm counts as full even
        // though there are coins enough.
        Buy("001");
        Assert.Equal(PopupManager.POPUPTYPE.FARMFULLPOPUP, PopupManager.instance.m_ePopupType);
        Assert.Equal(1000, PlayerManager.instance.m_nPlayerPoint);

        AnimalManager.instance.m_nLimitCount = 30;
        Tap("ShopButton");
        GameObject goRow = GameObject.Find("001");
        // The row is pressed, moved 40 units up and released, which counts as a drag and not a
        // tap, so nothing is bought.
        goRow.SendMessage("OnPress", true);
        goRow.transform.localPosition = goRow.transform.localPosition + new Vector3(0, 40, 0);
        goRow.SendMessage("OnPress", false);
        Assert.Equal(3, Herd.Count);
        Assert.Equal(1000, PlayerManager.instance.m_nPlayerPoint);
    }

    [Theory]
    [InlineData("PlayStage1", "002", "Animal/Stage1/Step2_2")]
    [InlineData("PlayStage1", "004", "Animal/Stage1/Step2_3")]
    [InlineData("PlayStage1", "005", "Animal/Stage1/Step2_1")]
    [InlineData("PlayStage2", "003", "Animal/Stage2/Step2_1")]
    [InlineData("PlayStage2", "005", "Animal/Stage2/Step2_2")]
    public void ABoughtAnimalGetsItsBreedsModel(string sLevel, string sRow, string sModel)
    {
        Start(sLevel);
        // Level 11 unlocks every row up to 005 (level 5 only unlocked up to 004), so every row in
        // the data can be bought.
        PlayerManager.instance.m_nLevel = 11;
        Buy(sRow);

        // The breed follows the row number: row "004" gives TYPE1 + 4 - 1, which is TYPE4. The
        // bought animal is Herd[3], after the three starters.
        Assert.Equal(ANIMALTYPE.TYPE1 + int.Parse(sRow) - 1, Herd[3].m_eNowType);
        Assert.Equal(sModel, ModelOf(Herd[3]));
    }

    [Theory]
    [InlineData("PlayStage1", ANIMALSTEP.STEP3, ANIMALTYPE.TYPE1, 3)]
    [InlineData("PlayStage1", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE1, 5)]
    [InlineData("PlayStage1", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE3, 6)]
    [InlineData("PlayStage1", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE6, 7)]
    [InlineData("PlayStage2", ANIMALSTEP.STEP4, ANIMALTYPE.TYPE4, 4)]
    [InlineData("PlayStage2", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE3, 7)]
    [InlineData("PlayStage2", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE7, 11)]
    public void CoinsByStepBreedAndStageAndNoneInCureOrDie(string sLevel, ANIMALSTEP eStep, ANIMALTYPE eType, int nCoin)
    {
        Start(sLevel);
        foreach (AnimalInfo p in Herd)
        {
            p.m_eNowStep = eStep;
            p.SetAnimalType(eType);
        }
        // The animals in CURE and DIE earn nothing, so only Herd[0] pays. For example, Stage 2 at
        // STEP5 with TYPE7 gives 1000 + 11.
        Herd[1].SetState(ANIMALSTATE.CURE);
        Herd[2].SetState(ANIMALSTATE.DIE);

        AnimalManager.instance.PlayTimeCoin();

        Assert.Equal(1000 + nCoin, PlayerManager.instance.m_nPlayerPoint);
    }

    [Fact]
    public void CoinsAreMultipliedByTheUpgradeAndTruncated()
    {
        Start();
        // Only the multiplier is set to tier 1. Herd[0] at STEP1 then pays 1 and each of the two
        // untouched starters pays 3, for 1007 in all.
        UpgradeManager.instance.m_anUpgrade[(int)UpgradeManager.UPGRADETYPE.COINMULTIPLY] = 1;
        Herd[0].m_eNowStep = ANIMALSTEP.STEP1;

        AnimalManager.instance.PlayTimeCoin();

        Assert.Equal(1000 + 1 + 3 + 3, PlayerManager.instance.m_nPlayerPoint);
    }

    [Fact]
    public void SaveKeysAreWrittenOnlyOnceLoadedAndStaleOnesWiped()
    {
        FarmScene.Build("PlayStage1");
        // After 0.05 seconds the save has not loaded yet, and quitting writes no keys.
        Application.RunFrame(0.05f);
        Application.Quit();
        Assert.False(PlayerPrefs.HasKey("STAGELEVEL1FirstRun"));

        // Once loaded, quitting writes keys that start with "STAGELEVEL1": a first-run flag, the
        // count, and a step and a create date for each animal.
        FarmScene.Run(0.5f);
        Application.Quit();
        Assert.Equal(1, PlayerPrefs.GetInt("STAGELEVEL1FirstRun"));
        Assert.Equal(3, PlayerPrefs.GetInt("STAGELEVEL1AnimalCount"));
        Assert.Equal((int)ANIMALSTEP.STEP2, PlayerPrefs.GetInt("STAGELEVEL1AnimalInfo2NOWSTEP"));
        Assert.True(PlayerPrefs.HasKey("STAGELEVEL1AnimalInfo2CREATEDATE"));

        // Selling AnimalInfo2 and quitting lowers the count and removes that animal's keys.
        AnimalManager.instance.SellDeleteAnimal("AnimalInfo2", 0);
        Application.Quit();
        Assert.Equal(2, PlayerPrefs.GetInt("STAGELEVEL1AnimalCount"));
        Assert.False(PlayerPrefs.HasKey("STAGELEVEL1AnimalInfo2NOWSTEP"));
    }

    [Fact]
    public void RestoreKillsAnimalsPastTheDayLimitAndKeepsAnEmptyStageEmpty()
    {
        Start();
        Herd[0].m_dCreateDate = DateTime.Now - TimeSpan.FromDays(4);
        // The day limit lies between these two ages. Four days kills the first animal on restore
        // and keeps START as its old state, while 3 days 23 hours leaves the second one alive.
        Herd[1].m_dCreateDate = DateTime.Now - TimeSpan.FromHours(3 * 24 + 23);

        Restart();
        Assert.Equal(ANIMALSTATE.DIE, Herd[0].m_eNowState);
        Assert.Equal(ANIMALSTATE.START, Herd[0].m_eOldState);
        Assert.Equal(ANIMALSTATE.START, Herd[1].m_eNowState);

        // A restored animal has no info button, and sells all the same.
        foreach (string sName in Herd.Select(p => p.name).ToList())
            AnimalManager.instance.SellDeleteAnimal(sName, 10);
        // All three sell for 10 each, giving 1000 + 30. The restart after that must not put the
        // starters back.
        Assert.Equal(1030, PlayerManager.instance.m_nPlayerPoint);

        Restart();
        Assert.Empty(Herd);
    }

    [Theory]
    [InlineData("PlayStage1", ANIMALSTEP.STEP1, ANIMALTYPE.TYPE2, "Animal/Stage1/Step1")]
    [InlineData("PlayStage1", ANIMALSTEP.STEP4, ANIMALTYPE.TYPE4, "Animal/Stage1/Step4_3")]
    [InlineData("PlayStage1", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE5, "Animal/Stage1/Step5_5")]
    [InlineData("PlayStage1", ANIMALSTEP.STEP5, ANIMALTYPE.TYPE6, "Animal/Stage1/Step1")]
    [InlineData("PlayStage2", ANIMALSTEP.STEP3, ANIMALTYPE.TYPE5, "Animal/Stage2/Step3_2")]
    [InlineData("PlayStage2", ANIMALSTEP.STEP4, ANIMALTYPE.TYPE4, "Animal/Stage2/Step4_3")]
    [InlineData("PlayStage2", ANIMALSTEP.STEP1, ANIMALTYPE.TYPE1, "Animal/Stage1/Step1")]
    public void ARestoredAnimalGetsTheModelOfItsStageStepAndBreed(string sLevel, ANIMALSTEP eStep, ANIMALTYPE eType, string sModel)
    {
        Start(sLevel);
        Herd[0].m_eNowStep = eStep;
        Herd[0].SetAnimalType(eType);

        // Restart saves the step and breed set here and restores them, so the model is chosen at
        // load. Several cases fall back to "Animal/Stage1/Step1".
        Restart(sLevel);

        Assert.Equal(sModel, ModelOf(Herd[0]));
    }

    [Fact]
    public void AnUpgradeStopsAtItsLastTierAndNeedsCoins()
    {
        Start();
        Tap("UpgradeButton");
        // The first buy of row 003 fills it: the button shows the full sprite and the price is
        // hidden.
        Tap("003/BuyButton");
        UpgradeContent pRow = Get<UpgradeContent>("003");
        Assert.Equal("upgrade_bttn_full_001", pRow.m_usButton.spriteName);
        Assert.False(pRow.m_ulPrice.gameObject.activeSelf);

        // A second tap leaves the tier at 1 and the coins at 800, so only the first buy charged
        // 200.
        Tap("003/BuyButton");
        Assert.Equal(800, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(1, UpgradeManager.instance.m_anUpgrade[3]);

        PlayerManager.instance.m_nPlayerPoint = 10;
        // With 10 coins, buying row 000 closes the upgrade window, shows COINCHECK and leaves the
        // tier at 0.
        Tap("000/BuyButton");
        Assert.False(PlayScene.instance.m_goUpgradeWindow.activeSelf);
        Assert.Equal(PopupManager.POPUPTYPE.COINCHECK, PopupManager.instance.m_ePopupType);
        Assert.Equal(0, UpgradeManager.instance.m_anUpgrade[0]);
    }

    [Fact]
    public void StoreMenuTallerThanTheRootIsNotBuilt()
    {
        FarmScene.Build("PlayStage1");
        // A manual height of 300 on UI_Root, set before the first frame runs, makes the store menu
        // too tall, so an error is logged and no row "0" is built.
        GameObject.Find("UI_Root").GetComponent<UIRoot>().manualHeight = 300;
        FarmScene.Run(0.5f);

        Assert.Contains("Menu Height Error", Log);
        Assert.Null(MainGUI.instance.m_goStoreList.transform.FindChild("0"));
    }

    [Fact]
    public void SoundOptionsSwitchTheSources()
    {
        PlayerPrefs.SetInt("OptionAnimalSound", 0);
        PlayerPrefs.SetInt("OptionEffectSound", 1);
        PlayerPrefs.SetInt("OptionBGMSound", 2);
        // The saved values 0, 1 and 2 switch the animal, effect and BGM sources as the asserts
        // below show.
        Start();
        Soundmanager pSound = Soundmanager.instance;

        Assert.False(pSound.m_pAnimalAutoSound.gameObject.activeSelf);
        Assert.False(pSound.m_pAttackSound.gameObject.activeSelf);
        Assert.True(pSound.m_pEffectSound.gameObject.activeSelf);
        Assert.True(pSound.m_pAnimalClickSound.gameObject.activeSelf);
        Assert.False(pSound.m_pBGMSound.gameObject.activeSelf);
        // With the auto source off, playing an animal sound writes no play line to Log.
        pSound.AnimalSoundPlay(Soundmanager.ANIMALSOUND.CHICHSOUND1);
        Assert.DoesNotContain("AnimalAutoSound plays", Log);
    }

    [Fact]
    public void AnAdNeedsAGameID()
    {
        // An empty game ID means the ad fails to start, and the Ads error is logged with no coins
        // or XP granted.
        Start("PlayStage1", "");

        Tap("AdButton");

        Assert.Contains("A valid game ID is required to initialize Unity Ads.", Log);
        Assert.Equal(1000, PlayerManager.instance.m_nPlayerPoint);
        Assert.Equal(0, PlayerManager.instance.m_nPlayerXP);
    }
}
