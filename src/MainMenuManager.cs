/*
 * Drives the main menu. Only one entry of Panels is visible at a time, and the menu moves between
 * mode selection, weapon shop, settings, mission lists and loading. Everything handed to the
 * gameplay scenes goes through PlayerPrefs: SelectedLevel, SelectedLevel1, SelectedGun, TotalCash,
 * the per-gun ownership flags, Volume and Senstivity. LevelUnlocked and Level1Unlocked are only
 * read, to enable mission buttons. NextButtonFun routes by m_currentPanel and ModeChoosed, and
 * scenes are loaded asynchronously by build index, mostly after a short Invoke delay while the
 * loading screen is already showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MainMenuManager : MonoBehaviour
{
    public GameObject[] Panels;
    public GameObject Bars;
    public int m_currentPanel;
    public GameObject NextBtn;
    public GameObject[] GunsStatus;
    public GameObject BuyBtn;
    public GameObject SelectButton;
    public Text TotalText;
    /// <summary>
    /// -1 means no gun is shown; ShowClickedGun sets it, and the buy and select handlers act on it.
    /// </summary>
    public int GunChoosed = -1;
    public Text GunPrice;
    public Text SettingSensText;
    public Text SettingAudioText;
    public Slider SettingSensSlider;
    public Slider SettingAudioSlider;
    public GameObject LoadingScreen;
    public GameObject Missions;
    /// <summary>
    /// -1 means no mission is chosen, and NextButtonFun will not load the mission scene.
    /// </summary>
    public int MissionSelect = -1;
    public int ModeChoosed;
    bool bannermade;
    public GameObject QuitPanel;
    void Start()
    {
        Time.timeScale = 1;
        Invoke("DE_ADS",0.7f);
        // Cash below 150 is set to 100. A first run with 0 gets 100, and 149 also drops to 100.
        if (PlayerPrefs.GetInt("TotalCash")<150)
        {
            PlayerPrefs.SetInt("TotalCash", 100);
        }
        // Gun 0 is marked as owned on every menu start, so it never shows a price.
        PlayerPrefs.SetInt("Gun0", 1);
        // GetFloat returns 0 for a missing key, so a saved 0 and no saved value look the same.
        // Both leave the slider at its scene default.
        if (PlayerPrefs.GetFloat("Volume") != 0)
        {
            SettingAudioSlider.value = PlayerPrefs.GetFloat("Volume");
            AudioListenerValue();
        }
        if (PlayerPrefs.GetFloat("Senstivity") != 0)
        {
            SettingSensSlider.value = PlayerPrefs.GetFloat("Senstivity");
            SensListenerValue();
        }
        MissionSelect = -1;
        GunChoosed = -1;
    }

    bool onceUnityAds;
    // Update is called once per frame
    void Update()
    {
        // The cash text is re-read every frame, so purchases and ad rewards show up at once.
        TotalText.text = PlayerPrefs.GetInt("TotalCash").ToString(); 
    }

    void FixedUpdate() {
        // Shows one ad per menu load, as soon as one is ready; the flag stops repeats on later
        // physics steps.
        if (!onceUnityAds && Advertisement.IsReady())
        {
            onceUnityAds = true;
            Advertisement.Show();
        }
    }
    /// <summary>
    /// ModeSelectionBtn has to come after ChangeToSpecific, because ChangeToSpecific resets
    /// ModeChoosed to 0.
    /// </summary>
    public void MainPlayFun()
    {
        Bars.SetActive(true);
        ChangeToSpecific(2);
        ModeSelectionBtn(1);
    }
    void DE_ADS()
    {
    }
    /// <summary>
    /// Opening any panel hides the buy and select buttons and shows NextBtn only on panels 2 and 3.
    /// </summary>
    public void ChangeToSpecific(int index)
    {
        m_currentPanel = index;
        BuyBtn.SetActive(false);
        SelectButton.SetActive(false);
        for (int i = 0; i < Panels.Length; i++)
        {
            if (i == index)
            {
                Panels[i].SetActive(true);
            }
            else
                Panels[i].SetActive(false);
            if (index == 2 || index == 3 )
                NextBtn.SetActive(true);
            else
                NextBtn.SetActive(false);

        }
        // Clearing the mode stops a choice made earlier from being acted on when NextButtonFun is
        // pressed later.
        ModeChoosed = 0;
    }
    public void ModeBtnFun()
    {
        ChangeToSpecific(2);
    }
    public void WeaponBtnFun()
    {
        ChangeToSpecific(1);
        // Gun 0 is always owned, so opening the shop starts on the select button.
        ShowClickedGun(0);
        Bars.GetComponent<Image>().enabled = true;
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner2();
        }
    }
    public void SettingBtnFun()
    {
        ChangeToSpecific(4);
    }
    public void MissionBtnFun()
    {
        ChangeToSpecific(3);
        // Entry 0 is never touched, and both arrays need at least 20 entries. Mission i is enabled
        // when i is at most LevelUnlocked, for example 3 enables missions 1 to 3.
        for (int i = 1; i < 20; i++)
        {
            if (i <= PlayerPrefs.GetInt("LevelUnlocked"))
            {
                buttons_m[i].interactable = true;
                missionTexts[i].SetActive(true);
            }
            else
            { missionTexts[i].SetActive(false);
                buttons_m[i].interactable = false;
            }
         
        }
    }

    public void CityMissionBtnFun()
    {
        ChangeToSpecific(6);
        // Same as MissionBtnFun, but on panel 6 and gated by the Level1Unlocked key.
        for (int i = 1; i < 20; i++)
        {
            if (i <= PlayerPrefs.GetInt("Level1Unlocked"))
            {
                buttons_city_m[i].interactable = true;
                missionTexts_city[i].SetActive(true);
            }
            else
            {
                missionTexts_city[i].SetActive(false);
                buttons_city_m[i].interactable = false;
            }

        }
    }

    /// <summary>
    /// Panel 0 opens the quit prompt and then falls through to the else branch. Panels 0 and 2
    /// return to panel 0 with the bar image hidden; any other panel returns to 0 and shows the
    /// banner.
    /// </summary>
    public void BackBtnFun()
    {
        if (m_currentPanel == 0)
        {
            QuitPanel.SetActive(true);
        }
        if (m_currentPanel != 2 && m_currentPanel != 0)
        {
            ChangeToSpecific(0);
            if (AdsManager.instance)
            {
                AdsManager.instance.ShowBanner2();
            }
        }
        else
        {
            ChangeToSpecific(0);
            Bars.GetComponent<Image>().enabled = false;
        }
    }
    public void RateUsFun()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void ShowClickedGun(int val)
    {
        GunChoosed = val;
        for (int i = 0; i < GunsStatus.Length; i++)
        {
            if (i == val)
            {
                GunsStatus[i].SetActive(true);
            }
            else
            {
                GunsStatus[i].SetActive(false);
            }
        }
        // Gun n counts as owned when "Gun" + n is 1. The prices shown must match those charged in
        // BuyGunButton.
        if (PlayerPrefs.GetInt("Gun" + val.ToString()) == 1)
        {
            SelectButton.SetActive(true);
            BuyBtn.SetActive(false);
        }
        else
        {
            BuyBtn.SetActive(true);
            SelectButton.SetActive(false);
            if (GunChoosed ==1)
            {
                GunPrice.text = "400";
            }
            if (GunChoosed == 2)
            {
                GunPrice.text = "600";
            }
            if (GunChoosed == 3)
            {
                GunPrice.text = "800";
            }
            if (GunChoosed == 4)
            {
                GunPrice.text = "1400";
            }
        }
    }
    public void AudioListenerValue()
    {
        SettingAudioText.text = SettingAudioSlider.value.ToString();
        // For example, a slider value of 50 sets the listener volume to 0.5.
        AudioListener.volume = SettingAudioSlider.value / 100;
         PlayerPrefs.SetFloat("Volume", SettingAudioSlider.value);
    }
    public void SensListenerValue()
    {
        SettingSensText.text = SettingSensSlider.value.ToString();
        // LevelManager reads the same key, with a default of 1.1 when it is missing.
        PlayerPrefs.SetFloat("Senstivity", SettingSensSlider.value);
    }
    public void ModeSelectionBtn(int Index)
    {
        ModeChoosed = Index;
    }
    public GameObject[] missionTexts;
    public Button[] buttons_m;
    public void NextButtonFun()
    {
        // On panel 2, mode 1 opens area selection (panel 5) and mode 2 starts survival. On panel
        // 3, a chosen mission is saved as SelectedLevel, which LevelManager.Start reads, and scene
        // 2 is loaded.
        if (m_currentPanel == 2)
        {
            if (ModeChoosed == 1)
            {
                AreaSelection();
            }
            if (ModeChoosed == 2)
            {
                SurvivalButtonFun();
            }
        }
        if (m_currentPanel == 3)
        {
            if (MissionSelect != -1)
            {
                PlayerPrefs.SetInt("SelectedLevel", MissionSelect);
                LoadingScreen.SetActive(true);
                SceneManager.LoadSceneAsync(2);
            }
        }

    }

    public GameObject[] missionTexts_city;
    public Button[] buttons_city_m;
    int missionSelectedCity;
    void AreaSelection()
    {
        ChangeToSpecific(5);
    }
    void SurvivalButtonFun()
    {
        LoadingScreen.SetActive(true);
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner2();
        }
        // The load waits 0.9 seconds, with the loading screen already active.
        Invoke("LoadServivalMode", 0.9f);
    }
    void LoadServivalMode()
    {
        SceneManager.LoadSceneAsync(3);
    }
    /// <summary>
    /// Mission buttons save the selection and load scene 2 directly, without going through
    /// NextButtonFun.
    /// </summary>
    public void MissionSpecificButtonCode(int indx)
    {
        MissionSelect = indx;
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner2();
        }
        PlayerPrefs.SetInt("SelectedLevel",MissionSelect);
        LoadingScreen.SetActive(true);
        Invoke("LoadScene", 0.7f);
    }

    void LoadScene()
    {
        SceneManager.LoadSceneAsync(2);
    }

    public void SelectGunButton()
    {
        // Saves the choice and returns to mode selection.
        PlayerPrefs.SetInt("SelectedGun", GunChoosed);
        ModeBtnFun();
    }
    /// <summary>
    /// Each gun costs the price shown for it. With enough cash, the price is deducted, the gun is
    /// marked owned and it is selected; otherwise nothing changes. For example, 500 cash buying gun
    /// 1 leaves 100.
    /// </summary>
    public void BuyGunButton()
    {
        if (GunChoosed == 1)
        {
            if (PlayerPrefs.GetInt("TotalCash")>=400)
            {
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 400);
                PlayerPrefs.SetInt("Gun" + GunChoosed, 1);
                SelectGunButton();
            }
        }
        if (GunChoosed == 2)
        {
            if (PlayerPrefs.GetInt("TotalCash")>=600)
            {
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 600);
                PlayerPrefs.SetInt("Gun" + GunChoosed, 1);
                SelectGunButton();
            }
        }
        if (GunChoosed == 3)
        {
            if (PlayerPrefs.GetInt("TotalCash")>=800)
            {
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 800);
                PlayerPrefs.SetInt("Gun" + GunChoosed, 1);
                SelectGunButton();
            }
        }
        if (GunChoosed == 4)
        {
            if (PlayerPrefs.GetInt("TotalCash")>=1400)
            {
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 1400);
                PlayerPrefs.SetInt("Gun" + GunChoosed, 1);
                SelectGunButton();
            }
        }
        


    }
    public void ShowRewardedVideo()
    {
        // HandleShowResult adds 100 cash only when the video plays to the end; a skipped or failed
        // video only logs.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + 100);
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    public void CitySelection()
    {
        CityMissionBtnFun();
    }

    public void CityMissionSpecificButtonCode(int indx)
    {
        // City missions use their own key, SelectedLevel1, and scene 4.
        missionSelectedCity = indx;
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner2();
        }
        PlayerPrefs.SetInt("SelectedLevel1", missionSelectedCity);
        LoadingScreen.SetActive(true);
        Invoke("LoadScene1", 0.7f);
    }

    void LoadScene1()
    {
        SceneManager.LoadSceneAsync(4);
    }

    public void MilitaryBaseSelection()
    {
        // Opens the same mission list as MissionBtnFun.
        MissionBtnFun();
    }
}
