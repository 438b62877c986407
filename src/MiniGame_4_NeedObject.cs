/*
 * Represents one need slot that asks for a single item index and writes it to the
 * Tahta_Column_N_Is or Tool_Column_N_Is PlayerPrefs key for its column, where
 * MiniGame_4_MovingButton looks it up. When a moving button with the same index touches it, the
 * slot recolors, removes the button and counts down the manager's allNeedAmount, which ends the
 * round at zero.
 */
using UnityEngine;
using SecPlayerPrefs;

public class MiniGame_4_NeedObject : MonoBehaviour {

	public MiniGame_4_Manager mg4m;
	public enum TypeOfNeedding {tahta,tool};
	public TypeOfNeedding needType;

	/// <summary>
	/// aColors[1] is the waiting look set on enable; aColors[0] is the filled look set on a match.
	/// </summary>
	public Color[] aColors;
	public Sprite[] tahtaSprites;
	public SpriteRenderer insideTahtaObject;


	public int tahtaNumberThatINeed;
	[HideInInspector]
	public int spawnedObjectRandom; //Datelerden Sonra Gelecek Insideobject

	void OnEnable(){

		gameObject.GetComponent<SpriteRenderer> ().color = aColors [1];
		mg4m = FindObjectOfType<MiniGame_4_Manager> ();

	}

	public void SetFromNew(int whichNumberInColumn){

		if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") == 0) {

			spawnedObjectRandom = 0;
			insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
			PlayerPrefs.SetInt ("Tahta_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);

		} else {

			// Outside the tutorial the index is random, but the FilledTahtaNeed_ flag keeps it
			// unique within the round.
			spawnedObjectRandom = Random.Range (0, tahtaSprites.Length);

			if (PlayerPrefs.GetInt ("FilledTahtaNeed_" + "" + spawnedObjectRandom) == 0) {
				PlayerPrefs.SetInt ("FilledTahtaNeed_" + "" + spawnedObjectRandom, 1);
				insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
				PlayerPrefs.SetInt ("Tahta_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);
			} else {

				// Probes forward cyclically: with 5 sprites and 3 taken, it tries 4, then 0, 1, 2
				// and 3; if every index is taken, no column key is written and the sprite stays as
				// before.
				for (int i = 0; i < tahtaSprites.Length; i++) {

					spawnedObjectRandom = (spawnedObjectRandom + 1) % tahtaSprites.Length;

					if (PlayerPrefs.GetInt ("FilledTahtaNeed_" + "" + spawnedObjectRandom) == 0) {
						PlayerPrefs.SetInt ("FilledTahtaNeed_" + "" + spawnedObjectRandom, 1);
						insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
						PlayerPrefs.SetInt ("Tahta_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as SetFromNew but for tool slots, with separate Filled and Column keys and the same
	/// tahtaSprites array.
	/// </summary>
	public void SetToolFromNew(int whichNumberInColumn){

		if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") == 0) {

			spawnedObjectRandom = 0;
			insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
			PlayerPrefs.SetInt ("Tool_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);

		} else {

			spawnedObjectRandom = Random.Range (0, tahtaSprites.Length);

			if (PlayerPrefs.GetInt ("FilledToolNeed_" + "" + spawnedObjectRandom) == 0) {
				PlayerPrefs.SetInt ("FilledToolNeed_" + "" + spawnedObjectRandom, 1);
				insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
				PlayerPrefs.SetInt ("Tool_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);
			} else {

				for (int i = 0; i < tahtaSprites.Length; i++) {

					spawnedObjectRandom = (spawnedObjectRandom + 1) % tahtaSprites.Length;

					if (PlayerPrefs.GetInt ("FilledToolNeed_" + "" + spawnedObjectRandom) == 0) {
						PlayerPrefs.SetInt ("FilledToolNeed_" + "" + spawnedObjectRandom, 1);
						insideTahtaObject.sprite = tahtaSprites [spawnedObjectRandom];
						PlayerPrefs.SetInt ("Tool_Column_" + "" + whichNumberInColumn + "_Is", spawnedObjectRandom);
						break;
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){

		// Matching is by index alone.
		if (other.gameObject.GetComponent<MiniGame_4_MovingButton>().spawnedObjectRandom == spawnedObjectRandom) {

			mg4m.collideSucces.Play ();

			other.gameObject.SetActive (false);
			gameObject.GetComponent<SpriteRenderer> ().color = aColors [0];

			insideTahtaObject.color = aColors [1];

			// For example, with 3 slots the first two hits take the count to 2 and then 1; the
			// third takes it to 0 and starts the next round.
			if (mg4m.allNeedAmount != 1) {
				mg4m.allNeedAmount--;
			} else {
				mg4m.allNeedAmount--;
				mg4m.OnMissionComplete ();
			}
		}

	}

}
