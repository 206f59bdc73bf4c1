/*
 * Runs one level of a first-person shooter scene. At start it reads the saved level index, places
 * and activates the player and that level's objects, restores mouse sensitivity and starts a
 * one-second timer. Each frame it copies player health and ammo into the UI, and once the level's
 * objective flag is set and its enemy count reaches zero it schedules the completion screen. Other
 * code reports progress through EnemyKilled, Level1ObjectiveisCompleted, PlayerDiedFun and
 * Level1FailedFun, while the button handlers switch panels, set Time.timeScale, show or remove ads
 * and reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ChartboostSDK;

public class Level1Manager1 : MonoBehaviour
{

	/// <summary>
	/// Static, so it outlives scene reloads, but Start overwrites it from PlayerPrefs; it indexes
	/// both m_Level1s and Missions, so both arrays need an entry for every saved index.
	/// </summary>
	public static int m_CurrentSelectedLevel1 = 0;

	public Level[] m_Level1s;
	public GameObject[] Level1Panels;
	public static int m_CurrentPanel;

	public GameObject Player;
	bool Paused;

	public int Timer;
	public Text TimerText;
	bool once;

	/// <summary>
	/// Assigned in Start only when empty; a destroyed manager from an earlier load compares equal
	/// to null in Unity, so the new one replaces it.
	/// </summary>
	public static Level1Manager1 m_instance;

	public Text TotalCash;
	public Text TotalTime;
	public Text Killed;
	public Text Killed2;
	int enemykilled = 0;

	public GameObject Logic;
	public Slider Health;
	public FPSPlayer play;

	public GameObject MissionStatement;
	public GameObject RateUsPanel;
	public Text MissionText;
	public string[] Missions;
	/// <summary>
	/// Static failure count that survives reloads; Level1FailedFun wraps it back to 0 on the third
	/// failure.
	/// </summary>
	public static int counting = 0;
	private bool changed = false;
	private bool changed2 = false;
	public GameObject RevivePanel;
	public Slider sensitivitySlider;
	public SmoothMouseLook mouselook;
	public Text bulletTxt;
	public float sensitivityValue;
	private int counting_complete = 0;
	private bool showing = false;
	public GameObject settingPanel;

	void Start ()
	{
		// A reload after a pause or a death comes with the time scale left at 0.
		Time.timeScale = 1;
		if (m_instance == null) {
			m_instance = this;
		}
		if(AdsManager.instance)
		{
		AdsManager.instance.RequestBanner ();
		}


		Chartboost.cacheInterstitial(CBLocation.Pause);


		// This must be set before LoadSpecificLevel1, which ignores its argument and reads this
		// field instead.
		m_CurrentSelectedLevel1 = PlayerPrefs.GetInt ("SelectedLevel1");
		LoadSpecificLevel1 (PlayerPrefs.GetInt ("SelectedLevel1"));
		MissionText.text = Missions [m_CurrentSelectedLevel1];
		// Defaults to 1.1 when nothing is saved. The slider is set before the listener is added,
		// so this load does not write the value straight back.
		mouselook.sensitivity = PlayerPrefs.GetFloat ("Senstivity", 1.1f);
		sensitivitySlider.value = mouselook.sensitivity;
		sensitivitySlider.onValueChanged.AddListener((float a) => {
			ValueChangeCheck ();
		});

		// Invoke timing uses scaled time, so the timer stops while timeScale is 0 (pause or death
		// screen).
		InvokeRepeating ("TimerTick", 1, 1);
		// Gameplay logic is switched on after 2 seconds, and the mission statement is hidden after
		// 4.
		Invoke ("wait", 2);
		Invoke ("wait2", 4);
	}

	public void ValueChangeCheck ()
	{
		mouselook.sensitivity = sensitivitySlider.value;
		PlayerPrefs.SetFloat ("Senstivity", sensitivitySlider.value);
	}

	void wait ()
	{
		Logic.SetActive (true);
	}

	void wait2 ()
	{
		MissionStatement.SetActive (false);
	}

	void TimerTick ()
	{
		Timer++;
		TimerText.text = "" + Timer;
		TotalTime.text = "" + Timer;
	}

	void Update ()
	{
		Health.value = play.hitPoints;
		if (bulletTxt) {
			bulletTxt.text = "" + WeaponSystemControll.instance.WeaponScript.CurrentWeaponBehaviorComponent.bulletsLeft + "/" + WeaponSystemControll.instance.WeaponScript.CurrentWeaponBehaviorComponent.ammo;
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			PausedBtnFun ();
		}

		// The once flag keeps the 3-second completion call from being scheduled again on every
		// later frame.
		if (m_Level1s [m_CurrentSelectedLevel1].Objective_Completed && m_Level1s [m_CurrentSelectedLevel1].No_of_Enemies == 0 && !once) {
			once = true;
			Invoke ("Level1CompletedFun", 3);
		}
		Killed.text = enemykilled.ToString ();
		Killed2.text = enemykilled.ToString ();

	}

	public void RateUs ()
	{

		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);

	}

	public void LoadSpecificLevel1 (int Level1)
	{
		
		

		// Uses the static index, not the Level1 parameter.
		Player.transform.position = m_Level1s [m_CurrentSelectedLevel1].Player_Postion.position;
		Player.SetActive (true);
		m_Level1s [m_CurrentSelectedLevel1].Level_Object.SetActive (true);
	}

	public void ChangeToSpecificPanel (int Number)
	{
		m_CurrentPanel = Number;
		// Leaves only the panel at Number active; a number outside the array hides them all.
		for (int x = 0; x < Level1Panels.Length; x++) {
			if (x == Number) {
				Level1Panels [x].SetActive (true);
			} else {
				Level1Panels [x].SetActive (false);
			}
		}
	}

	public void PausedBtnFun ()
	{
		// Each call flips the state. Pausing shows panels 0 and 4 and hides 5 and 6, resuming
		// shows 3, 5 and 6 and hides 4.
		Paused = !Paused;
		if (Paused) {
			Time.timeScale = 0;
			ChangeToSpecificPanel (0);

			Level1Panels [4].SetActive (true);
			Level1Panels [5].SetActive (false);
			Level1Panels [6].SetActive (false);
			Chartboost.showInterstitial(CBLocation.Pause);
			// The pause interstitial is cached again right after it is shown, so the next pause
			// has one ready.
			Chartboost.cacheInterstitial (CBLocation.Pause);
			if (AdsManager.instance) {
				AdsManager.instance.ShowBanner2();
			}

		} else {
			Time.timeScale = 1;
			ChangeToSpecificPanel (3);
			Level1Panels [4].SetActive (false);
			Level1Panels [5].SetActive (true);
			Level1Panels [6].SetActive (true);
			if (AdsManager.instance) {
				AdsManager.instance.destroy_banner2();
			}

		}

	}

	public void Level1CompletedFun ()
	{
		
		// The completion count is kept in PlayerPrefs and reset to 0 on the third completion; both
		// branches show panel 4.
		counting_complete = PlayerPrefs.GetInt ("counting_complete");
		counting_complete++;
		PlayerPrefs.SetInt ("counting_complete", counting_complete);
		CancelInvoke ("TimerTick");
		ChangeToSpecificPanel (2);
		Level1Panels [5].SetActive (false);
		Level1Panels [6].SetActive (false);

		// Only raises the unlock mark. For example, selected 2 with unlocked 2 becomes 3, but
		// unlocked 5 stays 5.
		if (PlayerPrefs.GetInt ("Level1Unlocked") <=
		    PlayerPrefs.GetInt ("SelectedLevel1")) {
			PlayerPrefs.SetInt ("Level1Unlocked", PlayerPrefs.GetInt ("SelectedLevel1") + 1);
		}
		// Every completion adds 200 to the saved cash.
		PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + 200);
		TotalCash.text = PlayerPrefs.GetInt ("TotalCash").ToString ();
		if (counting_complete == 3) {
			Level1Panels [4].SetActive (true);
			PlayerPrefs.SetInt ("counting_complete",0);
		} else {
			Level1Panels [4].SetActive (true);
		}
		if (InterstitialAdScene.instance) {
			InterstitialAdScene.instance.ShowInterstitial ();
		} 
	
			if (AdsManager.instance) {
				AdsManager.instance.ShowBanner2 ();
			} 


	}

	public void Level1FailedFun ()
	{
		RevivePanel.SetActive (false);
		if (AplovinAd.instance) {
			AplovinAd.instance.fpsMainPlayer.SetActive(true);		
		}
		counting++;
		CancelInvoke ("TimerTick");
		ChangeToSpecificPanel (1);
		Level1Panels [4].SetActive (true);
		Level1Panels [5].SetActive (false);
		Level1Panels [6].SetActive (false);
		if (counting == 3) {
			counting = 0;
		}
		if (InterstitialAdScene.instance) {
			InterstitialAdScene.instance.ShowInterstitial ();
		}
			if (AdsManager.instance) {
				AdsManager.instance.ShowBanner2 ();
			
		}
	}

	public void PlayerDiedFun ()
	{
		if (AplovinAd.instance) {
			AplovinAd.instance.fpsMainPlayer.SetActive(false);		
		}
		Level1Panels [6].SetActive (false);
		// Freezes play and the timer while the revive panel is shown.
		Time.timeScale = 0;
		RevivePanel.SetActive (true);
	}

	public void Level1ObjectiveisCompleted ()
	{
		Debug.Log ("MissionComplete");
		m_Level1s [m_CurrentSelectedLevel1].Objective_Completed = true;

	}

	public void EnemyKilled ()
	{
		// Update only fires completion when this count equals exactly 0.
		m_Level1s [m_CurrentSelectedLevel1].No_of_Enemies--;
		enemykilled++;
	}

	public void NextBtnFun ()
	{
		if(AdsManager.instance)
		{
			AdsManager.instance.destroy_banner ();
			AdsManager.instance.destroy_banner2 ();

		}
		// The same scene is reloaded, and Start picks the new level from this saved index; the last
		// level is followed by the first.
		PlayerPrefs.SetInt ("SelectedLevel1", (PlayerPrefs.GetInt ("SelectedLevel1") + 1) % m_Level1s.Length);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void ReloadBtnFun ()
	{
		// The new scene loads after this frame, so the banner calls below still run.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		if (AdsManager.instance) {
			AdsManager.instance.destroy_banner ();
			AdsManager.instance.destroy_banner2 ();
		}
	}

	public void HomeBtnFun ()
	{
		// Loads build index 1, whatever the current scene is.
		SceneManager.LoadScene (1);
		if (AdsManager.instance) {
			AdsManager.instance.destroy_banner ();
		}
	}

	public void FreeCoinsAdBtnFun ()
	{
		
	}

	public void ReviveAdBtnFun ()
	{
		
	}

	public void RateUSDeActive ()
	{
		RateUsPanel.SetActive (false);
		Level1Panels [4].SetActive (true);
	}

	public void SetSettingPanel ()
	{
		settingPanel.SetActive (true);
		Level1Panels [4].SetActive (false);
	}

	public void backToPausePanel ()
	{
		Level1Panels [4].SetActive (true);
		settingPanel.SetActive (false);
	}
}
