/*
 * The boss's friend. His animator follows startDialog, which PatronScript sets every frame while
 * the two talk, and Randomize gives him a new pose when such a dialog starts. ThrowBallon, the
 * level's balloon button, sends up the balloon when none is up; BallonScript clears isBalloning
 * when its explosion ends.
 */
using UnityEngine;

public class FriendScript : MonoBehaviour {

	public bool startDialog;
	public bool isBalloning;
	public GameObject ballon;

	[HideInInspector]
	public Animator myAnim;

	GMScript gameManager;

	void Awake () {
		myAnim = GetComponent<Animator> ();
		gameManager = FindObjectOfType<GMScript> ();
	}

	void Update () {
		myAnim.SetBool ("Dialoging", startDialog);
	}

	public void Randomize () {
		myAnim.SetFloat ("Blend", Random.Range (0, 1F));
	}

	public void ThrowBallon () {
		if (!isBalloning) {
			gameManager.partabingSE.Play ();
			isBalloning = true;
			ballon.SetActive (true);
		}
	}
}
