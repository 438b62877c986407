/*
 * A raw bread whose slider drains at the MG3_SliderSpeeds rate, ending the round when it falls
 * below 1. Clicking it while the pan is in oiling mode (isOiling == 1) refills its slider, starts
 * the ready bread in its slot and hides the raw bread.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_3_Bread : MonoBehaviour {
    public MiniGame_3_Manager mg3m;

    public Slider thisBreadSider;

    public GameObject readyBread;
    MiniGame_3_ReadyBread readyBreadComponent;

	// Use this for initialization
	void Start ()
    {
        readyBreadComponent = readyBread.GetComponent<MiniGame_3_ReadyBread>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            // The tutorial drains slowly and never triggers death.
            thisBreadSider.value -= 2 * Time.deltaTime;
            return;
        }

        // The rate is 5 per second, or 7 from level 3 on, as set by MiniGame_3_Manager.
        thisBreadSider.value -= (SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_SliderSpeeds")) * Time.deltaTime;

        if(thisBreadSider.value < 1 && mg3m.died == false)
        {
            mg3m.Died();
        }
	}

    void OnMouseDown()
    {
        // The value > 0 check refuses clicks on a bread whose slider has already emptied.
        if(mg3m.isOiling == 1 && thisBreadSider.value > 0 && mg3m.died == false)
        {
            mg3m.splatSound.Play();

            thisBreadSider.value = 100;
            readyBreadComponent.Starting();
            gameObject.SetActive(false);

            if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
            {
                mg3m.gameObject.GetComponent<TutorialScript>().tutorialLevel += 1;
            }
        }
    }

    public void Starting()
    {
        thisBreadSider.value = 100;
        gameObject.SetActive(true);
        thisBreadSider.value = 100;
    }
}
