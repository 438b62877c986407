/*
 * Makes an eye object copy its target's position, rotation and scale each frame. It also blinks on
 * a self-rescheduling Invoke chain, which pauses while the eye is confused.
 */
using UnityEngine;
public class EyeScript : MonoBehaviour
{
	public Transform target;
	Transform cachedTransform;
	Animator myAnim;
	public float minPelkBetween;
	public float maxPelkBetween;

	public AudioSource blinkSE;
	float pelkTime=5;

	public bool isConfusing;

	// Use this for initialization
	void Start ()
	{
		cachedTransform = transform;
		myAnim = GetComponent<Animator> ();
		Invoke ("PelkTrue", pelkTime);
	}

	// Update is called once per frame
	void Update ()
	{
		cachedTransform.position = new Vector3 (target.position.x, target.position.y ,target.position.z);
		cachedTransform.rotation = target.rotation;
		cachedTransform.localScale = target.localScale;
	}

	void PelkTrue(){
		// Random.Range with ints excludes the top value, so the pitch is 1.0 or 1.1.
		blinkSE.pitch = Random.Range (10, 12) * 0.1f;
		blinkSE.Play ();
		myAnim.SetBool ("pelking", true);
		Invoke ("PelkFalse", 1);
	}

	void PelkFalse(){
	
		myAnim.SetBool ("pelking", false);
		if (!isConfusing) {
			// The next blink waits a random time between the two bounds, and a confused eye
			// schedules none.
			pelkTime = Random.Range (minPelkBetween, maxPelkBetween);
			Invoke ("PelkTrue", pelkTime);
		}
	}

	public void IsConfusing(){
		isConfusing = true;
		myAnim.SetBool ("Confusion", true);
	}

	public void StopConfusing(){
		isConfusing = false;
		myAnim.SetBool ("Confusion", false);	
		// Restarts the chain only when no blink call is pending, so a second chain isn't started.
		if (!IsInvoking ("PelkTrue") && !IsInvoking ("PelkFalse"))
			Invoke ("PelkTrue", pelkTime);
	}
}
