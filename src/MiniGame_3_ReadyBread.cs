/*
 * The baked stage of a bread slot. Starting refills and shows it, and its slider drains at the
 * same rate as the raw bread, ending the round when it falls below 1. A click works only outside
 * oiling mode and while no kureg sequence is running. It starts OkBreadGoFer and hides the bread,
 * which frees the slot for SetNewBreads.
 */
using UnityEngine;
using UnityEngine.UI;


public class MiniGame_3_ReadyBread : MonoBehaviour {
    public MiniGame_3_Manager mg3m;

    public Slider thisBreadSider;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            thisBreadSider.value -= 2 * Time.deltaTime;
            return;
        }

        // MG3_SliderSpeeds is 5 per second, or 7 from level 3 on.
        thisBreadSider.value -= (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_SliderSpeeds")) * Time.deltaTime;

        if (thisBreadSider.value < 1 && mg3m.died == false)
        {
            mg3m.Died();
        }
    }

    public void Starting()
    {
        thisBreadSider.value = 100;
        gameObject.SetActive(true);
    }

    void OnMouseDown()
    {
        // isFering allows one bread on the kureg at a time. Clicks during the 2.5 s sequence are
        // ignored.
        if (mg3m.isOiling == 0 && thisBreadSider.value > 0 && mg3m.isFering == false && mg3m.died == false)
        {
            mg3m.OkBreadGoFer();

            thisBreadSider.value = 100;
            gameObject.SetActive(false);

            if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
            {
                mg3m.gameObject.GetComponent<TutorialScript>().tutorialLevel += 1;
            }
        }
    }
}
