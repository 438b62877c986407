/*
 * Shows the chosen glasses, hat and full-costume texture on the character. On Start it seeds and
 * loads the saved choices in SecurePlayerPrefs, and the shop previews unsaved choices by setting
 * the cur fields.
 */
using UnityEngine;
using UnityEngine.UI;

using SecPlayerPrefs;
public class CostumSetting : MonoBehaviour
{
	[Header("Glasses")]
	public int curGlasses=0;
	public GameObject[] characterGlasses;
	public GameObject characterEyes;
	[Header("Hats")]
	public int curHats=0;
	public GameObject[] characterHats;
	[Header("Full Costums")]
	public  Material jafarMat;
	public  int curFullCostum=1;
	public Texture[] characterCostumTextures;
	// Use this for initialization
	void Start ()
	{
		// Marks IDs 0 and 1 of both glasses and hats as owned on every start.
		SecurePlayerPrefs.SetInt ("Glasses0", 1);
		SecurePlayerPrefs.SetInt ("Hats0", 1);
		SecurePlayerPrefs.SetInt ("Glasses1", 1);
		SecurePlayerPrefs.SetInt ("Hats1", 1);
		if (SecurePlayerPrefs.HasKey ("Glasses")) {

			curGlasses = SecurePlayerPrefs.GetInt ("Glasses");

		} else {
			
			SecurePlayerPrefs.SetInt ("Glasses", 1);
			curGlasses = 1;
		}

		if (SecurePlayerPrefs.HasKey ("Hats")) {

			curHats = SecurePlayerPrefs.GetInt ("Hats");

		} else {

			SecurePlayerPrefs.SetInt ("Hats", 1);
			curHats = 1;
		}

		if (SecurePlayerPrefs.HasKey ("Costum_Current")) {

			curFullCostum = SecurePlayerPrefs.GetInt ("Costum_Current");

		} else {

			SecurePlayerPrefs.SetInt ("Costum_Current", 1);
			curFullCostum = 1;
		}
		ReloadGlassesAndHats ();
	}

	/// <summary>
	/// Drops any shop preview by reloading the saved choices.
	/// </summary>
	public void ExitFromCostumMenu()
	{
		curGlasses = SecurePlayerPrefs.GetInt ("Glasses");
		curHats = SecurePlayerPrefs.GetInt ("Hats");
		curFullCostum = SecurePlayerPrefs.GetInt ("Costum_Current");
		ReloadGlassesAndHats ();
	}

	/// <summary>
	/// All three values are 1-based, and 0 means none for glasses and hats. Glasses 0 shows the
	/// bare eyes instead.
	/// </summary>
	public void ReloadGlassesAndHats()
	{

		// Setting mainTexture changes the shared material, so every renderer using jafarMat shows
		// the costume.
		jafarMat.mainTexture = characterCostumTextures [curFullCostum-1];
			for (int i = 0; i < characterGlasses.Length; i++) {
	
				characterGlasses [i].SetActive (false);
			}

			if (curGlasses != 0) {
				characterEyes.SetActive (false);
				characterGlasses [curGlasses - 1].SetActive (true);
			} else {
			characterEyes.SetActive (true);
			}

			for (int i = 0; i < characterHats.Length; i++) {

				characterHats [i].SetActive (false);
			}

			if (curHats != 0) {
				characterHats [curHats - 1].SetActive (true);

			}
	}
}
