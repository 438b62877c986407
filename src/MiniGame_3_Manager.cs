/*
 * Coordinates the bread round. isOiling, toggled by the pan, decides which click works: 1 for raw
 * breads, with the spoon following the cursor, and 0 for ready breads. SetNewBreads reschedules
 * itself to fill empty slots. A ready-bread click starts OkBreadGoFer, a timed kureg sequence that
 * scores 2.5 s later. Score thresholds raise the level, the drain speed and the music pitch, and
 * Died hands the offset score to uiG.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_3_Manager : MonoBehaviour {
    public UIGeneralScript uiG;

    RaycastHit hit;

    public bool died;

    public SpriteRenderer tavaSpriteOnScene;
    public Sprite[] tavaSpritesOnProject;

    public int isOiling;

    public GameObject spoon;

    public Animator kureg;

    public bool isFering;

    public MiniGame_3_Bread[] breads;
    public MiniGame_3_ReadyBread[] readyBreads;

    public GoUpScript scoreObject;
    public Text scoreInGameText;
    public Text coinInGameText;

    public int currentLevel = 1;

    public int scoreInGame = -2369;

    [Header("Audios")]
    public AudioSource backgroundMusic;
    public AudioSource scoreSound;
    public AudioSource diedSound;

    public AudioSource splatSound;
    public AudioSource[] tavaSounds;

    void Start ()
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            return;
        }

        // The speed is stored persistently, so it is reset here to 5 in case a previous round left
        // it at 7.
        SecPlayerPrefs.SecurePlayerPrefs.SetInt("MG3_SliderSpeeds", 5);
        Invoke("SetNewBreads", Random.Range(3f, 5f));
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Indexed by isOiling, so tavaSpritesOnProject needs entries at indices 0 and 1.
        tavaSpriteOnScene.sprite = tavaSpritesOnProject[isOiling];

        if(isOiling == 1)
        {
            spoon.SetActive(true);

            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                spoon.transform.position = new Vector3(hit.point.x, hit.point.y, spoon.transform.position.z);
            }
        }
        else
        {
            spoon.SetActive(false);
        }

        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            return;
        }
	}

    public void SetNewBreads()
    {
        if (died == false)
        {
            // The next wave is scheduled first, so the chain continues whatever happens below and
            // stops only once died is set.
            Invoke("SetNewBreads", Random.Range(3f, 5f));

            // The indices are drawn independently and can repeat. A slot is filled only when both
            // its raw and ready bread are hidden. A wave therefore adds at most currentLevel
            // breads at levels 1–3 and up to four at higher levels. readyBreads must be at least
            // as long as breads.
            int a = Random.Range(0, breads.Length);
            int b = Random.Range(0, breads.Length);
            int c = Random.Range(0, breads.Length);
            int d = Random.Range(0, breads.Length);

            if (breads[a].gameObject.activeSelf == false && readyBreads[a].gameObject.activeSelf == false)
            {
                breads[a].gameObject.SetActive(true);
            }
            if (currentLevel == 1)
            {
                return;
            }
            if (breads[b].gameObject.activeSelf == false && readyBreads[b].gameObject.activeSelf == false)
            {
                breads[b].gameObject.SetActive(true);
            }
            if (currentLevel == 2)
            {
                return;
            }
            if (breads[c].gameObject.activeSelf == false && readyBreads[c].gameObject.activeSelf == false)
            {
                breads[c].gameObject.SetActive(true);
            }
            if (currentLevel == 3)
            {
                return;
            }
            if (breads[d].gameObject.activeSelf == false && readyBreads[d].gameObject.activeSelf == false)
            {
                breads[d].gameObject.SetActive(true);
            }
        }
    }

    public void ChangeOiling()
    {
        if(isOiling == 0)
        {
            isOiling = 1;
            tavaSounds[0].Play();
        }
        else
        {
            isOiling = 0;
            tavaSounds[1].Play();
        }
    }

    public void OkBreadGoFer()
    {
        // isFering blocks further ready-bread clicks until FalsingIsFering clears it, 1.5 s + 1 s
        // later.
        isFering = true;

        kureg.SetBool("OkGo", true);

        Invoke("FalsingKuregAnimation", 1.5f);
    }

    void FalsingKuregAnimation()
    {
        kureg.SetBool("OkGo", false);

        Invoke("FalsingIsFering", 1f);
    }

    void FalsingIsFering()
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            GetComponent<TutorialScript>().tutorialLevel++;
        }

        scoreObject.GoUp();
        scoreInGame = scoreInGame + 10;
        scoreInGameText.text = (scoreInGame + 2369).ToString();

        scoreSound.Play();

        // The level check uses scoreInGame plus uiG.scoreFeak. Because of the else-if, a single
        // scoring can raise the level by at most one step.
        if(scoreInGame + uiG.scoreFeak > 100 && currentLevel == 1)
        {
            currentLevel = 2;
            backgroundMusic.pitch += 0.1f;
        }
        else if(scoreInGame + uiG.scoreFeak > 300 && currentLevel == 2)
        {
            currentLevel = 3;

            SecPlayerPrefs.SecurePlayerPrefs.SetInt("MG3_SliderSpeeds", 7);
            backgroundMusic.pitch += 0.1f;
        }

        isFering = false;
    }

    public void Died()
    {
        diedSound.Play();
        died = true;
        uiG.ResumeWith();
        uiG.scoreInGame = scoreInGame;
    }
}
