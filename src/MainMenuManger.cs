/*
 * Drives a main menu: it opens and closes panels by animation, starts scene loads after a fade,
 * sells level unlocks and item upgrades, and shows saved coins and high scores. All persistent
 * state goes through SecurePlayerPrefs. playerCoin and the three upgrade levels are cached copies,
 * and each purchase writes them back at once. Start must run first: it sets up the upgrade keys
 * before GetUpgrateNewCosts reads them, then loads coins, unlocks and high scores into the UI.
 * Buttons call ClickButton with a name string, or call the Go and Upgrate methods directly.
 */
using UnityEngine;
using SecPlayerPrefs;
using UnityEngine.UI;
using System;


public class MainMenuManger : MonoBehaviour
{		
	[Header("ﺪﻧﺭﺍﺩ ﻦﺸﯿﻤﯿﻧﺍ ﻪﮐ ﯽﯾﺎﻫ ﻞﻨﭘ")]
	public Animation InfoPanel,SelectLevelPanel,ShopPanel,HSPanel,
	requestCommentPanel,costumMenuPanel,getNamePanel,upgratePanel,coinNotEnough;
	/// <summary>
	/// Each object here must carry an Animation component. Opening a panel plays
	/// Button_Scale_Animation_1 on all of them and closing one plays Button_Scale_Animation_2, so
	/// they swap places with the panel.
	/// </summary>
	public GameObject[] hideInClick;
	public Animator panelAnimator;
	public Animation shopButton;

	[Header("Relate UPGRATE")]
	public Text speedItemUpgrateText;
	/// <summary>
	/// Cached upgrade level, read in SetUpgratePlayerPrefs and written back to SpeedItemUpgrate on
	/// each purchase; purchases stop once it reaches 6. PBItemUpgrate and randomItemUpgrate work
	/// the same way with their own keys.
	/// </summary>
	int speedItemUpgrate;
	public Text PBItemUpgrateText; 
	int PBItemUpgrate;
	public Text randomItemUpgrateText;
	int randomItemUpgrate;
	/// <summary>
	/// Divisor applied to every cost before it is shown or charged. With integer division a cost of
	/// 1000 and a value of 3 gives 333, and zero would throw DivideByZeroException.
	/// </summary>
	public int feakNumberUpgrate;
	/// <summary>
	/// Indexed by upgrade level minus one, so level 1 reads index 0; since levels can reach 6, the
	/// array needs at least six entries.
	/// </summary>
	public int [] costOfUpgrates;
	public Text SIcostText,PIcostText,RIcostText;
	/// <summary>
	/// These defaults are replaced from costOfUpgrates by GetUpgrateNewCosts during Start.
	/// </summary>
	public int SIcost=500,PIcost=500,RIcost=500;

	[Header("Fade Panel")]
	public GameObject fadePanel;
	public Text loadingText;
	public string [] loadingTexts;

	bool canClick=true;

	public Text[] highScoreShowers;
	public Text coinText;
	public GameObject panelObject;
	public GameObject selectLevelPanel;
	public int playerCoin;
	/// <summary>
	/// Index 0 plays on opening or starting something, 1 on going back, and 2 when an action is
	/// refused.
	/// </summary>
	public AudioSource [] clickSE;

	/// <summary>
	/// Four objects: an unlock sets 0 and 2 inactive and 1 and 3 active, both right after buying
	/// and at Start when CanGoLevel3 is set. level4Objects follows the same layout.
	/// </summary>
	public GameObject[] level3Objects;
	public GameObject[] level4Objects;

	public GameObject miniGameError;
	public AudioSource buySucces;
	/// <summary>
	/// Offset between the stored PlayerCoin and the shown balance: the text shows stored +
	/// coinFeak, and the affordability checks use that same sum.
	/// </summary>
	public int coinFeak;

	void Start(){

		// Clears BGTime from plain PlayerPrefs, not from SecurePlayerPrefs, each time the menu
		// starts.
		PlayerPrefs.DeleteKey("BGTime");


		// Each reference is replaced by the component of the same type on its own GameObject; an
		// unassigned field throws here before the rest of Start runs.
		InfoPanel=InfoPanel.GetComponent<Animation>();
		SelectLevelPanel=SelectLevelPanel.GetComponent<Animation>();
		ShopPanel=ShopPanel.GetComponent<Animation>();
		HSPanel=HSPanel.GetComponent<Animation>();
		requestCommentPanel=requestCommentPanel.GetComponent<Animation>();
		costumMenuPanel=costumMenuPanel.GetComponent<Animation>();
		getNamePanel=getNamePanel.GetComponent<Animation>();
		upgratePanel=upgratePanel.GetComponent<Animation>();
		panelAnimator=panelAnimator.GetComponent<Animator>();
		shopButton=shopButton.GetComponent<Animation>();
		coinNotEnough=coinNotEnough.GetComponent<Animation>();

		// Prompt counter: the first run only stores 1, later runs add 1 until the value is 10, and
		// the run that finds 10 shows the panel and resets to 1. The prompt therefore appears on
		// the 11th start and every 10th start after that. A nonzero PlayerDontLoveGame or
		// RequestCommentOK skips all of this.
		if(SecurePlayerPrefs.GetInt("PlayerDontLoveGame") == 0)
		{
			if(!SecurePlayerPrefs.HasKey("RequestComment"))
			{
				SecurePlayerPrefs.SetInt("RequestComment",1);
			}
			else
			{
				if(SecurePlayerPrefs.GetInt("RequestCommentOK") == 0)
				{
					if(SecurePlayerPrefs.GetInt("RequestComment") == 10)
					{
						// Hides the menu buttons the same way ClickButton does before it scales in
						// requestCommentPanel.
						clickSE[0].Play();
						for(int i=0;i<hideInClick.Length;i++)
						{
							hideInClick[i].GetComponent<Animation>().Play("Button_Scale_Animation_1");
						}
						requestCommentPanel.Play("Button_Scale_Animation_2");
						SecurePlayerPrefs.SetInt("RequestComment",1);
					}
					else
					{
						SecurePlayerPrefs.SetInt("RequestComment",SecurePlayerPrefs.GetInt("RequestComment")+1);
					}
				}
			}
		}

		// A stored balance above 200000 is replaced by its negative, e.g. 250000 becomes -250000,
		// and SetPlayerPrefs then loads that value.
		if (SecurePlayerPrefs.GetInt("PlayerCoin")>200000) {
			SecurePlayerPrefs.SetInt("PlayerCoin",-SecurePlayerPrefs.GetInt("PlayerCoin"));
		}

		fadePanel.SetActive(true);
		// Invoke delays follow Time.timeScale, so it is set to 1 before any button can schedule a
		// scene load.
		Time.timeScale=1;	
		// SetUpgratePlayerPrefs runs before anything reads the upgrade keys, because
		// GetUpgrateNewCosts indexes costOfUpgrates with them.
		SetUpgratePlayerPrefs();
		SetPlayerPrefs ();
	}

	/// <summary>
	/// Starts the fade by activating panelObject and setting CanFade, picks a random loading line,
	/// and loads scene 1 three seconds later through PlayReally1. loadingTexts must not be empty,
	/// since Random.Range(0, 0) returns 0 and indexing would fail. The other Go methods follow this
	/// pattern.
	/// </summary>
	public void GoLevel1 () {
		clickSE [0].Play ();
		panelObject.SetActive (true);
		panelAnimator.SetBool ("CanFade", true);
		loadingText.text = loadingTexts [UnityEngine.Random.Range (0, loadingTexts.Length)];
		// Invoke finds the method by its name, so renaming PlayReally1 breaks this call without a
		// compile error.
		Invoke ("PlayReally1", 3f);
		if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
		{
			// Banner ads are enabled only while RemoveAds is below 4, and they need an AdadPlugin
			// component on this same GameObject.
			gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
		}


	}

	void PlayReally1 () {
		// Loads by scene name, so the build settings must contain a scene named 1.
		Application.LoadLevelAsync ("1");
	}
	public void GoMiniGame1 () {
		clickSE [0].Play ();
		panelObject.SetActive (true);
		panelAnimator.SetBool ("CanFade", true);
		loadingText.text = loadingTexts [UnityEngine.Random.Range (0, loadingTexts.Length)];
		Invoke ("PlayReallyMiniGame1", 3f);
		if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
		{
			gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
		}


	}
	void PlayReallyMiniGame1 () {
		Application.LoadLevelAsync ("1_MiniGame");
	}



	public void GoLevel2 () {
		clickSE [0].Play ();
		panelObject.SetActive (true);
		panelAnimator.SetBool ("CanFade", true);
		Invoke ("PlayReally2", 3f);
		if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
		{
			gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
		}
	}

	void PlayReally2 () {
		Application.LoadLevelAsync ("2");
	}
	public void GoMiniGame2 () {
		clickSE [0].Play ();
		panelObject.SetActive (true);
		panelAnimator.SetBool ("CanFade", true);
		loadingText.text = loadingTexts [UnityEngine.Random.Range (0, loadingTexts.Length)];
		Invoke ("PlayReallyMiniGame2", 3f);
		if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
		{
			gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
		}


	}
	void PlayReallyMiniGame2 () {
		Application.LoadLevelAsync ("2_MiniGame");
	}
	/// <summary>
	/// Plays level 3 once it is unlocked; otherwise the same button buys the unlock for 5000 coins.
	/// The check on the shown balance is strict, so a shown 5000 is refused and a shown 5001 leaves
	/// 1.
	/// </summary>
	public void GoLevel3 () {

		if (SecurePlayerPrefs.GetInt("CanGoLevel3")>0) {
			clickSE [0].Play ();
			panelObject.SetActive (true);
			panelAnimator.SetBool ("CanFade", true);
			Invoke ("PlayReally3", 3f);
			if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
			{
				gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
			}
		} else {
			if (playerCoin + coinFeak > 5000) {
				buySucces.Play ();
				SecurePlayerPrefs.SetInt("CanGoLevel3",1);
				// The coins come off the stored playerCoin, which lowers the shown value by the
				// same 5000 because the display adds coinFeak.
				playerCoin-=5000;
				SecurePlayerPrefs.SetInt("PlayerCoin",playerCoin);
				coinText.text = (SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak).ToString ();
				// Same icon swap that SetPlayerPrefs does at Start for an owned unlock.
				level3Objects [0].SetActive (false);
				level3Objects [1].SetActive (true);
				level3Objects [2].SetActive (false);
				level3Objects [3].SetActive (true);
			} else {
				clickSE [2].Play ();
			}
		}
	}
	void PlayReally3 () {
		Application.LoadLevelAsync ("3");
	}
	/// <summary>
	/// Mini game 3 shares the CanGoLevel3 unlock but cannot buy it; a locked press only plays
	/// clickSE[2].
	/// </summary>
	public void GoMiniGame3 () {
		if (SecurePlayerPrefs.GetInt("CanGoLevel3")>0) {
			clickSE [0].Play ();
			panelObject.SetActive (true);
			panelAnimator.SetBool ("CanFade", true);
			loadingText.text = loadingTexts [UnityEngine.Random.Range (0, loadingTexts.Length)];
			Invoke ("PlayReallyMiniGame3", 3f);
			if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
			{
				gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
			}
		} else {
			clickSE [2].Play ();
		}
	}
	void PlayReallyMiniGame3 () {
		Application.LoadLevelAsync ("3_MiniGame");
	}
	/// <summary>
	/// Same as GoLevel3, but with CanGoLevel4, a price of 6000 and level4Objects.
	/// </summary>
	public void GoLevel4 () {

		if (SecurePlayerPrefs.GetInt("CanGoLevel4")>0) {
			clickSE [0].Play ();
			panelObject.SetActive (true);
			panelAnimator.SetBool ("CanFade", true);
			Invoke ("PlayReally4", 3f);
			if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
			{
				gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
			}
		} else {
			if (playerCoin + coinFeak > 6000) {
				buySucces.Play ();
				SecurePlayerPrefs.SetInt("CanGoLevel4",1);
				playerCoin-=6000;
				SecurePlayerPrefs.SetInt("PlayerCoin",playerCoin);
				coinText.text = (SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak).ToString ();
				level4Objects [0].SetActive (false);
				level4Objects [1].SetActive (true);
				level4Objects [2].SetActive (false);
				level4Objects [3].SetActive (true);
			} else {
				clickSE [2].Play ();
			}
		}
	}

	void PlayReally4 () {
		Application.LoadLevelAsync ("4");
	}
	/// <summary>
	/// Shares the CanGoLevel4 unlock and refuses with clickSE[2] while it is locked.
	/// </summary>
	public void GoMiniGame4 () {
		if (SecurePlayerPrefs.GetInt("CanGoLevel4")>0) {
			clickSE [0].Play ();
			panelObject.SetActive (true);
			panelAnimator.SetBool ("CanFade", true);
			loadingText.text = loadingTexts [UnityEngine.Random.Range (0, loadingTexts.Length)];
			Invoke ("PlayReallyMiniGame4", 3f);
			if(SecurePlayerPrefs.GetInt("RemoveAds")<4)
			{
				gameObject.GetComponent<AdadPlugin>().EnableBannerAds();
			}
		} else {
			clickSE [2].Play ();
		}
	}
	void PlayReallyMiniGame4 () {
		Application.LoadLevelAsync ("4_MiniGame");
	}

	public void ExitGame () {

		Application.Quit ();
	}



	/// <summary>
	/// The price is SIcost / feakNumberUpgrate. It is compared strictly with the shown balance, and
	/// only while the level is below 6, so the highest reachable level is 6. On failure the upgrade
	/// panel closes and the not-enough-coins panel opens. GetUpgrateNewCosts runs either way to
	/// refresh the next price. The PBItem and RandomItem versions match this.
	/// </summary>
	public void UpgrateSpeedItem()
	{
		if(playerCoin + coinFeak > SIcost / feakNumberUpgrate && speedItemUpgrate<6)
		{
			playerCoin-=SIcost / feakNumberUpgrate;
			SecurePlayerPrefs.SetInt("PlayerCoin",playerCoin);
			coinText.text=(SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak).ToString();

			speedItemUpgrate+=1;
			SecurePlayerPrefs.SetInt("SpeedItemUpgrate",speedItemUpgrate);
			speedItemUpgrateText.text=speedItemUpgrate.ToString();

			buySucces.Play();
		}
		else
		{
			// Order matters: the second call replays Button_Scale_Animation_1 on hideInClick after
			// the first played Button_Scale_Animation_2, so the menu buttons stay hidden behind
			// the coin panel.
			ClickButton("BackUpgrateButton");
			ClickButton("BuyingCoinButton");
			clickSE[2].Play();
		}

		// Runs after the level is saved, because it reads the level back from SecurePlayerPrefs,
		// not from the field.
		GetUpgrateNewCosts();
	}
	public void UpgratePBItem()
	{
		if(playerCoin + coinFeak > PIcost / feakNumberUpgrate && PBItemUpgrate<6)
		{
			playerCoin-=PIcost / feakNumberUpgrate;
			SecurePlayerPrefs.SetInt("PlayerCoin",playerCoin);
			coinText.text=(SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak).ToString();

			PBItemUpgrate+=1;
			SecurePlayerPrefs.SetInt("PBItemUpgrate",PBItemUpgrate);
			PBItemUpgrateText.text=PBItemUpgrate.ToString();
			buySucces.Play();
		}
		else
		{
			ClickButton("BackUpgrateButton");
			ClickButton("BuyingCoinButton");
			clickSE[2].Play();
		}
		GetUpgrateNewCosts();
	}
	public void UpgrateRandomItem()
	{
		if(playerCoin + coinFeak > RIcost / feakNumberUpgrate && randomItemUpgrate<6)
		{
			playerCoin-=RIcost / feakNumberUpgrate;
			SecurePlayerPrefs.SetInt("PlayerCoin",playerCoin);
			coinText.text=(SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak).ToString();

			randomItemUpgrate+=1;
			SecurePlayerPrefs.SetInt("RandomItemUpgrate",randomItemUpgrate);
			randomItemUpgrateText.text=randomItemUpgrate.ToString();
			buySucces.Play();
		}
		else
		{
			ClickButton("BackUpgrateButton");
			ClickButton("BuyingCoinButton");
			clickSE[2].Play();
		}
		GetUpgrateNewCosts();
	}




	/// <summary>
	/// Loads the balance, the unlock icons and the high scores into the UI, creating any missing
	/// key with a value that shows as 0.
	/// </summary>
	void SetPlayerPrefs () {
		if (SecurePlayerPrefs.HasKey ("PlayerCoin")) {
			playerCoin = SecurePlayerPrefs.GetInt ("PlayerCoin");
			coinText.text = (SecurePlayerPrefs.GetInt ("PlayerCoin") + coinFeak).ToString ();
		} else {

			// A new player is stored at -coinFeak so the shown balance starts at 0; for example,
			// coinFeak 100 stores -100.
			SecurePlayerPrefs.SetInt ("PlayerCoin", -coinFeak);
			playerCoin = SecurePlayerPrefs.GetInt ("PlayerCoin");
			coinText.text = (SecurePlayerPrefs.GetInt ("PlayerCoin") + coinFeak).ToString ();

		}

		if (SecurePlayerPrefs.GetInt("CanGoLevel3")>0) {
			level3Objects [0].SetActive (false);
			level3Objects [1].SetActive (true);
			level3Objects [2].SetActive (false);
			level3Objects [3].SetActive (true);
		}
		if (SecurePlayerPrefs.GetInt("CanGoLevel4")>0) {
			level4Objects [0].SetActive (false);
			level4Objects [1].SetActive (true);
			level4Objects [2].SetActive (false);
			level4Objects [3].SetActive (true);
		}


		// Mini game scores are stored minus 2369 and shown plus 2369, so a new key set to -2369
		// shows 0. highScoreShowers slots 4 to 7 hold mini games 1 to 4.
		if (SecurePlayerPrefs.HasKey ("MiniGame1HighScore")) {
			highScoreShowers [4].text = (SecurePlayerPrefs.GetInt("MiniGame1HighScore") + 2369).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("MiniGame1HighScore", -2369);
			highScoreShowers [4].text = (SecurePlayerPrefs.GetInt("MiniGame1HighScore") + 2369).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("MiniGame2HighScore")) {
			highScoreShowers [5].text = (SecurePlayerPrefs.GetInt("MiniGame2HighScore") + 2369).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("MiniGame2HighScore", -2369);
			highScoreShowers [5].text = (SecurePlayerPrefs.GetInt("MiniGame2HighScore") + 2369).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("MiniGame3HighScore")) {
			highScoreShowers [6].text = (SecurePlayerPrefs.GetInt("MiniGame3HighScore") + 2369).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("MiniGame3HighScore", -2369);
			highScoreShowers [6].text = (SecurePlayerPrefs.GetInt("MiniGame3HighScore") + 2369).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("MiniGame4HighScore")) {
			highScoreShowers [7].text = (SecurePlayerPrefs.GetInt("MiniGame4HighScore") + 2369).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("MiniGame4HighScore", -2369);
			highScoreShowers [7].text = (SecurePlayerPrefs.GetInt("MiniGame4HighScore") + 2369).ToString ();
		}


		// Level scores use 9173 the same way and fill slots 0 to 3, so highScoreShowers needs
		// eight entries.
		if (SecurePlayerPrefs.HasKey ("Level1HighScore")) {
			highScoreShowers [0].text = (SecurePlayerPrefs.GetInt("Level1HighScore") + 9173).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("Level1HighScore", -9173);
			highScoreShowers [0].text = (SecurePlayerPrefs.GetInt("Level1HighScore") + 9173).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("Level2HighScore")) {
			highScoreShowers [1].text = (SecurePlayerPrefs.GetInt("Level2HighScore") + 9173).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("Level2HighScore", -9173);
			highScoreShowers [1].text = (SecurePlayerPrefs.GetInt("Level2HighScore") + 9173).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("Level3HighScore")) {
			highScoreShowers [2].text = (SecurePlayerPrefs.GetInt("Level3HighScore") + 9173).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("Level3HighScore", -9173);
			highScoreShowers [2].text = (SecurePlayerPrefs.GetInt("Level3HighScore") + 9173).ToString ();
		}
		if (SecurePlayerPrefs.HasKey ("Level4HighScore")) {
			highScoreShowers [3].text = (SecurePlayerPrefs.GetInt("Level4HighScore") + 9173).ToString ();
		} else {
			SecurePlayerPrefs.SetInt ("Level4HighScore", -9173);
			highScoreShowers [3].text = (SecurePlayerPrefs.GetInt("Level4HighScore") + 9173).ToString ();
		}

	}



	/// <summary>
	/// Builds an Android ACTION_EDIT intent for a store details URI with the given id, limits it to
	/// the package set below, and starts it from Unity's current activity. It depends on the
	/// Android Java bridge, so it only works in an Android player.
	/// </summary>
	public void Like (string like) {
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_EDIT"));
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri"); 
		// like is placed after id= as given and is not changed in any way.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "bazaar://details?id=" + like);
		intentObject.Call<AndroidJavaObject> ("setData", uriObject);
		intentObject.Call<AndroidJavaObject> ("setPackage", "com.farsitel.bazaar");
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	}

	/// <summary>
	/// Dispatches on an exact, case-sensitive button name, and a name that matches nothing does
	/// nothing. Most open names play clickSE[0], hide hideInClick and scale their panel in with
	/// Button_Scale_Animation_2. Back names play clickSE[1], bring the buttons back, scale the
	/// panel out and start the shop button dance 0.3 seconds later.
	/// </summary>
	public void ClickButton(string whichButton)
	{

		if (whichButton == "InfoButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			// The info panel opens with ScaleDamping rather than Button_Scale_Animation_2 like the
			// other panels.
			InfoPanel.Play ("ScaleDamping");
		}
		if (whichButton == "BackInfoButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			InfoPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);

		}
		if (whichButton == "SelectLevelButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			SelectLevelPanel.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackSelectLevelButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			SelectLevelPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}

		if (whichButton == "UpgrateButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			upgratePanel.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackUpgrateButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			upgratePanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}


		if (whichButton == "ShopButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			ShopPanel.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackShopButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			ShopPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}
		if (whichButton == "HSButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			HSPanel.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackHSButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			HSPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}


		if (whichButton == "BuyingCoinButton") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			coinNotEnough.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackBuyingCoinButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			coinNotEnough.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}

		if (whichButton == "BackRequestComment") {
			// Setting PlayerDontLoveGame stops the comment prompt in Start on later runs.
			SecurePlayerPrefs.SetInt("PlayerDontLoveGame",1);
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			requestCommentPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}

		if (whichButton == "CostumButton") {
			// Drives the main camera's Animator. Camera.main needs a camera tagged MainCamera with
			// an Animator, and BackCostumButton clears the same flag.
			Camera.main.gameObject.GetComponent<Animator>().SetBool("IsCostuming",true);
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			costumMenuPanel.Play ("Button_Scale_Animation_2");
		}
		if (whichButton == "BackCostumButton") {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}
			Camera.main.gameObject.GetComponent<Animator>().SetBool("IsCostuming",false);
			costumMenuPanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
		}

		if (whichButton == "GetName") {
			clickSE [0].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_1");
			}

			getNamePanel.Play ("Button_Scale_Animation_2");

			// When the name panel is reached from the high score panel, that panel is scaled out
			// so only the name panel stays open.
			if (HSController.Instance.isGoHereWithHighScorePanel) {
				HSPanel.Play ("Button_Scale_Animation_1");
			}
		}
		if (whichButton == "BackGetName") {
			// Closing is refused while NameSetted is 0, which leaves the name panel open and the
			// buttons hidden.
			if (SecurePlayerPrefs.GetInt ("NameSetted") == 0) {
				clickSE [2].Play ();
				return;
			} else {
			clickSE [1].Play ();
			for (int i = 0; i < hideInClick.Length; i++) {
				hideInClick [i].GetComponent<Animation> ().Play ("Button_Scale_Animation_2");
			}

			getNamePanel.Play ("Button_Scale_Animation_1");
			Invoke("ShopButtonAnimation",0.3f);
			}
		}

	}

	public void GoWeb(string webURL)
	{
		Application.OpenURL(webURL);
	}

	/// <summary>
	/// For each item, a missing level key is built from older keys when both exist: level = Num +
	/// Stay / 4. The division is integer before RoundToInt, so Num 2 and Stay 7 give 2 + 1 = 3. The
	/// older keys are then deleted so this runs only once. Without them the level starts at 1.
	/// Afterwards the levels are cached, shown and priced.
	/// </summary>
	void SetUpgratePlayerPrefs()
	{
		if (!SecurePlayerPrefs.HasKey ("SpeedItemUpgrate")) {
			if (SecurePlayerPrefs.HasKey ("SpeedItemUpgrateNum") && SecurePlayerPrefs.HasKey ("SpeedItemStayUpgrateNum")) {
				SecurePlayerPrefs.SetInt ("SpeedItemUpgrate", ( Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("SpeedItemUpgrateNum"))+Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("SpeedItemStayUpgrateNum") / 4)));
				SecurePlayerPrefs.DeleteKey ("SpeedItemUpgrateNum");
				SecurePlayerPrefs.DeleteKey ("SpeedItemStayUpgrateNum");
			} else {
				SecurePlayerPrefs.SetInt ("SpeedItemUpgrate", 1);
			}
		}
		if (!SecurePlayerPrefs.HasKey ("PBItemUpgrate")) {
			if (SecurePlayerPrefs.HasKey ("PBItemUpgrateNum") && SecurePlayerPrefs.HasKey ("PBItemStayUpgrateNum")) {
				SecurePlayerPrefs.SetInt ("PBItemUpgrate", (Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("PBItemUpgrateNum"))+Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("PBItemStayUpgrateNum") / 4)));
				SecurePlayerPrefs.DeleteKey ("PBItemUpgrateNum");
				SecurePlayerPrefs.DeleteKey ("PBItemStayUpgrateNum");
			} else {
				SecurePlayerPrefs.SetInt ("PBItemUpgrate", 1);
			}
		}
		if (!SecurePlayerPrefs.HasKey ("RandomItemUpgrate")) {
			if (SecurePlayerPrefs.HasKey ("RandomItemUpgrateNum") && SecurePlayerPrefs.HasKey ("RandomItemStayUpgrateNum")) {
				SecurePlayerPrefs.SetInt ("RandomItemUpgrate", (Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("RandomItemUpgrateNum"))+Mathf.RoundToInt (SecurePlayerPrefs.GetInt ("RandomItemStayUpgrateNum") / 4)));
				SecurePlayerPrefs.DeleteKey ("RandomItemUpgrateNum");
				SecurePlayerPrefs.DeleteKey ("RandomItemStayUpgrateNum");
			} else {
				SecurePlayerPrefs.SetInt ("RandomItemUpgrate", 1);
			}
		}

		speedItemUpgrate=SecurePlayerPrefs.GetInt("SpeedItemUpgrate");
		speedItemUpgrateText.text=speedItemUpgrate.ToString();
		PBItemUpgrate=SecurePlayerPrefs.GetInt("PBItemUpgrate");
		PBItemUpgrateText.text=PBItemUpgrate.ToString();
		randomItemUpgrate=SecurePlayerPrefs.GetInt("RandomItemUpgrate");
		randomItemUpgrateText.text=randomItemUpgrate.ToString();


		GetUpgrateNewCosts();
	}
	/// <summary>
	/// Looks up each price in costOfUpgrates at the stored level minus one, so level 3 reads index
	/// 2, and shows it divided by feakNumberUpgrate. A stored level above the array length throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void GetUpgrateNewCosts()
	{
		// Logs the three indices about to be used, joined with plus signs.
		print (( SecurePlayerPrefs.GetInt("SpeedItemUpgrate")-1).ToString()+"+"+( SecurePlayerPrefs.GetInt("PBItemUpgrate")-1).ToString()+"+"+( SecurePlayerPrefs.GetInt("RandomItemUpgrate")-1).ToString());
		SIcost=costOfUpgrates[ SecurePlayerPrefs.GetInt("SpeedItemUpgrate")-1];
		PIcost=costOfUpgrates[ SecurePlayerPrefs.GetInt("PBItemUpgrate")-1];
		RIcost=costOfUpgrates[ SecurePlayerPrefs.GetInt("RandomItemUpgrate")-1];
		SIcostText.text=(SIcost / feakNumberUpgrate).ToString();
		PIcostText.text=(PIcost / feakNumberUpgrate).ToString();
		RIcostText.text=(RIcost / feakNumberUpgrate).ToString();
	}

	/// <summary>
	/// Called by name through Invoke 0.3 seconds after a panel closes; CrossFade blends into
	/// ShopButton_Dance instead of snapping to it.
	/// </summary>
	void ShopButtonAnimation()
	{
		shopButton.CrossFade("ShopButton_Dance");
	}
}
