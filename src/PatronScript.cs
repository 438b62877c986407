/*
 * Runs the patron's behaviour each frame. The patron alternates between facing its friend, where
 * it sometimes plays a friend dialog, and turning toward the player after a random countdown,
 * where it may say an on-turned line before turning back. Cross-script flags such as
 * PatronIsDialogingWithFriend, PatronIsDialogingOnTurned and UseAnItem live in PlayerPrefs. Update
 * reads them every frame, and PlayerScript reads some of them too. Most timing runs through Invoke
 * callbacks, which reset the turned, canDialog and canRandom flags that Update checks. An active
 * item or confusion freezes this cycle until its timed callback restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;

public class PatronScript : MonoBehaviour
{
    #region Global variables
    #region float variables
    public float patronAudioPitch;

    [HideInInspector]
    public float turnedForPlayerTime = 0.5F;
    [HideInInspector]
    public float randomTime;
    [HideInInspector]
    public float PBTime;
    private float a;
    private float b;

    /// <summary>
    /// Bounds for randomTime: minStay and maxStay apply while the patron is turned toward the
    /// player, minRight and maxRight while it faces away.
    /// </summary>
    public float minStay = 2.0F;
    public float maxStay = 5.0F;
    public float minRight = 2.0F;
    public float maxRight = 5.0F;
    /// <summary>
    /// Easing rate for the Blend parameter; multiplied by Time.deltaTime, it becomes the Lerp
    /// fraction for each frame.
    /// </summary>
    public float duringChangingPose;
    #endregion
    #region bool variables
    [HideInInspector]
    public bool turned;
    [HideInInspector]
    public bool canRandom = true;
    [HideInInspector]
    public bool canDialog = true;
    /// <summary>
    /// Set to false by a friend dialog, the paper bag item or PlusItem; Update skips the whole turn
    /// cycle until it is true again.
    /// </summary>
    private bool thereNoItem = true; //Is there an item also`?
    /// <summary>
    /// Set by RandomizeNewAnims; cleared by Update once the blend reaches its target.
    /// </summary>
    private bool changingPose;
    #endregion
    #region GameObject variables
    public GameObject paperBag;
    public GameObject patronEyes;
    public GameObject patronDialogSprite;
    public GameObject friendDialogSprite;
    public GameObject confusingParticle;
    #endregion
    #region AudioClip variables
    public AudioClip[] patronDialogsOnTurned;
    public AudioClip[] patronFriendDialogs;
    #endregion
    #region AudioSource variables
    public AudioSource patronSoundManager;
    public AudioSource[] patronTurnSounds;
    public AudioSource confusionSE;
    #endregion
    #region Int variables
    private int currentDialog;
    private int tfDialog;
    private int randomDialog;
    private int langOrShort;
    /// <summary>
    /// 1-based number of the chosen friend dialog. The clip index is dialogNum - 1, which leaves 0
    /// free to mark an empty history slot.
    /// </summary>
    public int dialogNum;
    private int PBItemUpgrate;
    /// <summary>
    /// History of friend dialogs already played, stored as 1-based numbers with 0 for an empty
    /// slot; once every slot is filled it is cleared.
    /// </summary>
    public int[] dialogWithFriendNumbers;
    /// <summary>
    /// Same history scheme as dialogWithFriendNumbers, used for on-turned lines.
    /// </summary>
    public int[] dialogOnTurnedNumbers;
    /// <summary>
    /// Value the PatronCanDialogWithFriend counter must exceed before a friend dialog may start.
    /// </summary>
    public int friendFeak;
    #endregion
    #region Script variables
    private GMScript gameManager;
    private PlayerScript playerim;
    public FriendScript friendim;
    #endregion
    #region Animator variables
    [HideInInspector]
    public Animator myAnimator;
    #endregion
    #region public Bool variables
    /// <summary>
    /// Set by TurnedForPlayer. PlayerScript treats the player as caught if they are working while
    /// this and turned are both true.
    /// </summary>
    public bool turnedForPlayer;
    /// <summary>
    /// True during confusion; it blocks the turn cycle here and the catch check in PlayerScript.
    /// </summary>
    public bool isConsfuison;
    #endregion
    #endregion

    #region Build functions
    void Start()
    {
        // Starts the self-rescheduling pose chain after 6–10 s.
        Invoke("RandomizeNewAnims", Random.Range(6F, 10F));

        // PlayerPrefs persists between runs, so these flags are reset here to stop a stored value
        // from starting a dialog or showing a bubble.
        PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 0);
        PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 0);
        PlayerPrefs.SetInt("DialogWithFriend", -1);

        //FindThings
        friendim = FindObjectOfType<FriendScript>();
        playerim = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
        myAnimator = GetComponent<Animator>();
        gameManager = FindObjectOfType<GMScript>();

        // The counter starts at 1 and grows once per facing-away phase; a friend dialog starts
        // once it passes friendFeak and sets it back to 1.
        PlayerPrefs.SetInt("PatronCanDialogWithFriend", 1);

        //Get Upgrade
        PBItemUpgrate = SecurePlayerPrefs.GetInt("PBItemUpgrate");
        // Upgrade levels 1 to 6 map to 4, 5, 6, 7, 9 and 11 seconds; any other value leaves PBTime
        // unchanged.
        switch (PBItemUpgrate)
        {
            case 1:
                PBTime = 4;
                break;
            case 2:
                PBTime = 5;
                break;
            case 3:
                PBTime = 6;
                break;
            case 4:
                PBTime = 7;
                break;
            case 5:
                PBTime = 9;
                break;
            case 6:
                PBTime = 11;
                break;
        }
    }

    void Update()
    {
        #region IsDialoging
        // The flags are applied to the animator, the friend and both bubbles every frame, so any
        // method can start or stop a dialog just by writing the key.
        if (PlayerPrefs.GetInt("PatronIsDialogingWithFriend") == 1)
        {
            myAnimator.SetBool("Dialoging", true);
            friendim.startDialog = true;

            patronDialogSprite.SetActive(true);
            friendDialogSprite.SetActive(true);
        }
        else
        {
            myAnimator.SetBool("Dialoging", false);
            friendim.startDialog = false;

            friendDialogSprite.SetActive(false);
            // Outside a friend dialog the friend bubble is hidden, while the patron bubble stays
            // up for an on-turned line.
            if (PlayerPrefs.GetInt("PatronIsDialogingOnTurned") == 1)
            {
                patronDialogSprite.SetActive(true);
            }
            else
            {
                patronDialogSprite.SetActive(false);
            }
        }
        #endregion
        #region ChangingPoseAnimation
        if (changingPose)
        {
            // Each frame moves the blend by duringChangingPose * deltaTime of the remaining gap,
            // for example 3 × 0.02 = 6%, so the pose eases in and slows near the end.
            a = Mathf.Lerp(a, b, duringChangingPose * Time.deltaTime);
            myAnimator.SetFloat("Blend", a);

            if (a == b)
            {
                changingPose = false;
            }
        }
        #endregion

        // While an item or confusion is active, the turn cycle pauses; only the Turned animator
        // bool below keeps updating.
        if (thereNoItem && !isConsfuison)
        {
            #region ParrotRandom part
            // Facing-away phase, which runs only while IsDied is 0.
            if (turned == false && PlayerPrefs.GetInt("IsDied") == 0)
            {
                if (canDialog)
                {
                    // Integer Random.Range excludes its upper bound, so this adds 1 or 2. With
                    // friendFeak 4, the counter can go 1 → 3 → 4 → 6, starting a dialog on the
                    // third phase.
                    langOrShort = Random.Range(1, 3);
                    PlayerPrefs.SetInt("PatronCanDialogWithFriend", PlayerPrefs.GetInt("PatronCanDialogWithFriend") + langOrShort);
                    canDialog = false;
                }

                // A friend dialog takes priority over turning. It needs more than 15 s since level
                // load, the counter above friendFeak and the friend's isBalloning false.
                if (Time.timeSinceLevelLoad > 15 && PlayerPrefs.GetInt("PatronCanDialogWithFriend") > friendFeak && !friendim.isBalloning)
                {
                    print("First");
                    // Walks to the first empty history slot and picks a dialog not yet in the
                    // history; filled slots before the last only reroll dialogNum.
                    for (int i = 0; i < dialogWithFriendNumbers.Length; i++)
                    {
                        print("First 2");
                        dialogNum = UnityEngine.Random.Range(1, patronFriendDialogs.Length + 1);

                        // Example: with three clips and history [2, 0, 0], slot 0 is passed over,
                        // slot 1 rolls until it gets 1 or 3, and that number is stored.
                        if (dialogWithFriendNumbers[i] == 0)
                        {
                            print("First 3");
                            int randomTheSameFB = 0;
                            // Counts how often the roll already appears in the history; zero means
                            // the dialog is still unused.
                            for (int k = 0; k < dialogWithFriendNumbers.Length; k++)
                            {
                                if (dialogNum == dialogWithFriendNumbers[k])
                                {
                                    randomTheSameFB++;
                                }
                            }
                            if (randomTheSameFB == 0)
                            {
                                print("First 4");
                                dialogWithFriendNumbers[i] = dialogNum;

                                // Starting a dialog sets the flag read by Update and PlayerScript
                                // and resets the counter to 1. The friend then picks its part, and
                                // thereNoItem goes false so the turn cycle waits for
                                // ActiveCanDialog at the clip's end.
                                PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 1);
                                PlayerPrefs.SetInt("PatronCanDialogWithFriend", 1);
                                friendim.Randomize();

                                thereNoItem = false;

                                PlayerPrefs.SetInt("DialogWithFriend", dialogNum - 1);
                                patronSoundManager.clip = patronFriendDialogs[dialogNum - 1];
                                patronSoundManager.Play();
                                print("I Played " + (dialogNum - 1));
                                Invoke("ActiveCanDialog", patronFriendDialogs[dialogNum - 1].length);
                                // Cancelling before Invoke keeps a single RandomizeNewAnims chain
                                // running and brings the next pose change forward to 2–6 s.
                                CancelInvoke("RandomizeNewAnims");
                                Invoke("RandomizeNewAnims", Random.Range(2F, 6F));
                                break;
                            }
                            else
                            {
                                print("First 5");
                                // Rerolls until a number missing from the history comes up, then
                                // records and plays it the same way as above.
                                while (System.Array.IndexOf(dialogWithFriendNumbers, dialogNum) != -1)
                                {
                                    dialogNum = UnityEngine.Random.Range(1, patronFriendDialogs.Length + 1);
                                    if (System.Array.IndexOf(dialogWithFriendNumbers, dialogNum) == -1)
                                    {
                                        dialogWithFriendNumbers[i] = dialogNum;

                                        PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 1);
                                        PlayerPrefs.SetInt("PatronCanDialogWithFriend", 1);
                                        friendim.Randomize();

                                        thereNoItem = false;

                                        PlayerPrefs.SetInt("DialogWithFriend", dialogNum - 1);
                                        patronSoundManager.clip = patronFriendDialogs[dialogNum - 1];
                                        patronSoundManager.Play();
                                        Invoke("ActiveCanDialog", patronFriendDialogs[dialogNum - 1].length);
                                        CancelInvoke("RandomizeNewAnims");
                                        Invoke("RandomizeNewAnims", Random.Range(2F, 6F));
                                        break;
                                    }
                                }
                            }
                        }
                        else if (i == dialogWithFriendNumbers.Length - 1 && dialogWithFriendNumbers[i] != 0)
                        {
                            for (int k = 0; k < dialogWithFriendNumbers.Length; k++)
                            {
                                dialogWithFriendNumbers[k] = 0;
                            }
                            dialogNum = UnityEngine.Random.Range(1, patronFriendDialogs.Length + 1);

                            PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 1);
                            PlayerPrefs.SetInt("PatronCanDialogWithFriend", 1);
                            friendim.Randomize();

                            thereNoItem = false;


                            PlayerPrefs.SetInt("DialogWithFriend", dialogNum - 1);
                            patronSoundManager.clip = patronFriendDialogs[dialogNum - 1];
                            patronSoundManager.Play();
                            Invoke("ActiveCanDialog", patronFriendDialogs[dialogNum - 1].length);
                            CancelInvoke("RandomizeNewAnims");
                            Invoke("RandomizeNewAnims", Random.Range(2F, 6F));
                        }
                    }
                }
                else
                {
                    if (canRandom)
                    {
                        // Draws the facing-away duration once per phase; canRandom stays false
                        // until the turn starts.
                        randomTime = UnityEngine.Random.Range(minRight, maxRight);
                        canRandom = false;
                    }
                    if (randomTime < 0.1F)
                    {
                        if (isConsfuison == false)
                        {
                            // turned goes true at once, the turn sound follows after 0.5 s, and
                            // TurnedForPlayer runs after turnedForPlayerTime.
                            turned = true;
                            Invoke("PlayTurnSoundEffect", 0.5F);
                            Invoke("TurnedForPlayer", turnedForPlayerTime);
                            canRandom = true;
                        }
                    }
                    else
                    {
                        randomTime -= 1.4f * Time.deltaTime;
                    }
                }
            }
            #endregion

            #region PatronPlayer
            else if (turned == true && patronSoundManager.isPlaying == false && playerim.curAnim < 5)
            {
                // Turned phase. The stay countdown runs only while no patron clip is playing, so
                // an on-turned line holds the patron in place. It stops once the player is caught
                // or dead, that is, curAnim 5 or above.
                if (canRandom)
                {
                    randomTime = UnityEngine.Random.Range(minStay, maxStay);
                    canRandom = false;
                }
                if (randomTime < 0.1F && playerim.curAnim < 5)
                {
                    // Turning back resets every phase latch; half a second later the player may
                    // reply.
                    patronTurnSounds[1].Play();
                    turned = false;
                    turnedForPlayer = false;
                    canDialog = true;
                    canRandom = true;

                    Invoke("SetPlayerDialog", 0.5F);
                }
                else
                {
                    randomTime -= 1.4f * Time.deltaTime;
                }
            }
            #endregion
        }

        // Set every frame so that changes made by Invoke callbacks, items and confusion also reach
        // the animator.
        myAnimator.SetBool("Turned", turned);
    }
    #endregion

    #region DialogFunctions
    void PlayTurnSoundEffect()
    {
        patronTurnSounds[0].Play();
    }

    /// <summary>
    /// Runs after the turn delay and marks the patron as facing the player. Range(0, 5) gives 0–4,
    /// and 2, 3 and 4 pass, so 60% of turns play an on-turned line chosen with the friend-dialog
    /// history scheme. DeactiveDialog turns the patron back 0.25 s after the clip ends; without a
    /// line, Update's stay countdown does that instead.
    /// </summary>
    void TurnedForPlayer()
    {
        turnedForPlayer = true;

        int TFDR = UnityEngine.Random.Range(0, 5);
        if (TFDR > 1)
        {
            for (int i = 0; i < dialogOnTurnedNumbers.Length; i++)
            {
                tfDialog = UnityEngine.Random.Range(1, patronDialogsOnTurned.Length + 1);

                if (dialogOnTurnedNumbers[i] == 0)
                {
                    int TheSameOOTRandomax = 0;
                    for (int j = 0; j < dialogOnTurnedNumbers.Length; j++)
                    {
                        if (tfDialog == dialogOnTurnedNumbers[j])
                        {
                            TheSameOOTRandomax++;
                        }
                    }
                    if (TheSameOOTRandomax == 0)
                    {
                        dialogOnTurnedNumbers[i] = tfDialog;

                        patronSoundManager.clip = patronDialogsOnTurned[tfDialog - 1];
                        patronSoundManager.Play();
                        // This flag keeps the patron bubble up until DeactiveDialog clears it.
                        PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 1);
                        Invoke("DeactiveDialog", patronSoundManager.clip.length + 0.25F);
                        break;
                    }
                    else
                    {
                        while (System.Array.IndexOf(dialogOnTurnedNumbers, tfDialog) != -1)
                        {
                            tfDialog = UnityEngine.Random.Range(1, patronDialogsOnTurned.Length + 1);
                            if (System.Array.IndexOf(dialogOnTurnedNumbers, tfDialog) == -1)
                            {
                                dialogOnTurnedNumbers[i] = tfDialog;

                                patronSoundManager.clip = patronDialogsOnTurned[tfDialog - 1];
                                patronSoundManager.Play();
                                PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 1);
                                Invoke("DeactiveDialog", patronSoundManager.clip.length + 0.25F);
                                break;
                            }
                        }
                    }
                }
                else if (i == dialogOnTurnedNumbers.Length - 1 && dialogOnTurnedNumbers[i] != 0)
                {
                    // Full history: all slots are cleared, then the new number goes into the last
                    // slot.
                    for (int k = 0; k < dialogOnTurnedNumbers.Length; k++)
                    {
                        dialogOnTurnedNumbers[k] = 0;
                    }
                    tfDialog = UnityEngine.Random.Range(1, patronDialogsOnTurned.Length + 1);
                    dialogOnTurnedNumbers[i] = tfDialog;

                    patronSoundManager.clip = patronDialogsOnTurned[tfDialog - 1];
                    patronSoundManager.Play();
                    PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 1);
                    Invoke("DeactiveDialog", patronSoundManager.clip.length + 0.25F);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lets the player answer only when their bubble is not already showing, and only on 69 of 100
    /// rolls (16 to 84).
    /// </summary>
    void SetPlayerDialog()
    {
        if (!playerim.playerDialogSprite.activeSelf)
        {
            int RNSDRes = UnityEngine.Random.Range(0, 100);
            if (RNSDRes > 15 && RNSDRes < 85)
            {
                playerim.SetPlayerDialog("OnTurned");
            }
        }
    }

    /// <summary>
    /// Ends the turned phase with the turn-back sound, a new random pose and reset latches. Once
    /// curAnim reaches 5 it does nothing, leaving the patron facing a caught or dead player.
    /// </summary>
    public void DeactiveDialog()
    {
        if (playerim.curAnim < 5)
        {
            PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 0);
            patronTurnSounds[1].Play();
            myAnimator.SetFloat("Blend", UnityEngine.Random.Range(0, 1F));
            turned = false;
            turnedForPlayer = false;
            canDialog = true;
            canRandom = true;

            Invoke("SetPlayerDialog", 0.5F);
        }
    }

    /// <summary>
    /// Ends the turned phase at once and stops any clip. It skips the sound, pose change, player
    /// reply and curAnim check that DeactiveDialog performs.
    /// </summary>
    public void DeactiveDialogFromGM()
    {
        PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 0);
        patronSoundManager.Stop();
        turned = false;
        turnedForPlayer = false;
        canDialog = true;
        canRandom = true;
    }
    #endregion

    #region ItemFunctions
    /// <summary>
    /// Pauses the turn cycle for timeOfItem seconds; ItemIsRemoved ends the pause.
    /// </summary>
    public void PlusItem(float timeOfItem)
    {
        thereNoItem = false;
        Invoke("ItemIsRemoved", timeOfItem);
    }

    public void ItemIsRemoved()
    {
        thereNoItem = true;
    }

    /// <summary>
    /// Starts the paper bag item. It claims the next item slot, fills that slot's slider and stores
    /// the slot in PBItemUseNum, so DestroyPBItem hides this slot even if curItemInUse has changed
    /// since.
    /// </summary>
    public void SetPBItem()
    {
        gameManager.curItemInUse++;
        PlayerPrefs.SetInt("PBItemUseNum", gameManager.curItemInUse);
        gameManager.listOfItems[gameManager.curItemInUse].gameObject.SetActive(true);

        gameManager.listOfItemSliders[gameManager.curItemInUse].value = 100F;
        // 100 / PBTime pairs the full slider with the item's duration, for example 100 / 6 ≈ 16.7
        // at upgrade level 3.
        gameManager.itemsEndSpeed[PlayerPrefs.GetInt("PBItemUseNum")] = 100 / PBTime;
        gameManager.listOfItems[gameManager.curItemInUse].sprite = gameManager.listOfItemSprites[1];

        // Any dialog in progress is cut off and its flag cleared.
        if (PlayerPrefs.GetInt("PatronIsDialogingOnTurned") == 1)
        {
            patronSoundManager.Stop();
            PlayerPrefs.SetInt("PatronIsDialogingOnTurned", 0);
        }

        if (PlayerPrefs.GetInt("PatronIsDialogingWithFriend") == 1)
        {
            patronSoundManager.Stop();
            PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 0);
        }

        // UseAnItem 1 stops ActiveCanDialog from reopening the cycle. Cancelling TurnedForPlayer
        // stops a turn already under way from marking the patron as facing the player.
        PlayerPrefs.SetInt("UseAnItem", 1);
        CancelInvoke("TurnedForPlayer");
        turned = false;
        turnedForPlayer = false;
        thereNoItem = false;
        patronEyes.SetActive(false);
        paperBag.SetActive(true);
        myAnimator.SetBool("Paper_Bag", true);
        Invoke("DestroyPBItem", PBTime);
    }

    /// <summary>
    /// Undoes SetPBItem after PBTime seconds: it frees the stored slot and lets the turn cycle
    /// resume from the facing-away phase.
    /// </summary>
    public void DestroyPBItem()
    {
        gameManager.curItemInUse--;
        gameManager.listOfItems[PlayerPrefs.GetInt("PBItemUseNum")].gameObject.SetActive(false);

        PlayerPrefs.SetInt("UseAnItem", 0);
        thereNoItem = true;
        myAnimator.SetBool("Paper_Bag", false);
        turned = false;
        turnedForPlayer = false;
        canDialog = true;
        patronEyes.SetActive(true);
        paperBag.SetActive(false);
    }


    /// <summary>
    /// Called when a friend dialog's clip ends. While an item is in use it changes nothing, and
    /// DestroyPBItem restores thereNoItem and canDialog later.
    /// </summary>
    void ActiveCanDialog()
    {
        if (PlayerPrefs.GetInt("UseAnItem") == 0)
        {
            PlayerPrefs.SetInt("PatronIsDialogingWithFriend", 0);
            thereNoItem = true;
            canDialog = true;
        }
    }
    #endregion

    #region RandomizeAnims
    /// <summary>
    /// Picks a new Blend target between 0 and 1, starting from the current value, and reschedules
    /// itself: every 2 s during a friend dialog, every 6–12 s otherwise.
    /// </summary>
    void RandomizeNewAnims()
    {
        if (PlayerPrefs.GetInt("PatronIsDialogingWithFriend") == 1)
        {
            a = myAnimator.GetFloat("Blend");
            b = Random.Range(0, 1F);
            changingPose = true;
            Invoke("RandomizeNewAnims", 2);
        }
        else
        {
            a = myAnimator.GetFloat("Blend");
            b = Random.Range(0, 1F);
            changingPose = true;
            Invoke("RandomizeNewAnims", Random.Range(6F, 12F));
        }
    }
    #endregion

    #region ConfusionClack
    void OnTriggerEnter2D(Collider2D other)
    {
        // The isConsfuison check and hiding the hit object together keep one object from confusing
        // the patron twice.
        if (other.gameObject.tag == "BallonPartabObject" && !isConsfuison)
        {
            gameManager.hitBallonsObjectSE.Play();
            other.gameObject.SetActive(false);
            GetConfusion();
        }
    }

    /// <summary>
    /// Adds 40 points and ends any turned phase. It cancels pending DeactiveDialog and
    /// TurnedForPlayer calls so that no scheduled turn fires during the 10 s confusion;
    /// StopConfusion then ends it.
    /// </summary>
    public void GetConfusion()
    {
        gameManager.scoreShowerWhenConfusion.GoUp();
        gameManager.scoreInGame += 40;
        // The displayed score is scoreInGame plus scoreFeak.
        gameManager.scoreText.text = (gameManager.scoreInGame + gameManager.scoreFeak).ToString();
        playerim.scoreSE[0].Play();

        if (turnedForPlayer == true || turned == true)
        {
            DeactiveDialogFromGM();
        }
        CancelInvoke("DeactiveDialog");
        CancelInvoke("TurnedForPlayer");
        isConsfuison = true;
        
        myAnimator.SetBool("Confusion", true);
        patronEyes.GetComponent<EyeScript>().IsConfusing();
        confusingParticle.SetActive(true);
        friendim.myAnim.SetBool("PatronConfusion", true);
        confusionSE.Play();
        Invoke("StopConfusion", 10);
    }

    /// <summary>
    /// Skipped while diedMenu is active, which leaves the confusion state set. Otherwise
    /// DeactiveDialog resets the phase latches before the confusion effects are cleared.
    /// </summary>
    public void StopConfusion()
    {
        if (!gameManager.diedMenu.activeSelf)
        {
            DeactiveDialog();
            isConsfuison = false;
            
            myAnimator.SetBool("Confusion", false);
            patronEyes.GetComponent<EyeScript>().StopConfusing();
            confusingParticle.SetActive(false);
            friendim.myAnim.SetBool("PatronConfusion", false);
            confusionSE.Stop();
        }
    }
    #endregion
}
