/*
 * Each socket point shows a requested voltage, chosen at random from voltajNumbers every time it
 * is enabled. A click clears the point only if the manager's current voltage, published as
 * PlayerPrefs "V", matches. On a match it plays the success sound, shows the score popup, calls
 * SetScore and deactivates itself, so ActiveACooshPoint can enable it again.
 */
using UnityEngine;

public class MiniGame_2_CooshPoint : MonoBehaviour {
    public TextMesh voltajRequestText;

    public int[] voltajNumbers;
    public int a;

    public GoUpScript scoreObject;

    MiniGame_2_Manager mg2m;

	void Start () {
        mg2m = FindObjectOfType<MiniGame_2_Manager>();
    }
	
	void Update () {

	}

    void OnEnable()
    {
        if (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
        {
            // The tutorial always requests voltajNumbers[1], so the scripted steps stay the same
            // every run.
            voltajRequestText.text = voltajNumbers[1].ToString();

            return;
        }

        a = Random.Range(0, voltajNumbers.Length);

        voltajRequestText.text = voltajNumbers[a].ToString();
    }

    void OnMouseDown()
    {
        if (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
        {
            // A tutorial click counts only at step 6, which ChangeVoltaj reaches after setting the
            // voltage to 2.
            if(mg2m.gameObject.GetComponent<TutorialScript>().tutorialLevel == 6)
            {
                mg2m.gameObject.GetComponent<TutorialScript>().tutorialLevel = 7;

                mg2m.clickedSucces.Play();
                scoreObject.GoUp();
                mg2m.SetScore();

                gameObject.SetActive(false);
            }

            return;
        }

        // voltajNumbers[a] / 100 is integer division, so it truncates before RoundToInt. For
        // example, 220 becomes 2 and matches V = 2, and 99 becomes 0, which no value from 1 to 6
        // can match.
        if (PlayerPrefs.GetInt("V") == Mathf.RoundToInt((voltajNumbers[a] / 100)))
        {
            mg2m.clickedSucces.Play();
            scoreObject.GoUp();
            mg2m.SetScore();

            gameObject.SetActive(false);
        }
        else
        {
            mg2m.clickedFailed.Play();
        }
    }

    public void Hitted()
    {

    }
}
