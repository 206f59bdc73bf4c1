/*
 * Exercises the main menu scene through GameTest helpers: restoring saved state on start, panel
 * navigation, buying and selecting guns, settings sliders, mission and mode selection, rewarded
 * video payouts, the rate link and the quit popup. Tests issue named button commands through Run
 * and check panel activity, UI text, saved preferences, the loaded scene and the captured log. Ad
 * outcomes are steered by assigning Advertisement.result before a call.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reloads scene 1 and advances 0.1 s so the menu's start-up logic runs against preferences set
    /// before the call.
    /// </summary>
    static void ReloadMenu()
    {
        SceneManager.LoadScene(1);
        Engine.Run(0.1f);
    }

    [Fact]
    public void LoadingSceneOpensTheMenu()
    {
        Assert.Equal(1, Scene);
        Assert.NotNull(Obj("MainMenuManager"));
    }

    [Fact]
    public void MenuStartRestoresTheSavedState()
    {
        PlayerPrefs.SetInt("TotalCash", 120);
        PlayerPrefs.SetFloat("Volume", 50);
        PlayerPrefs.SetFloat("Senstivity", 2);
        // A zero time scale checks that menu start resets it to 1.
        Time.timeScale = 0;
        ReloadMenu();
        Assert.Equal(1, Time.timeScale);
        // 120 saved cash is below 150, so start rewrites it to 100; gun 0 is marked owned, and
        // volume 50 maps to listener volume 0.5.
        Assert.Equal(100, Saved("TotalCash"));
        Assert.Equal(1, Saved("Gun0"));
        Assert.Equal(50, Get<Slider>("SettingAudioSlider").value);
        Assert.Equal("50", Text("SettingAudioText"));
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(2, Get<Slider>("SettingSensSlider").value);
        Assert.Equal("2", Text("SettingSensText"));
        // The total text picks up a cash change within 0.1 s without a reload.
        PlayerPrefs.SetInt("TotalCash", 700);
        Run("wait 0.1");
        Assert.Equal("700", Text("TotalText"));
        // Split yields one more piece than there are matches, so 3 means exactly two ads were
        // shown.
        Assert.Equal(3, log.ToString().Split("Unity Ads: ad shown").Length);
    }

    [Theory]
    [InlineData(149, 100)]
    [InlineData(150, 150)]
    public void CashUnder150BecomesHundred(int cash, int expected)
    {
        PlayerPrefs.SetInt("TotalCash", cash);
        ReloadMenu();
        Assert.Equal(expected, Saved("TotalCash"));
    }

    [Fact]
    public void ButtonsSwitchPanels()
    {
        // Play sets ModeChoosed to 1; the weapon panel shows gun 0's status and hides NextBtn;
        // Back from settings returns to Panel0, and Back from Panel0 opens the quit popup.
        Run("MainPlayFun");
        Assert.True(Active("Bars") && Active("Panel2") && Active("NextBtn"));
        Assert.Equal(1, Get<MainMenuManager>("MainMenuManager").ModeChoosed);
        Run("WeaponBtnFun");
        Assert.True(Active("Panel1") && Active("GunStatus0") && !Active("GunStatus1") && !Active("NextBtn"));
        Assert.True(Get<Image>("Bars").enabled);
        Assert.Contains("banner 2 removed", log.ToString());
        Run("SettingBtnFun");
        Assert.True(Active("Panel4") && !Active("Panel1"));
        Run("BackBtnFun");
        Assert.True(Active("Panel0") && !Active("QuitPanel"));
        Assert.Contains("banner 2 shown", log.ToString());
        Run("ModeBtnFun", "BackBtnFun");
        Assert.True(Active("Panel0") && !Get<Image>("Bars").enabled);
        Run("BackBtnFun");
        Assert.True(Active("QuitPanel") && Active("Panel0"));
    }

    [Fact]
    public void BuyingAGunTakesItsPrice()
    {
        // Gun 3 costs 800: 1000 less 800 leaves 200, and the gun is marked owned and selected
        // before the menu moves to Panel2.
        PlayerPrefs.SetInt("TotalCash", 1000);
        Run("WeaponBtnFun", "ShowClickedGun 3");
        Assert.True(Active("GunStatus3") && !Active("GunStatus0") && Active("BuyBtn") && !Active("SelectButton"));
        Assert.Equal("800", Text("GunPrice"));
        Run("BuyGunButton");
        Assert.Equal(200, Saved("TotalCash"));
        Assert.Equal(1, Saved("Gun3"));
        Assert.Equal(3, Saved("SelectedGun"));
        Assert.True(Active("Panel2"));
        // An owned gun shows Select instead of Buy.
        Run("WeaponBtnFun", "ShowClickedGun 3");
        Assert.True(Active("SelectButton") && !Active("BuyBtn"));
        Run("ShowClickedGun 0", "SelectGunButton");
        Assert.Equal(0, Saved("SelectedGun"));
        Assert.True(Active("Panel2"));
    }

    [Fact]
    public void BuyingWithTooLittleCashChangesNothing()
    {
        // Cash of 100 is below gun 4's 1400 price, so cash and ownership stay unchanged and the
        // weapon panel stays open.
        Run("WeaponBtnFun", "ShowClickedGun 4", "BuyGunButton");
        Assert.Equal("1400", Text("GunPrice"));
        Assert.Equal(100, Saved("TotalCash"));
        Assert.Equal(0, Saved("Gun4"));
        Assert.True(Active("Panel1"));
    }

    [Fact]
    public void SettingsSlidersApplyAndSave()
    {
        // Audio slider 40 sets listener volume 0.4 and saves 40 under Volume.
        Run("SettingBtnFun", "slider SettingAudioSlider 40", "slider SettingSensSlider 3");
        Assert.Equal("40", Text("SettingAudioText"));
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(40, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal("3", Text("SettingSensText"));
        Assert.Equal(3, PlayerPrefs.GetFloat("Senstivity"));
    }

    [Fact]
    public void MilitaryMissionsOpenUpToTheUnlockedOne()
    {
        // Missions up to the unlocked 3 are shown and clickable while 4 is neither; after picking
        // 2, the loading screen is up in scene 1 at 0.6 s and scene 2 has loaded by 0.7 s.
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        Run("MilitaryBaseSelection");
        Assert.True(Active("Panel3") && Active("Mission3") && Get<Button>("Mission3").interactable);
        Assert.False(Active("Mission4") || Get<Button>("Mission4").interactable);
        Run("MissionSpecificButtonCode 2", "wait 0.6");
        Assert.Equal(2, Saved("SelectedLevel"));
        Assert.True(Active("LoadingScreen"));
        Assert.Equal(1, Scene);
        Run("wait 0.1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void NextOnTheMissionsPanelLoadsOnlyAPickedMission()
    {
        // Next without a picked mission stays in the menu; once mission 1 is picked, Next loads
        // scene 2 with no wait.
        Run("MissionBtnFun", "NextButtonFun", "wait 1");
        Assert.Equal(1, Scene);
        Run("MissionSpecificButtonCode 1", "NextButtonFun");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void CityMissionsOpenByTheirOwnUnlock()
    {
        // City missions follow their own unlock key: 2 unlocked makes CityMission2 clickable and
        // hides CityMission3, and picking 1 saves it and loads scene 4.
        PlayerPrefs.SetInt("Level1Unlocked", 2);
        Run("CitySelection");
        Assert.True(Active("Panel6") && Get<Button>("CityMission2").interactable);
        Assert.False(Active("CityMission3"));
        Run("CityMissionSpecificButtonCode 1", "wait 0.8");
        Assert.Equal(1, Saved("SelectedLevel1"));
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void ModesOpenTheAreasOrSurvival()
    {
        // Next after Play goes to the mode panel; mode 2 loads scene 3 after a loading screen.
        Run("MainPlayFun", "NextButtonFun");
        Assert.True(Active("Panel5"));
        Run("ModeBtnFun", "ModeSelectionBtn 2", "NextButtonFun", "wait 0.8");
        Assert.True(Active("LoadingScreen"));
        Assert.Equal(1, Scene);
        Run("wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void FinishedRewardedVideoPaysHundred()
    {
        // A finished video adds 100 to the 100 cash left by menu start, giving 200.
        Run("ShowRewardedVideo");
        Assert.Equal(200, Saved("TotalCash"));
    }

    [Fact]
    public void SkippedOrFailedRewardedVideoPaysNothing()
    {
        // Skipped and failed outcomes each log their message and leave cash at 100.
        Advertisement.result = ShowResult.Skipped;
        Run("ShowRewardedVideo");
        Advertisement.result = ShowResult.Failed;
        Run("ShowRewardedVideo");
        Assert.Equal(100, Saved("TotalCash"));
        Assert.Contains("Warning: Video was skipped", log.ToString());
        Assert.Contains("Error: Video failed to show", log.ToString());
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        // Three calls, from the menu and each level scene, must each log the store page once, so
        // Split gives four pieces.
        const string page = "OpenURL https://play.google.com/store/apps/details?id=com.example.shooter";
        Run("RateUsFun");
        Mission(2, 0);
        Run("RateUs", "HomeBtnFun");
        Mission(4, 0);
        Run("RateUs");
        Assert.Equal(4, log.ToString().Split(page).Length);
    }

    [Fact]
    public void QuitPanelQuitsOrCloses()
    {
        // Nope hides the quit panel, CloseGame hides the popup and its text, and QuitGame asks the
        // engine to quit.
        Run("BackBtnFun", "Nope");
        Assert.False(Active("QuitPanel"));
        Run("CloseGame");
        Assert.False(Active("Popup") || Active("PopupText"));
        Run("BackBtnFun", "QuitGame");
        Assert.True(Engine.quit);
    }
}
