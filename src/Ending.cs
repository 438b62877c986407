/*
 * Plays the end-of-run tally. After LetsStart stores the final score, coins and best score, Update
 * steps a state machine that waits, counts each number up from zero over its duration with a tick
 * sound, and waits again before the next one. In the Done state it enables the real buttons and
 * hides the placeholder ones on a UIGeneralScript, or else on a GMScript, and sets Time.timeScale
 * to 0. EndToCounting jumps straight to Done with the final numbers shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Ending : MonoBehaviour {

    public AudioSource countingSound;
    /// <summary>
    /// time is reset to 0 at each stage change, and flow is time divided by the current counting
    /// duration.
    /// </summary>
    private float time, flow; // Zaman deðiþkeni
    /// <summary>
    /// Starts at None, which no case handles, so nothing happens until LetsStart.
    /// </summary>
    private State state;
    /// <summary>
    /// Indexed 0 to 2 for the three stages, so both arrays need at least three entries.
    /// </summary>
    public float[] waitTimes;
    public float[] countingDurations;
    private int finalScore, finalCoins, finalBestScore;

    public Text scoreText, coinsText, bestScoreText;

    private enum State
    {
        None, Wait, CoutingScore, Wait2, CountingCoins, Wait3, CoutingBestScore, Done
    };

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        time += Time.deltaTime;

        switch (state)
        {
            case State.Wait:
                if (time >= waitTimes[0])
                {
                    time = 0;
                    state = State.CoutingScore;
                }
                break;
            case State.CoutingScore:
                // A zero score skips to counting coins without the Wait2 pause.
                if (finalScore == 0) state = State.CountingCoins;
                flow = time / countingDurations[0];

                if (flow >= 1)
                {
                    scoreText.text = finalScore.ToString();
                    time = 0;
                    state = State.Wait2;
                }
                else
                {
                    // Lerps from 0 to the final value: finalScore 200 over a 2 second duration at
                    // time 0.5 gives flow 0.25 and shows 50.
                    int currentScore = Mathf.RoundToInt(Mathf.Lerp(0, finalScore, flow));
                    PlayCountingSound(currentScore);
                    scoreText.text = currentScore.ToString();
                }            
                break;
            case State.Wait2:
                if (time >= waitTimes[1])
                {
                    time = 0;
                    state = State.CountingCoins;
                }
                break;
            case State.CountingCoins:
                // A zero coin count skips straight to Wait3.
                if (finalCoins == 0) state = State.Wait3;
                flow = time / countingDurations[1];

                if (flow >= 1)
                {
                    coinsText.text = finalCoins.ToString();
                    time = 0;
                    state = State.Wait3;
                }
                else
                {
                    int currentCoins = Mathf.RoundToInt(Mathf.Lerp(0, finalCoins, flow));
                    PlayCountingSound(currentCoins);
                    coinsText.text = currentCoins.ToString();
                }   
                break;
            case State.Wait3:
                if (time >= waitTimes[2])
                {
                    time = 0;
                    state = State.CoutingBestScore;
                }
                break;
            case State.CoutingBestScore:
                // A zero best score ends the tally.
                if (finalBestScore == 0) state = State.Done;
                flow = time / countingDurations[2];

                if (flow >= 1)
                {
                    bestScoreText.text = finalBestScore.ToString();
                    time = 0;
                    state = State.Done;
                }
                else
                {
                    int currentBestScore = Mathf.RoundToInt(Mathf.Lerp(0, finalBestScore, flow));
                    PlayCountingSound(currentBestScore);
                    bestScoreText.text = currentBestScore.ToString();
                }
                break;
            case State.Done:
                // UIGeneralScript takes priority, and GMScript is used only when none is found.
                // Each button pair shares an index, so feakButton must be as long as realyButtons.
                if(FindObjectOfType<UIGeneralScript>())
                {
                    UIGeneralScript uigs = FindObjectOfType<UIGeneralScript>();
                    for (int i = 0; i < uigs.realyButtons.Length; i++)
                    {
                        uigs.realyButtons[i].SetActive(true);
                        uigs.feakButton[i].SetActive(false);
                    }
                }
                else if(FindObjectOfType<GMScript>())
                {
                    GMScript gms = FindObjectOfType<GMScript>();
                    for (int i = 0; i < gms.realyButtons.Length; i++)
                    {
                        gms.realyButtons[i].SetActive(true);
                        gms.feakButton[i].SetActive(false);
                    }
                }
                // Runs on every Done frame. With timeScale at 0, Time.deltaTime becomes 0, so time
                // stops growing.
                Time.timeScale = 0;
                break;
        }

    }

    public void PlayCountingSound(float pitch)
    {
        countingSound.PlayOneShot(countingSound.clip);
    }

    public void LetsStart(int score, int coins, int bestScore)
    {
        finalScore = score;
        finalCoins = coins;
        finalBestScore = bestScore;
        time = 0;
        state = State.Wait;
    }

    /// <summary>
    /// Lets a caller skip the tally: the texts get their final values and the next Update runs the
    /// Done case.
    /// </summary>
    public void EndToCounting()
    {
        state = State.Done;
        coinsText.text = finalCoins.ToString();
        scoreText.text = finalScore.ToString();
        bestScoreText.text = finalBestScore.ToString();
    }
}
