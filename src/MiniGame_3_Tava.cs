/*
 * Clicking the pan toggles oiling mode through the manager. In the tutorial it works only at steps
 * 4 and 6, and it advances the step each time.
 */
using UnityEngine;

public class MiniGame_3_Tava : MonoBehaviour {
    public MiniGame_3_Manager mg3m;

    void OnMouseDown()
    {
        if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG3_Tutorial") == 0)
        {
            if(mg3m.gameObject.GetComponent<TutorialScript>().tutorialLevel == 4 || mg3m.gameObject.GetComponent<TutorialScript>().tutorialLevel == 6)
            {
                mg3m.ChangeOiling();
                mg3m.gameObject.GetComponent<TutorialScript>().tutorialLevel++;
            }

            return;
        }

        mg3m.ChangeOiling();
    }
}
