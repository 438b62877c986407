/*
 * Plays the GOGOGO animation on GetChange; 0.7 s later it hides the object and clears the flag, so
 * the next activation starts from the normal state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreObjects : MonoBehaviour {

    //Globals
    #region Animator var
    public Animator myAnim;
    #endregion

    #region Build functions
    void Start()
    {
        myAnim = GetComponent<Animator>();
    }
    #endregion

    #region Goes
    public void GetChange()
    {
        myAnim.SetBool("GOGOGO", true);
        Invoke("GetNormal", 0.7F);
    }

    public void GetNormal()
    {
        gameObject.SetActive(false);
        myAnim.SetBool("GOGOGO", false);
    }
    #endregion
}
