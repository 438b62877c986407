/*
 * Runs one play session: it resets per-run saved flags on load, raises difficulty as time passes,
 * fills three item-charge sliders and drains the khastegi slider each frame, and switches between
 * the pause, death, resume-with and ad panels. Item state is shared with PlayerScript and
 * PatronScript through PlayerPrefs and SecurePlayerPrefs keys such as UseSpeedItem, UseAnItem,
 * UseBaraksItem and UseFullKhastegiItem, which SetPlayerPrefs zeroes in Awake before any button
 * reads them. When the resume-with countdown runs out, Update schedules DiedTheGame, which saves
 * high scores and coins and hands the totals to Ending. Paying coins or finishing an ad instead
 * leads through the ready panel to ResumeAfterResumeWith.
 */
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;
using System;
using TapsellSDK;



public class GMScript : MonoBehaviour {
    public GameObject fadePanelIntro;
    [Header("No Matter")]
    public GameObject[] realyButtons;
    public GameObject[] feakButton;
    public int currentLevel;
    public int gameHardLevel = 1;
    public int coin;
    public Text coinText;
    public Text scoreText;
    public GameObject[] falseInPause;
    public bool paused;
    public GameObject[] itemButtons;
    public Slider paperBagSlider;
    public Slider randomSlider;
    public Slider speedSlider;
    public Slider khastegiSlider;
    public PatronScript patronum;
    public PlayerScript playerim;
    public FriendScript friendim;
    /// <summary>
    /// Scores are kept with an offset: the run starts at -9173, and every display, post and coin
    /// payout adds 9173 back, so a fresh run shows 0.
    /// </summary>
    public int scoreInGame = -9173;
    /// <summary>
    /// Number of itemButtons that Awake activates, counted from index 0, so it must not exceed
    /// itemButtons.Length.
    /// </summary>
    public int itemsCanUse = 2;
    /// <summary>
    /// Ad resumes left in this session; each completed reward takes one away, and ResumeWith hides
    /// the ad button once it drops below 1.
    /// </summary>
    public int canSeeADS = 3;
    [Header("Items in Use")]
    public Image[] listOfItems;
    public Sprite[] listOfItemSprites;
    public Slider[] listOfItemSliders;
    /// <summary>
    /// Per-slot drain rate of listOfItemSliders in units per second, set to 100 / randomTime so a
    /// full slot empties just as its item expires.
    /// </summary>
    public float[] itemsEndSpeed;
    /// <summary>
    /// Index of the last occupied slot in listOfItems, with -1 meaning none; CheckRandomButton
    /// raises it and DestroyRandomButton lowers it, so two active random items leave it at 1.
    /// </summary>
    public int curItemInUse = -1;
    [Header("Audios")]
    public float[] bgMusicVolumes;
    public AudioSource birdSound;
    public AudioSource backgroundMusic;
    public AudioSource diedMusic;
    public AudioSource[] clickSounds;
    public AudioSource paperBagSE;
    public AudioSource ballonSE;
    public AudioSource hitBallonsObjectSE;
    public AudioSource partabingSE;
    [Header("Died Menu")]
    public GameObject diedMenu;
    public Ending ok;
    public GameObject record;
    public bool isDied;
    [Header("Pause Menu")]
    public GameObject pauseMenu;
    [Header("Resume With Menu")]
    public GameObject resumeWithMenu;
    public Image circleTime;
    public bool isResumeWith;
    /// <summary>
    /// Stored as the real price plus coinToResumeFeak; the price shown and charged is coinToResume
    /// - coinToResumeFeak.
    /// </summary>
    public int coinToResume;
    public Text coinToResumeText;
    /// <summary>
    /// While true, Update stops the resume countdown and cancels any scheduled DiedTheGame.
    /// </summary>
    public bool isSearchingForADS;
    public GameObject resumeWithADSButton;
    [Header("Ready Menu")]
    public GameObject readyMenu;
    [Header("ErrorOnSearchingADSMenu")]
    public GameObject errorOnSearchingMenu;
    public GameObject errorOnDownloadingADS;
    public GameObject watchButton;
    public GameObject errorNoInternet;
    /// <summary>
    /// Upgrade levels loaded by SetPlayerPrefs; ImproveSpeedValue maps levels 1 to 6 to rates, and
    /// any other level matches no case and leaves that rate at 0.
    /// </summary>
    private int speedItemUpgrate = 1;
    private int PBItemUpgrate = 1;
    private int randomItemUpgrate = 1;
    private float PBSliderSpeed;
    private float speedSliderSpeed;
    private float randomSliderSpeed;
    /// <summary>
    /// Seconds a random item lasts; it also sets the drain rate of the item's slot slider.
    /// </summary>
    private float randomTime;

    //-------------

    private Animator khastegiAnimator;

    /// <summary>
    /// Which random item was last granted, 1 or 2; DestroyRandomButton reads it to decide what to
    /// undo.
    /// </summary>
    private int idm;

    //-----------
    [Header("Feak Numbers")]
    public float[] speedS;
    public int coinToResumeFeak;
    /// <summary>
    /// Added to coin for every coin display and for the total passed to Ending; the saved
    /// PlayerCoin never includes it.
    /// </summary>
    public int coinFeak;
    public int scoreFeak;
    public GoUpScript scoreShowerWhenConfusion;
    public GameObject accelometerTutorialPanel;

    /// <summary>
    /// Set only by the success callback in ResumeWithADS, which is also the only place the watch
    /// button is shown, so OKWatchVideo always has an id to show.
    /// </summary>
    private string adID;

    void Awake()
    {
        // Drain speed for difficulty level 1; Update raises it in later steps.
        SecurePlayerPrefs.SetFloat("NormalGame_SliderSpeed", speedS[0]);
        coinToResumeText.text = (coinToResume - coinToResumeFeak).ToString();
        DeactiveAllPanels();
        PlayerPrefs.SetInt("IsDied", 0);
        fadePanelIntro.SetActive(true);
        ok = FindObjectOfType<Ending>();
        // Continues the music from where ShortFunctions(1) saved it on a restart;
        // ShortFunctions(2) saves 0, so a run begun after returning to scene 0 starts the track
        // from the top.
        backgroundMusic.time = PlayerPrefs.GetFloat("BGTime");
        // Starts the bird sound loop, which reschedules itself.
        Invoke("SetBirdSound", UnityEngine.Random.Range(15f, 30f));
        // ASD marks that player audio was interrupted by a pause; it is cleared so a value left by
        // an earlier scene does not replay it.
        PlayerPrefs.SetInt("ASD", 0);
        khastegiAnimator = khastegiSlider.gameObject.GetComponent<Animator>();
        curItemInUse = -1;
        // Time.timeScale survives scene loads, so a run left from the pause menu at 0 would
        // otherwise start frozen.
        Time.timeScale = 1;
        // SetPlayerPrefs must run before ImproveSpeedValue, which reads the upgrade levels it
        // loads.
        SetPlayerPrefs();
        ImproveSpeedValue();
        for (int i = 0; i < itemsCanUse; i++)
        {
            itemButtons[i].SetActive(true);
        }
    }

    void Update()
    {
        // During the tutorial on levels below 3, only the khastegi animator is fed; no difficulty,
        // slider, pause or death logic runs.
        if (SecurePlayerPrefs.GetInt("Game_Tutorial") == 0 && currentLevel < 3)
        {
            khastegiAnimator.SetFloat("KhastegiValue", khastegiSlider.value);
            return;
        }
        //-----------------------------
        if (Time.timeSinceLevelLoad > 50f && gameHardLevel == 1)
        {
            gameHardLevel = 2;
            SecurePlayerPrefs.SetFloat("NormalGame_SliderSpeed", speedS[1]);
            // Each step adds 0.05 to the music pitch, so at level 5 it plays 0.2 above where it
            // started.
            backgroundMusic.pitch += 0.05f;
        }
        else if (Time.timeSinceLevelLoad > 100f && gameHardLevel == 2)
        {
            gameHardLevel = 3;
            SecurePlayerPrefs.SetFloat("NormalGame_SliderSpeed", speedS[2]);
            backgroundMusic.pitch += 0.05f;
        }
        else if (Time.timeSinceLevelLoad > 150f && gameHardLevel == 3)
        {
            gameHardLevel = 4;
            SecurePlayerPrefs.SetFloat("NormalGame_SliderSpeed", speedS[3]);
            backgroundMusic.pitch += 0.05f;
        }
        else if (Time.timeSinceLevelLoad > 200f && gameHardLevel == 4)
        {
            gameHardLevel = 5;
            SecurePlayerPrefs.SetFloat("NormalGame_SliderSpeed", speedS[4]);
            backgroundMusic.pitch += 0.05f;
        }
        //------------




        if (playerim.playerDialogSprite.activeSelf || patronum.patronDialogSprite.activeSelf)
        {
            if (!isDied && !paused)
            {
                backgroundMusic.volume = bgMusicVolumes[0];
            }
        }
        else
        {
            if (!isDied && !paused)
            {
                backgroundMusic.volume = bgMusicVolumes[1];
            }
        }

        // Each slot slider drains every frame, hidden or not; the Slider clamps its value at its
        // minimum.
        listOfItemSliders[0].value -= itemsEndSpeed[0] * Time.deltaTime;
        listOfItemSliders[1].value -= itemsEndSpeed[1] * Time.deltaTime;
        listOfItemSliders[2].value -= itemsEndSpeed[2] * Time.deltaTime;
        listOfItemSliders[3].value -= itemsEndSpeed[3] * Time.deltaTime;
        // Escape toggles pause, but not after death or while the resume-with menu is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !isDied && !isResumeWith)
        {
            paused = !paused;
            if (paused == true)
            {
                PauseTheGame();
            }
            if (paused == false)
            {
                ResumeTheGame();
            }
        }

        if (!isDied)
        {
            // Charge sliders fill per second at the upgrade rates; at 1.5 per second one needs
            // about 65 seconds to pass 98, the threshold the Check buttons test.
            speedSlider.value += speedSliderSpeed * Time.deltaTime;
            paperBagSlider.value += PBSliderSpeed * Time.deltaTime;
            randomSlider.value += randomSliderSpeed * Time.deltaTime;
        }

        // Khastegi drains at the current difficulty rate unless the full khastegi item is active
        // or the resume-with menu is up.
        if (SecurePlayerPrefs.GetInt("UseFullKhastegiItem") == 0 && !isDied && (!isResumeWith))
        {
            khastegiSlider.value -= SecurePlayerPrefs.GetFloat("NormalGame_SliderSpeed") * Time.deltaTime;
        }
        khastegiAnimator.SetFloat("KhastegiValue", khastegiSlider.value);

        // Player animation states 5 and 6 drive the bar's Died animation; the Check buttons
        // likewise refuse once curAnim reaches 5.
        if (playerim.curAnim == 5 || playerim.curAnim == 6)
        {
            khastegiAnimator.SetBool("Died", true);
        }
        else
        {
            khastegiAnimator.SetBool("Died", false);
        }

        if (resumeWithMenu.activeSelf && circleTime.fillAmount > 0 && (!readyMenu.activeSelf) && (!isSearchingForADS))
        {
            // The countdown loses 0.2 per second, so from 1 it passes the 0.1 threshold below in
            // about 4.5 seconds, paused while the ready menu or ad search is showing.
            circleTime.fillAmount -= 0.2f * Time.deltaTime;
        }

        // Death is scheduled one second ahead, and isDied is set at once so the next frame does
        // not schedule it again.
        if (circleTime.fillAmount < 0.1f && !isDied && !readyMenu.activeSelf && !isSearchingForADS)
        {
            Invoke("DiedTheGame", 1f);
            isDied = true;
        }

        // Reaching the ready menu or an ad search within that second cancels the scheduled death;
        // isDied stays true until ResumeAfterResumeWith clears it.
        if (readyMenu.activeSelf || isSearchingForADS)
        {
            CancelInvoke("DiedTheGame");
        }
    }

    public void PauseTheGame()
    {
        pauseMenu.SetActive(true);
        clickSounds[0].Play();
        pauseMenu.GetComponent<Animator>().SetBool("Allowed", true);
        // At timeScale 0 the scaled slider changes in Update stop, and so do pending Invoke timers
        // such as item expiry.
        Time.timeScale = 0;
        paused = true;
        backgroundMusic.volume = bgMusicVolumes[0];
        if (SecurePlayerPrefs.GetInt("UseSpeedItem") > 0)
        {
            playerim.speedSound.Pause();
        }
        for (int i = 0; i < falseInPause.Length; i++)
        {
            falseInPause[i].SetActive(false);
        }
        // ASD records that player audio was playing, so ResumeTheGame replays only what the pause
        // interrupted.
        if (playerim.playerAudioManager.isPlaying)
        {
            PlayerPrefs.SetInt("ASD", 1);
        }
        patronum.patronSoundManager.Pause();
        playerim.playerAudioManager.Pause();
    }

    public void ResumeTheGame()
    {
        clickSounds[1].Play();
        pauseMenu.GetComponent<Animator>().SetBool("Allowed", false);
        Time.timeScale = 1;
        paused = false;
        backgroundMusic.volume = bgMusicVolumes[1];
        if(SecurePlayerPrefs.GetInt("UseSpeedItem") > 0)
        {
            playerim.speedSound.Play();
        }
        for (int i = 0; i < falseInPause.Length; i++) {
            falseInPause[i].SetActive(true);
        }

        if (patronum.patronDialogSprite.activeSelf)
        {
            patronum.patronSoundManager.Play();
        }

        if (PlayerPrefs.GetInt("ASD") == 1)
        {
            playerim.playerAudioManager.Play();
            PlayerPrefs.SetInt("ASD", 0);
        }
        // Allowed false starts the panel's closing animation; the panel object is disabled one
        // second later.
        Invoke("falsePauseMenu", 1);
    }

    void falsePauseMenu()
    {
        pauseMenu.SetActive(false);
    }

    public void DiedTheGame()
    {
        playerim.speedItemEffect.SetActive(false);
        playerim.speedSound.Stop();
        for (int i = 0; i < listOfItems.Length; i++)
        {
            listOfItems[i].gameObject.SetActive(false);
        }


        PlayerPrefs.SetInt("IsDied", 1);
        pauseMenu.SetActive(false);
        resumeWithMenu.SetActive(false);
        diedMenu.SetActive(true);
        isDied = true;
        diedMenu.GetComponent<Animator>().SetBool("Allowed", true);
        paused = true;


        // High scores exist only for levels 1 to 4; a new best shows the record badge, and the
        // comparison uses offset scores, matching the -9173 seeds from SetPlayerPrefs.
        if (currentLevel == 1 && scoreInGame > SecurePlayerPrefs.GetInt("Level1HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level1HighScore", scoreInGame);
            record.SetActive(true);
        }
        if (currentLevel == 2 && scoreInGame > SecurePlayerPrefs.GetInt("Level2HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level2HighScore", scoreInGame);
            record.SetActive(true);
        }
        if (currentLevel == 3 && scoreInGame > SecurePlayerPrefs.GetInt("Level3HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level3HighScore", scoreInGame);
            record.SetActive(true);
        }
        if (currentLevel == 4 && scoreInGame > SecurePlayerPrefs.GetInt("Level4HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level4HighScore", scoreInGame);
            record.SetActive(true);
        }

        // Coins earned are half the displayed score by integer division, done before rounding; a
        // displayed score of 25 gives 12 coins.
        coin = Mathf.RoundToInt(((scoreInGame + 9173) / 2) + coin);
        SecurePlayerPrefs.SetInt("PlayerCoin", coin);
        coinText.text = (coin + coinFeak).ToString();
        // Ending receives displayed values: this run's score and the level's best with the offset
        // removed, and the coin total including coinFeak.
        ok.LetsStart((scoreInGame + 9173), (coin + coinFeak), (SecurePlayerPrefs.GetInt("Level" + currentLevel + "HighScore") + 9173));
        backgroundMusic.volume = bgMusicVolumes[0];
        for (int i = 0; i < falseInPause.Length; i++)
        {
            falseInPause[i].SetActive(false);
        }
    }
    /// <summary>
    /// SF 1 restarts this scene keeping the music position; SF 2 loads scene 0 with the music
    /// position reset; any other value only plays the click.
    /// </summary>
    public void ShortFunctions(int SF)
    {
        clickSounds[0].Play();
        if (SF == 1)
        {
            PlayerPrefs.SetFloat("BGTime", backgroundMusic.time);
            Application.LoadLevel(Application.loadedLevel);
        }
        if (SF == 2)
        {
            PlayerPrefs.SetFloat("BGTime", 0f);
            Application.LoadLevel(0);
        }
    }


    public void CheckSpeedButton()
    {
        // Fires only when the slider is above 98, the game is not paused, no speed item is active
        // and the player animation is below 5; the slider is then emptied.
        if (speedSlider.value > 98 && !paused && SecurePlayerPrefs.GetInt("UseSpeedItem") == 0 && playerim.curAnim < 5)
        {
            playerim.SetSpeedItem();
            speedSlider.value = 0;
        }
    }

    public void CheckPBButton()
    {
        // Beyond the speed button's checks, this is refused while a paper bag item is active, the
        // friend is ballooning or the patron is in Confusion.
        if (paperBagSlider.value > 98 && !paused && PlayerPrefs.GetInt("UseAnItem") == 0 && playerim.curAnim < 5 && friendim.isBalloning == false && patronum.myAnimator.GetBool("Confusion") == false)
        {
            paperBagSE.Play();
            patronum.SetPBItem();
            paperBagSlider.value = 0;
        }
    }

    //--------------------------------------------------------

    public void CheckRandomButton()
    {
        if (randomSlider.value > 98 && !paused && playerim.curAnim < 5)
        {
            // Random.Range with int bounds excludes the maximum, so idm is 1 or 2 with equal
            // chance.
            idm = UnityEngine.Random.Range(1, 3);
            if (idm == 1)
            {
                // Each grant takes the next slot and saves its index under its own key, so
                // DestroyRandomButton hides the slot assigned here.
                curItemInUse++;

                PlayerPrefs.SetInt("BaraksItemUseNum", curItemInUse);
                listOfItemSliders[curItemInUse].value = 100;
                // With randomTime 4 this gives 25 per second, emptying the slot's 100 in 4
                // seconds, when the removal invoked below fires.
                itemsEndSpeed[curItemInUse] = 100 / randomTime;
                listOfItems[curItemInUse].gameObject.SetActive(true);
                listOfItems[curItemInUse].sprite = listOfItemSprites[3];
                SecurePlayerPrefs.SetInt("UseBaraksItem", 1);
                playerim.clicked = true;
                Invoke("DestroyRandomButton", randomTime);
                randomSlider.value = 0;
            }

            if (idm == 2)
            {
                curItemInUse++;

                PlayerPrefs.SetInt("FullKhastegiItemUseNum", curItemInUse);
                listOfItemSliders[curItemInUse].value = 100;
                itemsEndSpeed[curItemInUse] = 100 / randomTime;
                listOfItems[curItemInUse].gameObject.SetActive(true);
                listOfItems[curItemInUse].sprite = listOfItemSprites[2];
                SecurePlayerPrefs.SetInt("UseFullKhastegiItem", 1);
                // Khastegi is filled, and Update stops draining it while UseFullKhastegiItem is 1.
                khastegiSlider.value = 100;
                Invoke("DestroyRandomButton", randomTime);
                randomSlider.value = 0;
            }
        }
    }

    public void DestroyRandomButton()
    {
        // Undoes the item named by the current idm; the slot comes from the saved key rather than
        // curItemInUse.
        if (idm == 1)
        {
            curItemInUse--;
            listOfItems[PlayerPrefs.GetInt("BaraksItemUseNum")].gameObject.SetActive(false);
            SecurePlayerPrefs.SetInt("UseBaraksItem", 0);
            // The player animation is reset to state 1 only if the patron has not turned toward
            // the player.
            if (!patronum.turnedForPlayer)
            {
                playerim.clicked = false;
                playerim.curAnim = 1;
                playerim.myAnim.SetInteger("CurrentAnim", playerim.curAnim);
                playerim.testTime = 0;
                if (playerim.deActiveObject)
                {
                    playerim.deActiveObject.SetActive(true);
                }
            }

        }
        if (idm == 2)
        {
            curItemInUse--;
            listOfItems[PlayerPrefs.GetInt("FullKhastegiItemUseNum")].gameObject.SetActive(false);
            SecurePlayerPrefs.SetInt("UseFullKhastegiItem", 0);
        }
    }

    private void SetPlayerPrefs()
    {
        // Clears every item-in-use flag so no item carries over from an earlier run.
        SecurePlayerPrefs.SetInt("UseFullKhastegiItem", 0);
        SecurePlayerPrefs.SetInt("UseBaraksItem", 0);
        SecurePlayerPrefs.SetInt("UseSpeedItem", 0);
        PlayerPrefs.SetInt("UseAnItem", 0);
        speedItemUpgrate = SecurePlayerPrefs.GetInt("SpeedItemUpgrate");
        PBItemUpgrate = SecurePlayerPrefs.GetInt("PBItemUpgrate");
        randomItemUpgrate = SecurePlayerPrefs.GetInt("RandomItemUpgrate");

        // Without a saved PlayerCoin, coin keeps its Inspector value and coinText is left as it
        // is.
        if (SecurePlayerPrefs.HasKey("PlayerCoin"))
        {
            coin = SecurePlayerPrefs.GetInt("PlayerCoin");
            coinText.text = (coin + coinFeak).ToString();
        }

        // Unset levels are seeded with -9173, so any displayed score above 0 counts as a record
        // there.
        if (!SecurePlayerPrefs.HasKey("Level1HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level1HighScore", -9173);
        }
        if (!SecurePlayerPrefs.HasKey("Level2HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level2HighScore", -9173);
        }
        if (!SecurePlayerPrefs.HasKey("Level3HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level3HighScore", -9173);
        }
        if (!SecurePlayerPrefs.HasKey("Level4HighScore"))
        {
            SecurePlayerPrefs.SetInt("Level4HighScore", -9173);
        }

    }

    private void ImproveSpeedValue()
    {
        // Each upgrade level adds 0.5 per second, from 1.5 at level 1 to 4 at level 6; random item
        // time grows 4, 5, 6, 7, 9, 11 seconds.
        switch (randomItemUpgrate)
        {
            case 1:
                randomTime = 4;
                randomSliderSpeed = 1.5f;
                break;
            case 2:
                randomTime = 5;
                randomSliderSpeed = 2f;
                break;
            case 3:
                randomTime = 6;
                randomSliderSpeed = 2.5f;
                break;
            case 4:
                randomTime = 7;
                randomSliderSpeed = 3f;
                break;
            case 5:
                randomTime = 9;
                randomSliderSpeed = 3.5f;
                break;
            case 6:
                randomTime = 11;
                randomSliderSpeed = 4f;
                break;
        }
        switch (speedItemUpgrate)
        {
            case 1:
                speedSliderSpeed = 1.5f;
                break;
            case 2:
                speedSliderSpeed = 2f;
                break;
            case 3:
                speedSliderSpeed = 2.5f;
                break;
            case 4:
                speedSliderSpeed = 3f;
                break;
            case 5:
                speedSliderSpeed = 3.5f;
                break;
            case 6:
                speedSliderSpeed = 4f;
                break;
        }
        switch (PBItemUpgrate)
        {
            case 1:
                PBSliderSpeed = 1.5f;
                break;
            case 2:
                PBSliderSpeed = 2f;
                break;
            case 3:
                PBSliderSpeed = 2.5f;
                break;
            case 4:
                PBSliderSpeed = 3f;
                break;
            case 5:
                PBSliderSpeed = 3.5f;
                break;
            case 6:
                PBSliderSpeed = 4f;
                break;
        }
    }

    void SetBirdSound()
    {
        // Reschedules itself before playing, so the bird sound repeats every 15 to 30 seconds for
        // as long as this object lives.
        Invoke("SetBirdSound", UnityEngine.Random.Range(15f, 30f));
        birdSound.Play();
    }

    public void feakButtonClicked()
    {
        clickSounds[1].Play();
        ok.EndToCounting();
    }

    public void PostHSButton()
    {
        // Posts the displayed score, offset removed, through the HSController on this object.
        GetComponent<HSController>().startPostScores((scoreInGame + 9173));
    }








    //----------------------------------------------------RESUME WITH--------------------------------------------



    public void ResumeWith()
    {
        // Opens the second-chance menu: the countdown restarts at 1, and every active item is
        // ended now so none expires after play resumes.
        isSearchingForADS = false;
        watchButton.SetActive(false);
        if (canSeeADS < 1)
        {
            resumeWithADSButton.SetActive(false);
        }
        circleTime.fillAmount = 1;
        isResumeWith = true;
        if (playerim.speedSound.isPlaying)
        {
            playerim.speedSound.Stop();
        }
        // Each item's pending destroy invoke is cancelled before calling it directly, so its
        // cleanup runs once.
        if (SecurePlayerPrefs.GetInt("UseSpeedItem") == 1)
        {
            playerim.CancelInvoke("DestroySpeedItem");
            playerim.DestroySpeedItem();
        }
        if (PlayerPrefs.GetInt("UseAnItem") == 1)
        {
            patronum.CancelInvoke("DestroyPBItem");
            patronum.DestroyPBItem();
        }
        if (SecurePlayerPrefs.GetInt("UseBaraksItem") == 1 || SecurePlayerPrefs.GetInt("UseFullKhastegiItem") == 1)
        {
            CancelInvoke("DestroyRandomButton");
            DestroyRandomButton();
        }
        // All slots are cleared, so the next random item starts again at slot 0.
        curItemInUse = -1;
        for (int i = 0; i < listOfItems.Length; i++)
        {
            listOfItems[i].gameObject.SetActive(false);
        }
        DeactiveAllPanels();
        resumeWithMenu.SetActive(true);
        resumeWithMenu.GetComponent<Animator>().SetBool("Allowed", true);
        backgroundMusic.volume = bgMusicVolumes[0];
        for (int i = 0; i < falseInPause.Length; i++)
        {
            falseInPause[i].SetActive(false);
        }
    }
    



    public void ResumeWithCoin()
    {
        // Compares saved coins plus coinFeak with the real price, the same two values the player
        // sees.
        if (SecurePlayerPrefs.GetInt("PlayerCoin") + coinFeak >= (coinToResume - coinToResumeFeak))
        {
            clickSounds[0].Play();
            SecurePlayerPrefs.SetInt("PlayerCoin", SecurePlayerPrefs.GetInt("PlayerCoin") - (coinToResume - coinToResumeFeak));
            coin = SecurePlayerPrefs.GetInt("PlayerCoin");
            coinText.text = (coin + coinFeak).ToString();
            // The real price doubles after each coin resume: a real price of 10 becomes 20, stored
            // as 20 + coinToResumeFeak.
            coinToResume = ((coinToResume - coinToResumeFeak) * 2) + coinToResumeFeak;
            coinToResumeText.text = (coinToResume - coinToResumeFeak).ToString();
            DeactiveAllPanels();
            // The ready menu halts the countdown and makes Update cancel any pending death.
            readyMenu.SetActive(true);
            readyMenu.GetComponent<Animator>().SetBool("Allowed", true);
        }
        else
        {
            clickSounds[1].Play();
        }
    }


    public void ResumeWithADS()
    {
        clickSounds[0].Play();
        // Stops the countdown while the ad is requested; every failure callback clears it again
        // and shows an error panel.
        isSearchingForADS = true;
        DeactiveAllPanels();
        errorOnDownloadingADS.SetActive(true);
        errorOnDownloadingADS.GetComponent<Animator>().SetBool("Allowed", true);
        // The first callback keeps the ad id and reveals the watch button; of the rest, the third
        // from here shows the no-internet panel and the others show the searching error.
        Tapsell.requestAd("YOUR_TAPSELL_ZONE_ID", true, (result) =>
        {
            adID = result.adId;
            watchButton.SetActive(true);
        },

        (zoneId) =>
        {
            isSearchingForADS = false;
            DeactiveAllPanels();
            errorOnSearchingMenu.SetActive(true);
            errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
            Debug.Log("No Ad Available");
        },

        (error) =>
        {
            isSearchingForADS = false;
            DeactiveAllPanels();
            errorOnSearchingMenu.SetActive(true);
            errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
            Debug.Log(error.error);
        },

        (zoneId) =>
        {
            isSearchingForADS = false;
            DeactiveAllPanels();
            errorNoInternet.SetActive(true);
            errorNoInternet.GetComponent<Animator>().SetBool("Allowed", true);
            Debug.Log("No Network");
        },

       (result) =>
       {
           isSearchingForADS = false;
           DeactiveAllPanels();
           errorOnSearchingMenu.SetActive(true);
           errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
       });

        // The reward listener is set again on each call; a completed view uses up one ad resume
        // and opens the ready menu, while an incomplete one shows the error panel.
        Tapsell.setRewardListener((result) =>
       {
           if (result.completed)
           {
               canSeeADS--;
               isSearchingForADS = false;
               DeactiveAllPanels();
               readyMenu.SetActive(true);
               readyMenu.GetComponent<Animator>().SetBool("Allowed", true);
           }
           else
           {
               isSearchingForADS = false;
               DeactiveAllPanels();
               errorOnSearchingMenu.SetActive(true);
               errorOnSearchingMenu.GetComponent<Animator>().SetBool("Allowed", true);
           }
       });
    }


    public void ResumeAfterResumeWith()
    {
        // Returns to play: clears the death, pause and resume flags, refills khastegi, and resets
        // the player animation to state 1.
        clickSounds[1].Play();
        isSearchingForADS = false;
        isResumeWith = false;
        isDied = false;
        circleTime.fillAmount = 1;
        paused = false;
        khastegiSlider.value = 100;
        DeactiveAllPanels();
        readyMenu.GetComponent<Animator>().SetBool("Allowed", false);
        backgroundMusic.volume = bgMusicVolumes[1];
        // Values of 100 pass the 98 threshold, so every item button works at once.
        paperBagSlider.value = 100;
        speedSlider.value = 100;
        randomSlider.value = 100;
        playerim.curAnim = 1;
        playerim.myAnim.SetInteger("CurrentAnim", playerim.curAnim);
        playerim.clicked = false;
        playerim.testTime = 0;
        if (playerim.deActiveObject)
        {
            playerim.deActiveObject.SetActive(true);
        }
        playerim.ooo = true;
        playerim.canDiedMusic = true;
        patronum.DeactiveDialogFromGM();
        for (int i = 0; i < falseInPause.Length; i++)
        {
            falseInPause[i].SetActive(true);
        }
    }



    public void ExitEndFortune()
    {
        // Clearing the search flag keeps Update from cancelling the death scheduled below.
        isSearchingForADS = false;
        DeactiveAllPanels();
        Invoke("DiedTheGame", 1f);
    }
    public void DeactiveAllPanels()
    {
        // Hides every menu and error panel; callers then enable the one they need.
        pauseMenu.SetActive(false);
        diedMenu.SetActive(false);
        resumeWithMenu.SetActive(false);
        readyMenu.SetActive(false);
        errorOnSearchingMenu.SetActive(false);
        errorNoInternet.SetActive(false);
        errorOnDownloadingADS.SetActive(false);
    }

    public void OKWatchVideo()
    {
        clickSounds[0].Play();
        var showOptions = new TapsellShowOptions();
        showOptions.backDisabled = false;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_UNLOCKED;
        showOptions.showDialog = true;
        // The outcome arrives through the reward listener set in ResumeWithADS; hiding the watch
        // button stops the same ad being shown twice.
        Tapsell.showAd(adID, showOptions);
        watchButton.SetActive(false);
    }
}
