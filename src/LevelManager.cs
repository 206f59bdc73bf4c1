/*
 * Runs one mission inside the gameplay scene. Start reads the saved level from PlayerPrefs, puts
 * the player at that level's spawn point and activates the level, then a once-a-second timer and
 * the per-frame Update refresh the HUD. Other gameplay code reports progress through EnemyKilled,
 * LevelObjectiveisCompleted and PlayerDiedFun, and Update schedules the win screen once both
 * completion conditions hold. LevelPanels is used by position: ChangeToSpecificPanel shows one
 * entry and hides the rest, and entries 4, 5 and 6 are then switched on their own for pause, win
 * and failure. The button handlers save progress and cash to PlayerPrefs and reload scenes; every
 * ad call is guarded by a null check on its singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ChartboostSDK;

/// <summary>
/// Per-level data set in the Inspector and indexed in m_levels by m_CurrentSelectedLevel.
/// </summary>
[System.Serializable]
public class Level
{
    public string Level_Name;
    public GameObject Level_Object;
    public GameObject FF;
    public Transform Player_Postion;
    public string Mission;
    public bool IsCompleted;
    public bool Objective_Completed;
    /// <summary>
    /// EnemyKilled lowers this by one per kill, and Update counts the level as won only when it
    /// equals zero and Objective_Completed is true.
    /// </summary>
    public int No_of_Enemies;
    public int Level_Number;

}
public class LevelManager : MonoBehaviour
{

    public Level[] m_levels;
    public GameObject[] LevelPanels;
    /// <summary>
    /// Static, so it survives a scene reload; Start overwrites it from the SelectedLevel key.
    /// </summary>
    public static int m_CurrentSelectedLevel = 0;
    public static int m_CurrentPanel;
    public GameObject Player;
    bool Paused;
    public int Timer;
    public Text TimerText;
    /// <summary>
    /// Update sees the win condition as true on every frame after it is first met, so this flag
    /// makes sure LevelCompletedFun is scheduled only once.
    /// </summary>
    bool once;
    /// <summary>
    /// Unity objects compare equal to null once destroyed, so the manager in a reloaded scene
    /// replaces the one from the previous load in Start.
    /// </summary>
    public static LevelManager m_instance;
    public Text TotalCash;
    public Text TotalTime;
    public Text Killed, Killed2;
    int enemykilled = 0;
    public GameObject Logic;
    public Slider Health;
    public FPSPlayer play;
    public GameObject MissionStatement;
    public GameObject RateUsPanel;
    public Text MissionText;
    public string[] Missions;
    /// <summary>
    /// Static failure counter cycling 1, 2, 3 and then back to 0 in LevelFailedFun; it keeps its
    /// value across scene reloads.
    /// </summary>
    public static int counting=0;
    bool changed, changed2;
    public GameObject RevivePanel;

    public Slider sensitivitySlider;
    public SmoothMouseLook mouselook;
    public Text bulletTxt;
    public float sensitivityValue;

    int counting_complete =0;
   public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    // Start is called before the first frame update

    bool showing = false;
    /// <summary>
    /// m_CurrentSelectedLevel must be set before LoadSpecificLevel runs, because that method reads
    /// the static field, not its argument. The saved sensitivity defaults to 1.1 when the key is
    /// missing.
    /// </summary>
    void Start()
    {
        // A reload after a pause or a death comes with the time scale left at 0.
        Time.timeScale = 1;
        if (m_instance == null)
        {
            m_instance = this;
        }
        if (AdsManager.instance)
        {
            AdsManager.instance.RequestBanner();
        }
        Chartboost.cacheInterstitial(CBLocation.Pause);
        m_CurrentSelectedLevel = PlayerPrefs.GetInt("SelectedLevel");
        LoadSpecificLevel(PlayerPrefs.GetInt("SelectedLevel"));
        MissionText.text = Missions[m_CurrentSelectedLevel];
        mouselook.sensitivity = PlayerPrefs.GetFloat("Senstivity", 1.1f);
        sensitivitySlider.value = mouselook.sensitivity;

        // The listener is added after the slider is given its start value, so that first
        // assignment does not write back to PlayerPrefs.
        sensitivitySlider.onValueChanged.AddListener(a => ValueChangeCheck());


        // Invoke timing follows the scaled time, so the timer, and any pending Invoke, stops while
        // timeScale is 0.
        InvokeRepeating("TimerTick", 1.0f, 1.0f);
        Invoke("wait", 2.0f);
        Invoke("wait2", 4.0f);
    }
    public GameObject settingPanel;

    public void ValueChangeCheck()
    {
        mouselook.sensitivity = sensitivitySlider.value;
        PlayerPrefs.SetFloat("Senstivity", sensitivitySlider.value);
    }
    void wait()
    {

        Logic.SetActive(true);
    }
    void wait2()
    {

        MissionStatement.SetActive(false);
    }
    void TimerTick()
    {
        // Whole seconds since Start. The same value feeds both the HUD text and the end-of-level
        // summary text.
        Timer++;
        TimerText.text = Timer.ToString();
        TotalTime.text = Timer.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        Health.value = play.hitPoints;
        if (bulletTxt)
        {
            // Shows the ammo as "loaded/reserve", for example 12 bullets left and 60 ammo gives
            // "12/60".
            bulletTxt.text = "" + WeaponSystemControll.instance.WeaponScript.CurrentWeaponBehaviorComponent.bulletsLeft + "/" + WeaponSystemControll.instance.WeaponScript.CurrentWeaponBehaviorComponent.ammo;
        }


        // Escape toggles pause in the same way as the pause button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PausedBtnFun();


            
        }
        if (m_levels[m_CurrentSelectedLevel].Objective_Completed
            && m_levels[m_CurrentSelectedLevel].No_of_Enemies == 0
            && !once)
        {
            once = true;
            // The three-second delay is in scaled time, so a pause during the delay postpones the
            // win screen.
            Invoke("LevelCompletedFun", 3.0f);
            
        }

        Killed.text = enemykilled.ToString();
        Killed2.text = enemykilled.ToString();
    }
    public void LoadSpecificLevel(int level)
    {
        // The player is moved before being activated, so it appears directly at the level's spawn
        // transform.
        Player.transform.position = m_levels[m_CurrentSelectedLevel].Player_Postion.position;
        Player.SetActive(true);
        m_levels[m_CurrentSelectedLevel].Level_Object.SetActive(true);
    }
    /// <summary>
    /// An index outside LevelPanels hides every panel, because no entry matches it.
    /// </summary>
    public void ChangeToSpecificPanel(int Number)
    {
        m_CurrentPanel = Number;
        for (int i = 0; i < LevelPanels.Length; i++)
        {
            if (i == Number)
            {
                LevelPanels[i].SetActive(true);
            }
            else
                LevelPanels[i].SetActive(false);
        }
    }
    /// <summary>
    /// Each call flips the pause state. Pausing freezes time and shows panels 0 and 4 with 5 and 6
    /// hidden; resuming shows panel 3 with 5 and 6 and hides 4.
    /// </summary>
    public void PausedBtnFun()
    {
        Paused = !Paused;
        if(Paused)
        {
            Time.timeScale = 0;
            ChangeToSpecificPanel(0);
            LevelPanels[4].SetActive(true);

            LevelPanels[5].SetActive(false);
            LevelPanels[6].SetActive(false);
            Chartboost.showInterstitial(CBLocation.Pause);
            // Caching right after showing keeps an interstitial ready for the next pause.
            Chartboost.cacheInterstitial(CBLocation.Pause);

            if (AdsManager.instance)
            {
                AdsManager.instance.ShowBanner2();
            }
        }
        else
        {
            Time.timeScale = 1;
            ChangeToSpecificPanel(3);
            LevelPanels[4].SetActive(false);
            
            LevelPanels[5].SetActive(true);
            LevelPanels[6].SetActive(true);
            if (AdsManager.instance)
            {
                AdsManager.instance.destroy_banner2();
            }
        }
    }
    public void LevelCompletedFun()
    {
        // Completions are counted across sessions. For example, a stored 2 becomes 3 and is then
        // reset to 0 below.
        counting_complete = PlayerPrefs.GetInt("counting_complete")+1;
        PlayerPrefs.SetInt("counting_complete", counting_complete);

        CancelInvoke("TimerTick");
        ChangeToSpecificPanel(2);
        LevelPanels[5].SetActive(false);
        LevelPanels[6].SetActive(false);
        // The unlock only moves forward. With LevelUnlocked at 2, finishing level 2 sets it to 3,
        // while replaying level 1 leaves it at 2.
        if(PlayerPrefs.GetInt("LevelUnlocked")<= PlayerPrefs.GetInt("SelectedLevel"))
        {
            PlayerPrefs.SetInt("LevelUnlocked", PlayerPrefs.GetInt("SelectedLevel") + 1);
        }
        // Each completion adds 200 to the saved cash.
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + 200);
        TotalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        if (counting_complete == 3)
        {

            LevelPanels[4].SetActive(true);


            PlayerPrefs.SetInt("counting_complete", 0);

        }
        else
        {
            LevelPanels[4].SetActive(true);
        }

        if (InterstitialAdScene.instance)
        {
            InterstitialAdScene.instance.ShowInterstitial();
        }
        if (AdsManager.instance)
        {
            AdsManager.instance.ShowBanner2();
        }

    }

    /// <summary>
    /// Closes the revive prompt and shows again the player object that PlayerDiedFun hid.
    /// </summary>
    public void LevelFailedFun()
    {
        RevivePanel.SetActive(false);
        if (AplovinAd.instance)
        {
            AplovinAd.instance.fpsMainPlayer.SetActive(true);
        }


        counting++;
        CancelInvoke("TimerTick");
        ChangeToSpecificPanel(1);
        LevelPanels[4].SetActive(true);
        LevelPanels[5].SetActive(false);
        LevelPanels[6].SetActive(false);
        if (counting == 3)
        {
            counting = 0;
        }
        if (InterstitialAdScene.instance)
        {
            InterstitialAdScene.instance.ShowInterstitial();
        }
        if (AdsManager.instance)
        {
            AdsManager.instance.ShowBanner2();
        }
    }
    /// <summary>
    /// Freezing time here also stops TimerTick. The revive panel then leads to LevelFailedFun.
    /// </summary>
    public void PlayerDiedFun()
    {
        if (AplovinAd.instance)
        {
           AplovinAd.instance.fpsMainPlayer.SetActive(false);
        }
        
        LevelPanels[6].SetActive(false);
        Time.timeScale = 0.0f;
        RevivePanel.SetActive(true);
    }
    public void LevelObjectiveisCompleted()
    {
        m_levels[m_CurrentSelectedLevel].Objective_Completed = true;
    }
    public void EnemyKilled()
    {
        // There is no lower bound, so extra kills take the count below zero.
        m_levels[m_CurrentSelectedLevel].No_of_Enemies--;
        enemykilled++;
    }
   
    public void NextBtnFun()
    {
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner();
            AdsManager.instance.destroy_banner2();
        }
        // Start reads SelectedLevel on reload, so incrementing it and reloading the same scene
        // moves to the next mission, and from the last mission back to the first.
        PlayerPrefs.SetInt("SelectedLevel", (PlayerPrefs.GetInt("SelectedLevel") + 1) % m_levels.Length);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
    }
    public void ReloadBtnFun()
    {

        // SelectedLevel is not changed, so the same mission restarts. The banner calls below still
        // run because a non-async scene load only takes effect on the next frame.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner();
            AdsManager.instance.destroy_banner2();           
        }
    }
    public void HomeBtnFun()
    {
        // Loads the scene at build index 1 and destroys only the first banner.
        SceneManager.LoadScene(1);
        if (AdsManager.instance)
        {
            AdsManager.instance.destroy_banner();
            
        }
    }
    public void FreeCoinsAdBtnFun() { }
    public void ReviveAdBtnFun()
    {
        
    }

    /// <summary>
    /// Closing the rate prompt brings back overlay panel 4.
    /// </summary>
    public void RateUSDeActive()
    {
        RateUsPanel.SetActive(false);
        LevelPanels[4].SetActive(true);
    }
    /// <summary>
    /// The settings panel takes the place of overlay panel 4 while it is open, and backToPausePanel
    /// reverses the swap.
    /// </summary>
    public void SetSettingPanel()
    {

        settingPanel.SetActive(true);
        LevelPanels[4].SetActive(false);
    }
    public void backToPausePanel()
    {
        LevelPanels[4].SetActive(true);
        settingPanel.SetActive(false);
    }
}
