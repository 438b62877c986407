/*
 * Shows a one-time, multi-step tutorial panel for the base game or for one of four mini-games,
 * chosen by LevelType. Start reads that level's completion flag in SecurePlayerPrefs and either
 * opens the panel or stops. Update then copies tutorialLevel into the text and the Animator every
 * frame. OkayButton advances tutorialLevel and starts mini-game setup at some steps. On the last
 * step it stores the flag and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;

public class TutorialScript : MonoBehaviour
{

	public TypeOfLevel LevelType;

	public enum TypeOfLevel
	{
		Base,
		Minigame_1,
		Minigame_2,
		Minigame_3,
		Minigame_4
	}

	public string[] tutorialTexts;

	public Text tutorialText;

	public Animator tutorialPanelAnimator;

	public AudioSource clickSound;

	/// <summary>
	/// One-based step counter. tutorialTexts must hold at least as many entries as the highest
	/// step, because step n reads index n - 1.
	/// </summary>
	public int tutorialLevel = 1;

	[Header ("MiniGame_2")]
	public MiniGame_2_Manager mg2m;

	void Start()
	{

		if (LevelType == TypeOfLevel.Minigame_4) {
			// A flag of 0 means the tutorial is not finished. For Minigame_4 a set flag only
			// returns. The other branches destroy this component, so its Update stops running.
			if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") == 0) {
				tutorialPanelAnimator.gameObject.SetActive(true);
				tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
			} else
				return;
		}
		if (LevelType == TypeOfLevel.Minigame_3) {
			if (SecurePlayerPrefs.GetInt ("MG3_Tutorial") == 0) {
				tutorialPanelAnimator.gameObject.SetActive(true);
				tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
			} else
				Destroy (this);
		}
		if (LevelType == TypeOfLevel.Minigame_2) {
			if (SecurePlayerPrefs.GetInt ("MG2_Tutorial") == 0) {
				tutorialPanelAnimator.gameObject.SetActive(true);
				tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
			} else
				Destroy (this);
		}
		if (LevelType == TypeOfLevel.Minigame_1) {
			if (SecurePlayerPrefs.GetInt ("MG1_Tutorial") == 0) {
				tutorialPanelAnimator.gameObject.SetActive(true);
				tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
			} else
				Destroy (this);
		}
		if (LevelType == TypeOfLevel.Base) {
			if (SecurePlayerPrefs.GetInt ("Game_Tutorial") == 0) {
				tutorialPanelAnimator.gameObject.SetActive(true);
				tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
			} else
				Destroy (this);

		}
	}

	void Update ()
	{
		tutorialText.text = tutorialTexts [(tutorialLevel - 1)];
		tutorialPanelAnimator.SetInteger ("tutorialLevel", tutorialLevel);
	}

	public void OkayButton ()
	{
		clickSound.Play ();
		// The final step differs per level: Base 7, Minigame_1 4, Minigame_2 8, Minigame_3 9,
		// Minigame_4 7. Reaching it saves the flag as 1, so Start skips the tutorial after the
		// reload.
		if (LevelType == TypeOfLevel.Base) {
			if (tutorialLevel == 7) {
				SecurePlayerPrefs.SetInt ("Game_Tutorial", 1);
				Application.LoadLevel (Application.loadedLevel);
			} else
				tutorialLevel += 1;
		} else if (LevelType == TypeOfLevel.Minigame_1) {
			if (tutorialLevel == 4) {
				SecurePlayerPrefs.SetInt ("MG1_Tutorial", 1);
				Application.LoadLevel ("1_MiniGame");
			} else
				tutorialLevel += 1;
		} else if (LevelType == TypeOfLevel.Minigame_2) {
			if (tutorialLevel == 8) {
				SecurePlayerPrefs.SetInt ("MG2_Tutorial", 1);
				Application.LoadLevel ("2_MiniGame");
			} else
				tutorialLevel += 1;
			// This is checked after the increment, so pressing OK on step 2 reveals cooshPoints[1]
			// as step 3 begins.
			if (tutorialLevel == 3) {
				mg2m.cooshPoints[1].SetActive(true);
			}
		} else if (LevelType == TypeOfLevel.Minigame_3) {
			if (tutorialLevel == 9) {
				SecurePlayerPrefs.SetInt ("MG3_Tutorial", 1);
				Application.LoadLevel ("3_MiniGame");
			} else
				tutorialLevel += 1;
			if (tutorialLevel == 3) {
				GetComponent<MiniGame_3_Manager> ().breads [10].gameObject.SetActive (true);
			}
		} else if (LevelType == TypeOfLevel.Minigame_4) {
			if (tutorialLevel == 7) {
				SecurePlayerPrefs.SetInt ("MG4_Tutorial", 1);
				Application.LoadLevel ("4_MiniGame");
			} else
				tutorialLevel += 1;
			if (tutorialLevel == 2) {
				GetComponent<MiniGame_4_Manager> ().requestToMakeObjectAnimation.Play ("ShowAndFallDown");
			}
			if (tutorialLevel == 3) {
				StartCoroutine (GetComponent<MiniGame_4_Manager> ().NeedNewObject ());
			}
		}
	}
}
