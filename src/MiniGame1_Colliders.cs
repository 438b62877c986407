/*
 * Sorts each object that enters this trigger by the colliderType string set on the object. A
 * "Minigame1_Brick" that lands in the "WheelBarrow" collider plays the barrow animation and sound
 * and reports "Good" to the brick manager, which adds score and time. One that lands in an
 * "OtherColliders" collider reports "Bad".
 */
using UnityEngine;

public class MiniGame1_Colliders : MonoBehaviour {

    public MiniGame_1_Brick minigameManager;
    private Animation animCom;

    public string colliderType = "";

    public AudioSource brickFallSE;

    private void Awake()
    {
        minigameManager = FindObjectOfType<MiniGame_1_Brick>();
        animCom = gameObject.GetComponent<Animation>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Handled bricks are deactivated so the pooler can hand them out again. Once the round is
        // over, anything that enters is hidden whatever its tag, and nothing is scored.
        if(minigameManager.died == false)
        {
            if (colliderType == "WheelBarrow" && other.gameObject.tag == "Minigame1_Brick")
            {
                animCom.Play("WheelBorrowAnimation");
                brickFallSE.Play();
                minigameManager.SayDialog("Good");
                other.gameObject.SetActive(false);
            }
            else if (colliderType == "OtherColliders" && other.gameObject.tag == "Minigame1_Brick")
            {
                minigameManager.SayDialog("Bad");
                other.gameObject.SetActive(false);
            }
        }
        else
        {
            other.gameObject.SetActive(false);
        }
    }

    void FalseOther(GameObject other)
    {
        other.gameObject.SetActive(false);
    }
}
