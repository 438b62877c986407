/*
 * Runs the brick-throwing round. A target marker moves along a ping-pong slider, and DropBrick
 * launches a pooled brick whose upward force depends on how close the slider is to the chosen stop
 * point. The bricks score through MiniGame1_Colliders calling SayDialog. A time slider drains
 * every frame and is refilled by good throws. When it falls below 1, Died runs a second later and
 * hands the score to uiG. Throws are gated by canBrick, which is re-armed by delayed Invokes after
 * each throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_1_Brick : MonoBehaviour {
    public UIGeneralScript uiG;

    public GameObject brickObject;
    public ObjectPooler brickObjectPooler;
    public GameObject insideBrick;
    /// <summary>
    /// Holds the score offset by -2369. The text shows scoreInGame + 2369, so the display starts at
    /// 0, while Died passes the offset value on unchanged.
    /// </summary>
    public int scoreInGame = -2369;

    public bool canBrick;

    public Transform handPosition;
    public Animator playerAnimator;

    public float sliderValue;
    public Slider hadafSlider;

    public Text scoreInGameText;

    public Slider timeSlider;
    public GoUpScript score;

    //WhereSlider
    [Header("Slider Should Stop")]
    public float[] whereSliderShouldStop;
    /// <summary>
    /// Is indexed with curWhereSliderShouldStop, which is picked from whereSliderShouldStop.Length,
    /// so this array must be at least that long.
    /// </summary>
    public float[] whereSliderShouldStopReal;

    public int curWhereSliderShouldStop;

    public Animator sliderShouldStopThere;

    [Header("Audio")]

    public AudioSource backgroundMusic;
    public AudioSource dropBrick;
    public AudioSource playerAudioManager;
    public GameObject playerAudioSprite;

    public AudioClip[] goodDialogs;
    public AudioClip[] badDialogs;

    public AudioSource score10SE;
    public AudioSource succesDrop;

    [Header("Other")]
    bool isMouse;
    float yForce;

    public bool died;

    void Start () {
        timeSliderAnimator = timeSlider.GetComponent<Animator>();

        GetSliderNew();
    }

    float time;
    float speedOfHadafSlider = 100;
    Animator timeSliderAnimator;

	void Update () {

        if (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG1_Tutorial") == 0)
        {
            // Grows by 0.2 per second and raises the sweep speed. For example, 10 s in, time is
            // about 2, the speed is 102, and PingPong(10 * 102, 100) folds 1020 to 80.
            time += 4 * Time.deltaTime / 20;
            speedOfHadafSlider = 100 + time;

            if (died == false)
            {
                timeSliderAnimator.SetFloat("KhastegiValue", timeSlider.value);
                sliderValue = Mathf.PingPong(Time.timeSinceLevelLoad * speedOfHadafSlider, 100);
                hadafSlider.value = sliderValue;
            }
            else
            {
                insideBrick.SetActive(false);
            }

            // During the tutorial the time slider never drains and the death check is never
            // reached, so the round cannot be lost.
            return;
        }

        //BackGroundMusic Volume Controller
        if(playerAudioManager.isPlaying && died == false)
        {
            // Picks volume [0] while a voice clip plays and volume [1] otherwise.
            backgroundMusic.volume = uiG.BGMusicVolumes[0];
        }
        else if(playerAudioManager.isPlaying == false && died == false)
        {
            backgroundMusic.volume = uiG.BGMusicVolumes[1];
        }

        scoreInGameText.text = (scoreInGame + 2369).ToString();

        timeSliderAnimator.SetBool("Died", died);

        // The died flag makes this run once. Died is delayed by 1 s so the death animation and
        // sound can play first.
        if(timeSlider.value < 1 && died == false)
        {
            uiG.diedSound.Play();
            died = true;
            playerAnimator.SetBool("Died", true);
            Invoke("Died", 1f);
        }

        time += 4 * Time.deltaTime / 20;
        speedOfHadafSlider = 100 + time;

        if (died == false)
        {
            timeSliderAnimator.SetFloat("KhastegiValue", timeSlider.value);
            // Drains at 8 per second, and each good brick adds 15 back.
            timeSlider.value -= 8 * Time.deltaTime;

            sliderValue = Mathf.PingPong(Time.timeSinceLevelLoad * speedOfHadafSlider, 100);
            hadafSlider.value = sliderValue;
        }
        else
        {
            insideBrick.SetActive(false);
        }

        if(playerAudioManager.isPlaying)
        {
            playerAudioSprite.gameObject.SetActive(true);
        }
        else
        {
            playerAudioSprite.gameObject.SetActive(false);
        }
	}

    //WhenClicked
    public void DropBrick()
    {
        if (canBrick && died == false)
        {
            if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG1_Tutorial") == 0)
            {
                // In the tutorial a brick is thrown only when the slider is strictly within 10 of
                // the target, always with the force of a correct drop. Each such throw advances
                // the tutorial step.
                if(sliderValue > whereSliderShouldStopReal[curWhereSliderShouldStop] - 10 && sliderValue < whereSliderShouldStopReal[curWhereSliderShouldStop] + 10)
                {
                    dropBrick.Play();
                    insideBrick.SetActive(false);
                    canBrick = false;

                    playerAnimator.SetBool("clicked", true);

                    Invoke("FalseClicked", 1.25f);
                    Invoke("ActiveInsideBrick", 1f);

                    yForce = 1500;

                    GameObject brickClone = brickObjectPooler.GetPooledObject();

                    brickClone.SetActive(true);
                    brickClone.transform.position = handPosition.position;
                    brickClone.transform.rotation = handPosition.rotation;

                    brickClone.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(5000, yForce));

                    GetComponent<TutorialScript>().tutorialLevel++;
                }

                return;
            }

            // Outside the tutorial every click throws, and only the vertical force changes with
            // accuracy.
            dropBrick.Play();
            insideBrick.SetActive(false);
            canBrick = false;

            playerAnimator.SetBool("clicked", true);

            Invoke("FalseClicked", 1.25f);
            // canBrick comes back at 1.25 s, after ActiveInsideBrick has already shown the hand
            // brick and chosen a new target at 1 s.
            Invoke("ActiveInsideBrick", 1f);

            GameObject brickClone2 = brickObjectPooler.GetPooledObject();

            brickClone2.SetActive(true);
            brickClone2.transform.position = handPosition.position;
            brickClone2.transform.rotation = handPosition.rotation;

            // Bands relative to target T: above T+10 gives 2500, strictly inside T±10 gives 1500
            // with the success sound, between T−30 and T−10 gives 100, and below T−30 gives 0. For
            // example, with T = 60 and the slider at 45, the force is 100. At exactly T+10, T−10
            // or T−30 no band matches, and yForce keeps its previous value.
            if (sliderValue > whereSliderShouldStopReal[curWhereSliderShouldStop] + 10)
            {
                yForce = 2500;

                print(yForce);
            }
            else if (sliderValue > whereSliderShouldStopReal[curWhereSliderShouldStop] - 10 && sliderValue < whereSliderShouldStopReal[curWhereSliderShouldStop] + 10)
            {
                //CorrectDrop!
                succesDrop.Play();
                yForce = 1500;

                print(yForce);
            }
            else if (sliderValue < whereSliderShouldStopReal[curWhereSliderShouldStop] - 10 && sliderValue > whereSliderShouldStopReal[curWhereSliderShouldStop] - 30)
            {
                yForce = 100;

                print(yForce);
            }
            else if (sliderValue < whereSliderShouldStopReal[curWhereSliderShouldStop] - 30)
            {
                yForce = 0;

                print(yForce);
            }

            brickClone2.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(5000, yForce));
        }
    }

    void FalseClicked()
    {
        canBrick = true;
    }

    void ActiveInsideBrick()
    {
        playerAnimator.SetBool("clicked", false);
        insideBrick.SetActive(true);

        GetSliderNew();
    }

    /// <summary>
    /// A "Good" always adds 10 points and 15 to the time slider. For both "Good" and "Bad", a voice
    /// clip plays on a 50% roll (Random.Range(0, 2) == 1). Any other string does nothing.
    /// </summary>
    public void SayDialog(string whichDialog)
    {
        if (died == false)
        {
            if (whichDialog == "Good")
            {
                int probability = Random.Range(0, 2);

                if (probability == 1)
                {
                    int i = Random.Range(0, goodDialogs.Length);

                    playerAudioManager.clip = goodDialogs[i];
                    playerAudioManager.Play();
                }

                score.GoUp();

                scoreInGame += 10;

                score10SE.Play();

                timeSlider.value += 15;
            }
            else if (whichDialog == "Bad")
            {
                int probability = Random.Range(0, 2);

                if (probability == 1)
                {
                    int i = Random.Range(0, badDialogs.Length);

                    playerAudioManager.clip = badDialogs[i];
                    playerAudioManager.Play();
                }
            }
        }
    }

    public void GetSliderNew()
    {
        // The animator's "Which" value is one-based (i + 1), while curWhereSliderShouldStop stays
        // zero-based.
        int i = Random.Range(0, whereSliderShouldStop.Length);

        sliderShouldStopThere.SetInteger("Which", i + 1);

        curWhereSliderShouldStop = i;
    }

    public void Died()
    {
        
        died = true;
        
        
        // The died flag is already set in Update. Setting it here again keeps it true when Died is
        // called from elsewhere.
        uiG.ResumeWith();
        uiG.scoreInGame = scoreInGame;
        
    }
}
