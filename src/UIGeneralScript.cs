/*
 * Runs the in-game UI the mini-games share: pause and resume, the death screen, and a timed
 * continue offer paid with coins or a rewarded Tapsell video. highscoreInPlayerPrefs is both the
 * high-score key and the switch for which mini-game manager is read on death and restored on
 * continue. Update drains circleTime and schedules PlayerDied when it runs out. isDied,
 * isSearchingForADS and an open ready menu hold that back. A continue runs ResumeWith, then
 * ResumeWithCoin or ResumeWithADS with OKWatchVideo, then the ready menu and
 * ResumeAfterResumeWith.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;
using TapsellSDK;

public class UIGeneralScript : MonoBehaviour {

	public string highscoreInPlayerPrefs;

	[Header("No Matter")]
	public GameObject[] realyButtons;
	public GameObject[] feakButton;
	[Header("Dialogs")]
	public GameObject diedMenu;
	public GameObject pauseMenu;
	public GameObject record;
	[Header("Audios")]
	public float[] BGMusicVolumes;
	public AudioSource playerAudioManager;
	public AudioSource backgroundMusic;
	public AudioSource[] clickSounds;
	public AudioSource diedSound;
	/// <summary>
	/// Gameplay objects hidden while any menu is up and shown again by ResumeTheGame and
	/// ResumeAfterResumeWith.
	/// </summary>
	public GameObject[] falseInPause;
	public Ending ok;
	public int scoreInGame;
	public Text scoreInGameText;
	public int coin;
	public Text coinInGameText;
	public GameObject fadePanelIntro;
	public bool isDied;

	[Header("Resume With Menu")]
	public GameObject resumeWithMenu;
	public Image circleTime;
	/// <summary>
	/// Price of the next coin continue, stored with coinToResumeFeak added. The shown price is
	/// coinToResume - coinToResumeFeak.
	/// </summary>
	public int coinToResume = 200;
	public bool isResumeWith;
	public Text coinToResumeText;
	public bool isSearchingForADS;
	public int canSeeADS = 3;
	public GameObject resumeWithADSButton;
	[Header("Ready Menu")]
	public GameObject readyMenu;
	[Header("ErrorOnSearchingADSMenu")]
	public GameObject errorOnSearchingMenu;
	public GameObject errorOnDownloadingADS;
	public GameObject watchButton;
	public GameObject errorNoInternet;
	[Header("Feak Numbers")]
	public int coinToResumeFeak;
	public int coinFeak;
	public int scoreFeak;
	public MiniGame_2_Arm mg2a2;

	string adID;

	void Start () {
		coinToResumeText.text = (coinToResume - coinToResumeFeak).ToString();
		fadePanelIntro.SetActive (true);
		SecurePlayerPrefs.SetInt ("PlayerWasDialogingBeforePause", 0);
		// Restores normal time in case the scene was reloaded from the pause menu, which leaves
		// Time.timeScale at 0.
		Time.timeScale = 1;
		DeactiveAllPanels ();
		// Resumes the music where ShortFunctions(1) saved it before reloading. ShortFunctions(2)
		// saves 0.
		backgroundMusic.time = PlayerPrefs.GetFloat ("BGTime");
		coinInGameText.text = (SecurePlayerPrefs.GetInt ("PlayerCoin") + coinFeak).ToString();
	}

	void Update () {
		if (resumeWithMenu.activeSelf == true && circleTime.fillAmount > 0f && readyMenu.activeSelf == false && isSearchingForADS == false) {
			// At 0.2 per second, a full circle falls below the 0.1 threshold after about 4.5
			// seconds.
			circleTime.fillAmount -= 0.2f * Time.deltaTime;
		}
		// isDied makes this fire once. The score is copied from the active mini-game's manager
		// before the one-second delay, so PlayerDied sees it. If the key matches none of the four
		// strings, scoreInGame keeps its current value.
		if (circleTime.fillAmount < 0.1f && isDied == false && readyMenu.activeSelf == false && isSearchingForADS == false) {
			Invoke ("PlayerDied", 1f);
			isDied = true;
			if (highscoreInPlayerPrefs == "MiniGame1HighScore") {
				MiniGame_1_Brick mg1b = FindObjectOfType<MiniGame_1_Brick> ();
				scoreInGame = mg1b.scoreInGame;
			}
			if (highscoreInPlayerPrefs == "MiniGame2HighScore") {
				MiniGame_2_Manager mg2m = FindObjectOfType<MiniGame_2_Manager> ();
				scoreInGame = mg2m.scoreInGame;
			}
			if (highscoreInPlayerPrefs == "MiniGame3HighScore") {
				MiniGame_3_Manager mg3m = FindObjectOfType<MiniGame_3_Manager> ();
				scoreInGame = mg3m.scoreInGame;
			}
			if (highscoreInPlayerPrefs == "MiniGame4HighScore") {
				MiniGame_4_Manager mg4m = FindObjectOfType<MiniGame_4_Manager> ();
				scoreInGame = mg4m.scoreInGame;
			}
		}
		// Opening the ready menu or starting an ad request cancels a death already scheduled here.
		if (readyMenu.activeSelf == true || isSearchingForADS == true) {
			CancelInvoke ("PlayerDied");
		}
	}

	public void PlayerDied() {
		pauseMenu.SetActive (false);
		resumeWithMenu.SetActive (false);
		diedMenu.SetActive (true);
		diedMenu.GetComponent<Animator> ().SetBool ("Allowed", true);
		backgroundMusic.volume = BGMusicVolumes [0];
		// The test is strictly greater, so tying the stored best neither rewrites it nor shows the
		// record badge.
		if (scoreInGame > SecurePlayerPrefs.GetInt (highscoreInPlayerPrefs)) {
			SecurePlayerPrefs.SetInt (highscoreInPlayerPrefs, scoreInGame);
			record.SetActive (true);
		}
		// The halving is integer division before rounding. A score of 7 with scoreFeak 0 adds 3
		// coins, not 4.
		SecurePlayerPrefs.SetInt ("PlayerCoin", Mathf.RoundToInt (((scoreInGame + scoreFeak) / 2) + SecurePlayerPrefs.GetInt ("PlayerCoin")));
		coinInGameText.text = (SecurePlayerPrefs.GetInt ("PlayerCoin") + coinFeak).ToString();
		ok.LetsStart (scoreInGame + scoreFeak, SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak, SecurePlayerPrefs.GetInt(highscoreInPlayerPrefs) + scoreFeak);
		for (int i = 0; i < falseInPause.Length; i++) {
			falseInPause [i].SetActive (false);
		}
	}

	public void PauseTheGame(bool isPlayerDialogSprite) {
		pauseMenu.SetActive (true);
		clickSounds [0].Play ();
		pauseMenu.GetComponent<Animator> ().SetBool ("Allowed", true);
		Time.timeScale = 0;
		backgroundMusic.volume = BGMusicVolumes[0];
		for (int i = 0; i < falseInPause.Length; i++) {
			falseInPause [i].SetActive (false);
		}
			if (isPlayerDialogSprite == true) {
				if (playerAudioManager.isPlaying == true) {
					// Recorded in SecurePlayerPrefs so ResumeTheGame knows to restart the player
					// audio that is paused here.
					SecurePlayerPrefs.SetInt ("PlayerWasDialogingBeforePause", 1);
				}
				playerAudioManager.Pause ();
		}
	}

	public void ResumeTheGame () {
		clickSounds [1].Play ();
		pauseMenu.GetComponent<Animator> ().SetBool ("Allowed", false);
		Time.timeScale = 1;
		backgroundMusic.volume = BGMusicVolumes [1];
		for (int i = 0; i < falseInPause.Length; i++) {
			falseInPause [i].SetActive (true);
		}
		if (SecurePlayerPrefs.GetInt ("PlayerWasDialogingBeforePause") == 1) {
			playerAudioManager.Play ();
			SecurePlayerPrefs.SetInt ("PlayerWasDialogingBeforePause", 0);
		}
		// Scheduled after timeScale is back to 1, because Invoke runs on scaled time. The delay
		// lets the closing animation play before the panel is hidden.
		Invoke ("falsePauseMenu", 1f);

	}

	void falsePauseMenu(){
		pauseMenu.SetActive (false);
	}

	/// <summary>
	/// 1 reloads the current scene and keeps the music position. 2 loads scene 0 and resets it. Any
	/// other value does nothing.
	/// </summary>
	public void ShortFunctions(int SF) {
		if (SF == 1) {
			PlayerPrefs.SetFloat ("BGTime", backgroundMusic.time);
			Application.LoadLevel (Application.loadedLevel);
			clickSounds [0].Play ();
		}
		if (SF == 2) {
			PlayerPrefs.SetFloat ("BGTime", 0);
			Application.LoadLevel (0);
			clickSounds [0].Play ();
		}
	}

	public void feakButtonClicked() {
		clickSounds [1].Play ();
		ok.EndToCounting ();
	}
		

	public void ResumeWith() {
		isSearchingForADS = false;
		watchButton.SetActive (false);
		// canSeeADS starts at 3, so the ad button disappears after three completed videos, and
		// this class never shows it again.
		if(canSeeADS < 1) {
			resumeWithADSButton.SetActive (false);
		}
		circleTime.fillAmount = 1;
		backgroundMusic.volume = BGMusicVolumes [0];
		isResumeWith = true;
		DeactiveAllPanels ();
		resumeWithMenu.SetActive (true);
		resumeWithMenu.GetComponent<Animator> ().SetBool ("Allowed", true);
		for (int i = 0; i < falseInPause.Length; i++) {
			falseInPause [i].SetActive (false);
		}
	}

	public void ResumeWithCoin() {
		// The check and the deduction both use the shown price. With coinToResume 200 and
		// coinToResumeFeak 0, paying 200 makes the next price 400, then 800.
		if(SecurePlayerPrefs.GetInt ("PlayerCoin") + coinFeak >= coinToResume - coinToResumeFeak) {
			clickSounds [0].Play ();
			SecurePlayerPrefs.SetInt ("PlayerCoin", SecurePlayerPrefs.GetInt ("PlayerCoin") - (coinToResume - coinToResumeFeak));
			coin = SecurePlayerPrefs.GetInt ("PlayerCoin");
			coinInGameText.text = (coin + coinFeak).ToString();
			coinToResume = (((coinToResume - coinToResumeFeak) * 2) + coinToResumeFeak);
			coinToResumeText.text = (coinToResume - coinToResumeFeak).ToString();
			DeactiveAllPanels ();
			readyMenu.SetActive (true);
			readyMenu.GetComponent<Animator> ().SetBool ("Allowed", true);
		} else {
			clickSounds [1].Play ();
		}
	}

	public void ResumeWithADS () {
		clickSounds [0].Play ();
		// While this is true, Update neither drains the timer nor lets a scheduled PlayerDied run.
		isSearchingForADS = true;
		DeactiveAllPanels ();
		errorOnDownloadingADS.SetActive (true);
		errorOnDownloadingADS.GetComponent<Animator>().SetBool("Allowed", true);
		// Only the first callback, an ad being ready, keeps the search going: it stores adId and
		// shows watchButton for OKWatchVideo. Every other outcome clears the search flag and shows
		// errorOnSearchingMenu.
		Tapsell.requestAd("YOUR_TAPSELL_ZONE_ID", true, (TapsellResult result) => {
			adID = result.adId;
			watchButton.SetActive(true);
		}, (string zoneId) => {
			isSearchingForADS = false;
			DeactiveAllPanels ();
			errorOnSearchingMenu.SetActive (true);
			errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
			Debug.Log("No Ad Available");
		}, (TapsellError error) => {
			isSearchingForADS = false;
			DeactiveAllPanels ();
			errorOnSearchingMenu.SetActive (true);
			errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
			Debug.Log(error.error);
		}, (string zoneId) => {
			isSearchingForADS = false;
			DeactiveAllPanels ();
			errorOnSearchingMenu.SetActive (true);
			errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
			Debug.Log("No Network");
		}, (TapsellResult result) => {
			isSearchingForADS = false;
			DeactiveAllPanels ();
			errorOnSearchingMenu.SetActive (true);
			errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
		});

		// The listener is set again on every request. A completed view spends one ad continue and
		// opens the ready menu. Anything else shows the error menu.
		Tapsell.setRewardListener((TapsellAdFinishedResult result) =>
		{
			if (result.completed)
			{
				canSeeADS -= 1;
				isSearchingForADS = false;
				DeactiveAllPanels ();
				readyMenu.SetActive (true);
				readyMenu.GetComponent<Animator>().SetBool("Allowed", true);
			}
			else
			{
				isSearchingForADS = false;
				DeactiveAllPanels ();
				errorOnSearchingMenu.SetActive (true);
				errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
			}
		});
	}

	public void ResumeAfterResumeWith() {
		clickSounds [1].Play ();
		isSearchingForADS = false;
		isResumeWith = false;
		isDied = false;
		circleTime.fillAmount = 1;
		readyMenu.SetActive (false);

		// Each branch undoes the death state of the mini-game named by the key. It refills timers,
		// clears died flags and schedules the next round.
		if (highscoreInPlayerPrefs == "MiniGame1HighScore") {
			MiniGame_1_Brick mg1b = FindObjectOfType<MiniGame_1_Brick> ();
			mg1b.timeSlider.value = 100;
			mg1b.died = false;
			mg1b.playerAnimator.SetBool ("Died", false);
			mg1b.Invoke ("FalseClicked", 1.25f);
			mg1b.Invoke ("ActiveInsideBrick", 1);
		}

		if (highscoreInPlayerPrefs == "MiniGame2HighScore") {
			MiniGame_2_Manager mg2m = FindObjectOfType<MiniGame_2_Manager> ();
			mg2m.timeSlider.value = 100;
			mg2m.died = false;
			mg2a2.gameObject.SetActive (true);
			mg2m.ActiveACooshPoint ();
		}

		if (highscoreInPlayerPrefs == "MiniGame3HighScore") {
			MiniGame_3_Manager mg3m = FindObjectOfType<MiniGame_3_Manager> ();
			// readyBreads is indexed up to breads.Length, so it must be at least as long as
			// breads.
			for(int i = 0; i < mg3m.breads.Length; i++) {
				mg3m.breads [i].thisBreadSider.value = 100;
				mg3m.readyBreads[i].thisBreadSider.value = 100;
			}
			mg3m.died = false;
			mg3m.Invoke ("SetNewBreads", UnityEngine.Random.Range (3f, 5f));
		}

		if (highscoreInPlayerPrefs == "MiniGame4HighScore") {
			// Mini-game 4 continues with a fresh heart count and with speeds read back from plain
			// PlayerPrefs.
			SecurePlayerPrefs.SetInt ("MG4_HeartCount", 6);
			MiniGame_4_Manager mg4m = FindObjectOfType<MiniGame_4_Manager> ();
			mg4m.isDied = false;
			mg4m.ySpeed = PlayerPrefs.GetFloat ("ySpeed");
			mg4m.ySpeedTool = PlayerPrefs.GetFloat ("ySpeedTool");
		}
			
		readyMenu.GetComponent<Animator> ().SetBool ("Allowed", false);
		backgroundMusic.volume = BGMusicVolumes [1];
		for (int i = 0; i < falseInPause.Length; i++) {
			falseInPause [i].SetActive (true);
		}
	}

	public void ExitEndFortune() {
		// The search flag and the ready menu must be cleared first, or Update would cancel the
		// PlayerDied scheduled here. isDied stops Update from scheduling a second one.
		isSearchingForADS = false;
		DeactiveAllPanels ();
		Invoke ("PlayerDied", 1);
		isDied = true;
	}

	/// <summary>
	/// Hides every dialog so callers can then show exactly one. falseInPause and the animators are
	/// left untouched.
	/// </summary>
	public void DeactiveAllPanels () {
		pauseMenu.SetActive (false);
		diedMenu.SetActive (false);
		resumeWithMenu.SetActive (false);
		readyMenu.SetActive (false);
		errorOnSearchingMenu.SetActive (false);
		errorNoInternet.SetActive (false);
		errorOnDownloadingADS.SetActive (false);
	}

	public void OKWatchVideo() {
		clickSounds [0].Play ();
		TapsellShowOptions showOptions = new TapsellShowOptions();
		showOptions.backDisabled = false;
		showOptions.immersiveMode = false;
		showOptions.rotationMode = TapsellShowOptions.ROTATION_UNLOCKED;
		showOptions.showDialog = true;
		// adID comes from the success callback in ResumeWithADS, which is what reveals
		// watchButton. Hiding the button stops the same ad from being shown a second time.
		Tapsell.showAd(adID, showOptions);
		watchButton.SetActive (false);
	}
}
