/*
 * Runs the socket round. ChangeVoltaj cycles the current voltage from 1 to 6 and publishes it
 * through PlayerPrefs "V" for MiniGame_2_CooshPoint to compare. ActiveACooshPoint reschedules
 * itself to enable random points. Update drains the time slider faster as level time grows.
 * SetScore adds points and time for each correct click. When time runs out, Died hands the offset
 * score to uiG.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_2_Manager : MonoBehaviour
{
    public UIGeneralScript uiG;

    [Header("Costum")]
    public Sprite[] MG2Hands;
    public SpriteRenderer jafarHand;

    [Header("Audios")]
    public AudioSource scoreSound;
    public AudioSource changeVoltaj;
    public AudioSource clickedSucces;
    public AudioSource clickedFailed;

    [Header("MiniGame 2")]
    public GameObject[] cooshPoints;
    public Animator voltajShower;
    public int curVoltaj = 1;

    [HideInInspector]
    public bool died;

    public float time;
    public float speedOfTimeSlider;

    public Slider timeSlider;
    public Animator timeSliderAnimator;
    public Text scoreInGameText;

    public int scoreInGame = -2369;

    void Start()
    {
        // "Costum_Current" is read as one-based, so it must be at least 1 and at most
        // MG2Hands.Length.
        jafarHand.sprite = MG2Hands[SecPlayerPrefs.SecurePlayerPrefs.GetInt("Costum_Current") - 1];

        // The voltage is published before any point can be clicked, so checks start against the
        // value 1.
        PlayerPrefs.SetInt("V", curVoltaj);

        timeSliderAnimator = timeSlider.GetComponent<Animator>();

        if (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
        {
            return;
        }

        // In the tutorial nothing is spawned automatically, and the timer does not drain.
        Invoke("ActiveACooshPoint", Random.Range(1f, 2f));
    }
	
	void Update ()
    {
        timeSliderAnimator.SetBool("Died", died);
        timeSliderAnimator.SetFloat("KhastegiValue", timeSlider.value);

        if (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
        {
            return;
        }

        // The drain rate rises in 10 s bands and stays at 4.1 after 110 s. At exact boundaries
        // such as 10 or 20, no branch matches and the previous speed is kept.
        if (Time.timeSinceLevelLoad < 10)
        {
            speedOfTimeSlider = 1;
        } 
        else if (Time.timeSinceLevelLoad > 10 && Time.timeSinceLevelLoad < 20)
        {
            speedOfTimeSlider = 1.5f;
        }
        else if (Time.timeSinceLevelLoad > 20 && Time.timeSinceLevelLoad < 30)
        {
            speedOfTimeSlider = 2f;
        }
        else if (Time.timeSinceLevelLoad > 30 && Time.timeSinceLevelLoad < 40)
        {
            speedOfTimeSlider = 2.3f;
        }
        else if (Time.timeSinceLevelLoad > 40 && Time.timeSinceLevelLoad < 50)
        {
            speedOfTimeSlider = 2.5f;
        }
        else if (Time.timeSinceLevelLoad > 50 && Time.timeSinceLevelLoad < 60)
        {
            speedOfTimeSlider = 2.7f;
        }
        else if (Time.timeSinceLevelLoad > 60 && Time.timeSinceLevelLoad < 70)
        {
            speedOfTimeSlider = 3f;
        }
        else if (Time.timeSinceLevelLoad > 70 && Time.timeSinceLevelLoad < 80)
        {
            speedOfTimeSlider = 3.3f;
        }
        else if (Time.timeSinceLevelLoad > 80 && Time.timeSinceLevelLoad < 90)
        {
            speedOfTimeSlider = 3.6f;
        }
        else if (Time.timeSinceLevelLoad > 90 && Time.timeSinceLevelLoad < 100)
        {
            speedOfTimeSlider = 3.9f;
        }
        else if (Time.timeSinceLevelLoad > 100 && Time.timeSinceLevelLoad < 110)
        {
            speedOfTimeSlider = 4.1f;
        }

        // The slider loses speedOfTimeSlider * 3 per second. For example, 25 s in the speed is 2,
        // so it drains 6 per second, and each correct click restores 15.
        timeSlider.value -= (speedOfTimeSlider * 3) * Time.deltaTime;

        if (timeSlider.value < 1 && died == false)
        {
            uiG.diedSound.Play();
            died = true;
            // The died flag stops repeats. After death Update keeps draining the slider, but this
            // check cannot fire again.
            Invoke("Died", 0.5f);
        }
    }

    //Change Voltaj
    public void ChangeVoltaj(int o)
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
        {
            // In the tutorial only "up" at step 5 works. It sets the voltage to 2, which the
            // tutorial point then accepts at step 6.
            if(o == 1 && GetComponent<TutorialScript>().tutorialLevel == 5)
            {
                curVoltaj = 2;
                PlayerPrefs.SetInt("V", curVoltaj);
                voltajShower.SetInteger("CurVoltaj", curVoltaj);

                GetComponent<TutorialScript>().tutorialLevel = 6;
            }
            return;
        }

        changeVoltaj.Play();

        // A value of 0 steps down and wraps from 1 to 6. A value of 1 steps up and wraps from 6 to
        // 1. Any other value only plays the sound and republishes the current voltage.
        if (o == 0)
        {
            if (curVoltaj == 1)
            {
                curVoltaj = 6;
            }
            else
            {
                curVoltaj -= 1;
            }
        }

        if (o == 1)
        {
            if (curVoltaj == 6)
            {
                curVoltaj = 1;
            }
            else
            {
                curVoltaj += 1;
            }
        }

        PlayerPrefs.SetInt("V", curVoltaj);
        voltajShower.SetInteger("CurVoltaj", curVoltaj);
    }

    public void ActiveACooshPoint()
    {
        if (died == false)
        {
            // If the chosen point is already active, this tick adds nothing. The chain reschedules
            // itself every 0.5–1 s until died is set.
            int a = Random.Range(0, cooshPoints.Length);

            if (cooshPoints[a].gameObject.activeSelf == false)
            {
                cooshPoints[a].gameObject.SetActive(true);
            }

            Invoke("ActiveACooshPoint", Random.Range(0.5f, 1f));
        }
    }

    public void SetScore()
    {
        scoreSound.Play();

        timeSlider.value += 15;

        scoreInGame = scoreInGame + 10;
        // The display adds back 2369, so it starts at 0 and rises 10 per correct click.
        scoreInGameText.text = (scoreInGame + 2369).ToString();
    }

    public void Died()
    {
        died = true;
        uiG.ResumeWith();
        uiG.scoreInGame = scoreInGame;
    }
}
