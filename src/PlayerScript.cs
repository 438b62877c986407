/*
 * Drives the player's work cycle. While clicked is true, a countdown steps curAnim through 1 to 4;
 * steps 2 to 4 score points and refill khastegiSlider, and an idle line sometimes plays. curAnim 5
 * means caught: the patron is turnedForPlayer and turned while the player is still working.
 * curAnim 6 means the slider emptied, and from 5 onward PatronScript stops turning back. PlayerOn
 * and PlayerOut set or clear clicked, with roles swapped by UseBaraksItem. The speed item scales
 * the countdown through moreGameSpeed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SecPlayerPrefs;

public class PlayerScript : MonoBehaviour
{
    #region Globals
    #region float vars
    [HideInInspector]
    public float testTime;
    [HideInInspector]
    public float speedTime;
    /// <summary>
    /// Multiplier on the countdown rate: 1 normally, 2.5 during the speed item.
    /// </summary>
    public float moreGameSpeed;
    #endregion

    #region bool vars
    /// <summary>
    /// True while the player is working; steps, scoring and being caught all happen only then.
    /// </summary>
    public bool clicked;
    /// <summary>
    /// Cleared by whichever of the caught or died branches runs first, which blocks both from then
    /// on.
    /// </summary>
    public bool ooo = true;
    public bool canDiedMusic = true;
    #endregion

    #region GameObject vars
    /// <summary>
    /// Optional object: hidden on steps 2–4 and shown on step 1; every use checks it first.
    /// </summary>
    public GameObject deActiveObject;
    public GameObject playerDialogSprite;
    public GoUpScript[] scoreObjects;
    public GameObject[] scoreSprites;
    public GameObject speedItemEffect;
    #endregion

    #region AudioClip var
    public AudioClip[] onTurnedDialogs;
    public AudioClip[] onRestDialogs;
    public AudioClip[] onDiedDialogs;
    #endregion

    #region AudioSource vars
    public AudioSource[] scoreSE;
    public AudioSource playerAudioManager;
    public AudioSource speedSound;
    #endregion

    #region int vars
    /// <summary>
    /// Points for steps 2, 3 and 4 at indices 0, 1 and 2; scoreObjects and scoreSE use the same
    /// indices.
    /// </summary>
    public int[] scoreImprove;
    /// <summary>
    /// 1–4 are work steps, 5 is caught and 6 is died; the value is copied into the CurrentAnim
    /// animator integer.
    /// </summary>
    public int curAnim = 1;
    public int speedItemUpgrate = 1;
    private int randomDialog;
    #endregion

    #region script vars
    private GMScript gameManager;
    private PatronScript patronum;
    #endregion

    #region Animator vars
    [HideInInspector]
    public Animator myAnim;
    #endregion
    #endregion

    #region Build functions
    void Awake()
    {
        myAnim = GetComponent<Animator>();
        patronum = FindObjectOfType<PatronScript>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GMScript>();
        // Counts steps since the last idle line; reset each time the scene starts.
        PlayerPrefs.SetInt("PlayerRestDialogNum", 0);

        SetSpeedTime();
    }
    
    void Update()
    {
        // Everything below needs the slider above 0; once it reaches 0, the died branch at the end
        // takes over.
        if (gameManager.khastegiSlider.value > 0)
        {
            #region ClickedTrue
            if (clicked == true)
            {
                #region PatronTurnedFalse
                if (patronum.turnedForPlayer == false)
                {
                    #region RandomTime
                    // With testTime 2, a step takes about (2 - 0.1) / 2 ≈ 0.95 s on curAnim 1 and
                    // 1.9 / 1.5 ≈ 1.27 s on the others. Under the speed item's 2.5 these become
                    // 0.38 s and 0.51 s.
                    if (testTime < 0.1F)
                    {
                        int SRandom = UnityEngine.Random.Range(0, 100);
                        // Idle line: 14 of 100 rolls (86–99) pass, but only after more than five
                        // steps without a line, with both sources silent and no friend dialog
                        // under way.
                        if (SRandom > 85 && playerAudioManager.isPlaying == false && speedSound.isPlaying == false &&
                            PlayerPrefs.GetInt("PlayerRestDialogNum") > 5 && PlayerPrefs.GetInt("PatronIsDialogingWithFriend") == 0)
                        {
                            PlayerPrefs.SetInt("PlayerRestDialogNum", 0);

                            // Range(0, 61) gives 0–60. Values 1 to 14 pick from the first half of
                            // onRestDialogs and all others from the second half, split by integer
                            // division; 7 clips give indices 0–2 and 3–6.
                            int SRandomW = UnityEngine.Random.Range(0, 61);
                            if (SRandomW > 0 && SRandomW < 15)
                            {
                                int SRandomWZEG = UnityEngine.Random.Range(0, onRestDialogs.Length / 2);

                                playerAudioManager.clip = onRestDialogs[SRandomWZEG];
                                playerAudioManager.Play();
                            }
                            else
                            {
                                int SRandomWZEG = UnityEngine.Random.Range(onRestDialogs.Length / 2, onRestDialogs.Length);

                                playerAudioManager.clip = onRestDialogs[SRandomWZEG];
                                playerAudioManager.Play();
                            }
                            playerDialogSprite.SetActive(true);
                            Invoke("UnsetDialog", playerAudioManager.clip.length);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("PlayerRestDialogNum", PlayerPrefs.GetInt("PlayerRestDialogNum") + 1);
                        }

                        testTime = 2;

                        #region Scores
                        // Points go to the step just finished, before curAnim advances, and each
                        // scoring step also adds 8 to the slider.
                        if (curAnim == 2 || curAnim == 3 || curAnim == 4)
                        {
                            gameManager.scoreInGame += scoreImprove[curAnim - 2];
                            scoreObjects[curAnim - 2].GoUp();
                            scoreSE[curAnim - 2].Play();

                            // D4 pads the shown number to at least four digits.
                            gameManager.scoreText.text = (gameManager.scoreInGame + 9173).ToString("D4");
                            gameManager.khastegiSlider.value += 8;
                        }
                        #endregion

                        #region SetAnim
                        // After step 4 the cycle wraps to 1 and deActiveObject is shown again.
                        if (curAnim != 4)
                        {
                            if (deActiveObject)
                            {
                                deActiveObject.SetActive(false);
                            }
                            curAnim++;
                        }
                        else
                        {
                            if (deActiveObject)
                            {
                                deActiveObject.SetActive(true);
                            }
                            curAnim = 1;
                        }
                        #endregion
                        #region Elseifs
                        myAnim.SetInteger("CurrentAnim", curAnim);
                    }
                    else if (curAnim == 1)
                    {
                        testTime -= 2 * Time.deltaTime * moreGameSpeed;
                    }
                    else
                    {
                        testTime -= 1.5F * Time.deltaTime * moreGameSpeed;
                    }
                    #endregion
                    #endregion
                }
                #endregion

                #region OtherFalseElse
                else if (patronum.turnedForPlayer == true && patronum.turned == true && ooo && !patronum.isConsfuison)
                {
                    // Caught branch, reached only while clicked is true and the patron is not
                    // confused, so a player who is not working when TurnedForPlayer runs escapes.
                    ooo = false;
                    if (canDiedMusic)
                    {
                        gameManager.diedMusic.Play();
                        canDiedMusic = false;
                    }
                    playerAudioManager.clip = onDiedDialogs[UnityEngine.Random.Range(0, onDiedDialogs.Length)];
                    playerAudioManager.Play();

                    // All speech and bubbles stop so that only the caught line is heard.
                    patronum.patronSoundManager.Stop();

                    playerDialogSprite.SetActive(false);
                    patronum.patronDialogSprite.SetActive(false);
                    patronum.friendDialogSprite.SetActive(false);

                    curAnim = 5;
                    myAnim.SetInteger("CurrentAnim", curAnim);
                    // Invoke by name on the GMScript component calls its ResumeWith after 1 s.
                    gameManager.Invoke("ResumeWith", 1F);
                }
                #endregion
            }
            #endregion
        }

        #region Died
        else if (curAnim != 5 && ooo)
        {
            // Died branch: the slider is at 0, and curAnim != 5 keeps a player who was already
            // caught from also being marked dead.
            ooo = false;
            if (canDiedMusic)
            {
                gameManager.diedMusic.Play();
                canDiedMusic = false;
            }
            patronum.patronSoundManager.Stop();
            playerAudioManager.Stop();

            playerDialogSprite.SetActive(false);
            patronum.patronDialogSprite.SetActive(false);
            patronum.friendDialogSprite.SetActive(false);

            curAnim = 6;
            myAnim.SetInteger("CurrentAnim", curAnim);
            gameManager.Invoke("ResumeWith", 1F);
        }
        #endregion
    }
    #endregion

    #region PlayerCodes
    /// <summary>
    /// With UseBaraksItem 0, pressing starts work and PlayerOut stops it; with 1 the two are
    /// swapped. The stop path resets to curAnim 1 and testTime 0. It is skipped while the patron
    /// faces the player or after caught or died, so clicked keeps its value then.
    /// </summary>
    public void PlayerOn()
    {
        if (deActiveObject)
        {
            deActiveObject.SetActive(false);
        }
        if (SecurePlayerPrefs.GetInt("UseBaraksItem") == 0)
        {
            clicked = true;
        }
        else if (patronum.turnedForPlayer == false && curAnim != 5 && curAnim != 6)
        {
            clicked = false;
            curAnim = 1;
            myAnim.SetInteger("CurrentAnim", curAnim);
            testTime = 0;
            if (deActiveObject)
            {
                deActiveObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mirror of PlayerOn with the UseBaraksItem roles reversed.
    /// </summary>
    public void PlayerOut()
    {
        if (SecurePlayerPrefs.GetInt("UseBaraksItem") == 1)
        {
            clicked = true;
        }
        else if (patronum.turnedForPlayer == false && curAnim != 5 && curAnim != 6)
        {
            clicked = false;
            curAnim = 1;
            myAnim.SetInteger("CurrentAnim", curAnim);
            testTime = 0;
            if (deActiveObject)
            {
                deActiveObject.SetActive(true);
            }
        }
    }
    #endregion

    #region ItemFunctions
    /// <summary>
    /// Speeds the countdown 2.5 times for speedTime seconds and pauses the background music. It
    /// claims an item slot and stores it in SpeedItemUseNum so DestroySpeedItem hides this slot.
    /// </summary>
    public void SetSpeedItem()
    {
        speedItemEffect.SetActive(true);
        moreGameSpeed = 2.5F;
        speedSound.Play();
        gameManager.backgroundMusic.Pause();

        Invoke("DestroySpeedItem", speedTime);

        SecurePlayerPrefs.SetInt("UseSpeedItem", 1);
        gameManager.curItemInUse++;

        PlayerPrefs.SetInt("SpeedItemUseNum", gameManager.curItemInUse);
        gameManager.listOfItems[gameManager.curItemInUse].gameObject.SetActive(true);
        gameManager.listOfItemSliders[PlayerPrefs.GetInt("SpeedItemUseNum")].value = 100F;
        // 100 / speedTime, for example 100 / 5 = 20 at upgrade level 2.
        gameManager.itemsEndSpeed[PlayerPrefs.GetInt("SpeedItemUseNum")] = 100 / speedTime;
        gameManager.listOfItems[gameManager.curItemInUse].sprite = gameManager.listOfItemSprites[0];
    }

    public void DestroySpeedItem()
    {
        speedItemEffect.SetActive(false);
        moreGameSpeed = 1F;
        gameManager.backgroundMusic.Play();
        speedSound.Stop();

        SecurePlayerPrefs.SetInt("UseSpeedItem", 0);
        gameManager.curItemInUse--;

        gameManager.listOfItems[PlayerPrefs.GetInt("SpeedItemUseNum")].gameObject.SetActive(false);
    }

    /// <summary>
    /// Same level mapping as PBTime: levels 1–6 give 4, 5, 6, 7, 9 and 11 seconds, and any other
    /// value leaves speedTime unchanged.
    /// </summary>
    void SetSpeedTime()
    {
        speedItemUpgrate = SecurePlayerPrefs.GetInt("SpeedItemUpgrate");
        switch (speedItemUpgrate)
        {
            case 1:
                speedTime = 4;
                break;
            case 2:
                speedTime = 5;
                break;
            case 3:
                speedTime = 6;
                break;
            case 4:
                speedTime = 7;
                break;
            case 5:
                speedTime = 9;
                break;
            case 6:
                speedTime = 11;
                break;
        }
    }
    #endregion

    #region DialogFunctions
    /// <summary>
    /// Replies only to OnTurned, only while the patron is silent and after the first 5 s. Range(0,
    /// 91) gives 0–90: values 1–14 and 76–89 choose clips 0–6, values 16–29 and 61–74 choose clips
    /// 7–13, and the other 35 values choose clips from 14 onward. Each group steps on from the
    /// index saved in its PDOS key, wrapping 6 → 0, 13 → 7 and 20 → 14, so at least 21 clips are
    /// needed.
    /// </summary>
    public void SetPlayerDialog(string dialogType)
    {
        if (dialogType == "OnTurned" && !patronum.patronSoundManager.isPlaying)
        {
            int RandomD = UnityEngine.Random.Range(0, 91);
            if (Time.timeSinceLevelLoad > 5)
            {
                if ((RandomD > 0 && RandomD < 15) || (RandomD > 75 && RandomD < 90))
                {
                    if (PlayerPrefs.HasKey("PDOS1"))
                    {
                        if (PlayerPrefs.GetInt("PDOS1") == 6)
                        {
                            randomDialog = 0;
                        }
                        else
                        {
                            randomDialog = PlayerPrefs.GetInt("PDOS1") + 1;
                        }
                    }
                    else
                    {
                        // With no saved key yet, the group's first line is picked at random.
                        randomDialog = UnityEngine.Random.Range(0, 7);
                    }

                    playerAudioManager.clip = onTurnedDialogs[randomDialog];
                    playerAudioManager.Play();
                    PlayerPrefs.SetInt("PDOS1", randomDialog);
                }
                else if ((RandomD > 15 && RandomD < 30) || (RandomD > 60 && RandomD < 75))
                {
                    if (PlayerPrefs.HasKey("PDOS2"))
                    {
                        if (PlayerPrefs.GetInt("PDOS2") == 13)
                        {
                            randomDialog = 7;
                        }
                        else
                        {
                            randomDialog = PlayerPrefs.GetInt("PDOS2") + 1;
                        }
                    }
                    else
                    {
                        randomDialog = UnityEngine.Random.Range(7, 14);
                    }

                    playerAudioManager.clip = onTurnedDialogs[randomDialog];
                    playerAudioManager.Play();
                    PlayerPrefs.SetInt("PDOS2", randomDialog);
                }
                else
                {
                    if (PlayerPrefs.HasKey("PDOS3"))
                    {
                        if (PlayerPrefs.GetInt("PDOS3") == 20)
                        {
                            randomDialog = 14;
                        }
                        else
                        {
                            randomDialog = PlayerPrefs.GetInt("PDOS3") + 1;
                        }
                    }
                    else
                    {
                        randomDialog = UnityEngine.Random.Range(14, onTurnedDialogs.Length);
                    }

                    playerAudioManager.clip = onTurnedDialogs[randomDialog];
                    playerAudioManager.Play();
                    PlayerPrefs.SetInt("PDOS3", randomDialog);
                }
                playerDialogSprite.SetActive(true);
                // The bubble is hidden when the clip ends.
                Invoke("UnsetDialog", playerAudioManager.clip.length);
            }
        }
    }

    public void UnsetDialog()
    {
        playerDialogSprite.SetActive(false);
    }
    #endregion
}
