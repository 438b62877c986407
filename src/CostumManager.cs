/*
 * Runs the costume shop for glasses, hats and full costumes, keeping what is owned, the current
 * choice and the coins in SecurePlayerPrefs. Each Buy method takes a 1-based item ID. A first
 * click on an unowned item only previews it through the CostumSetting on the same object and arms
 * a per-category flag. A second click on that same item buys it if the coins are enough, and a
 * click on an owned item just selects it. After each change, SetSelectedImage redraws the markers
 * and price tags from the stored keys, and SelectAGroup switches which category panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;
public class CostumManager : MonoBehaviour
{
	public int currentCostum=1;
	public bool isMG2;
	public MainMenuManger mmm;
	public Material jafarMat;
	/// <summary>
	/// Default ownership flags: the first full costume starts owned and the second and third do
	/// not. Start overwrites them from storage.
	/// </summary>
	public int isFreeCostum_2=0;
	public int isFreeCostum_3=0;
	public int isFreeCostum_1=1;
	public Texture[] textures;
	public GameObject[] levelLocks;
	public bool playerIsTestedThisCostum;
	public CostumSetting costumSettingObject;
	[Header("Errors")]
	public GameObject clickAgainError;
	[Header("Checking")]
	public bool[] checkingGlasses;
	public bool[] checkingHats;
	public bool[] checkingFullCostums;
	[Header("Cost")]
	public int[] costOfGlasses;
	public GameObject[] costTextOfGlasses;
	public int[] costOfHats;
	public GameObject[] costTextOfHats;
	public int[] costOfFullCostum;
	public GameObject[] costTextOfFullCostum;
	[Header("Selected Images")]
	public GameObject[] glassesSelectedImages;
	public GameObject[] hatsSelectedImages;
	public GameObject[] fullCostumSelectedImages;
	public GameObject[] groupButtonSelected;
	[Header("Message")]
	public GameObject[] messageTexts;

	/// <summary>
	/// Every price is divided by this value with integer division before it is checked or deducted,
	/// so a cost of 250 with feak 2 charges 125.
	/// </summary>
	public int feak;
	/// <summary>
	/// 1-based index of the shown category, written by SelectAGroup.
	/// </summary>
	public int selectWhich;
	public GameObject[] whichGroup;
	public GameObject[] whichGroupText;
	// Use this for initialization
	void Start ()
	{

		costumSettingObject = GetComponent<CostumSetting> ();
		for (int i = 0; i < messageTexts.Length; i++) {

			messageTexts [i].SetActive (false);

		}

		messageTexts [0].SetActive (true);

		// The loop is bounded by whichGroup, so groupButtonSelected needs at least as many
		// entries. Every panel starts hidden until SelectAGroup runs.
		for (int i = 0; i < whichGroup.Length; i++) {
			
			groupButtonSelected [i].SetActive (false);
			whichGroup [i].SetActive (false);
		}

		// A missing key is written with its default and then read back, so the field and storage
		// agree. Only the first costume defaults to owned.
		if (SecurePlayerPrefs.HasKey ("Costum_1_Free")) {

			isFreeCostum_1 = SecurePlayerPrefs.GetInt ("Costum_1_Free");

		} else {

			SecurePlayerPrefs.SetInt ("Costum_1_Free", 1);
			isFreeCostum_1 = SecurePlayerPrefs.GetInt ("Costum_1_Free");
		}

		if (SecurePlayerPrefs.HasKey ("Costum_2_Free")) {

			isFreeCostum_2 = SecurePlayerPrefs.GetInt ("Costum_2_Free");

		} else {

			SecurePlayerPrefs.SetInt ("Costum_2_Free", 0);
			isFreeCostum_2 = SecurePlayerPrefs.GetInt ("Costum_2_Free");

		}

		if (SecurePlayerPrefs.HasKey ("Costum_3_Free")) {

			isFreeCostum_3 = SecurePlayerPrefs.GetInt ("Costum_3_Free");

		} else {

			SecurePlayerPrefs.SetInt ("Costum_3_Free", 0);
			isFreeCostum_3 = SecurePlayerPrefs.GetInt ("Costum_3_Free");

		}

		SetSelectedImage ();
	}

	/// <summary>
	/// Rebuilds the shop markers from storage: price tags of owned items are hidden, every
	/// selection marker is cleared, and then the stored current full costume, glasses and hat are
	/// marked. It reads "Costum_Current", "Glasses" and "Hats", which CostumSetting.Start writes
	/// when they are missing.
	/// </summary>
	public void SetSelectedImage()
	{
		


		for (int i = 0; i < fullCostumSelectedImages.Length; i++)
		{
			
			// Full costume N counts as owned when "Costum_N_Free" is 1, with index i mapping to N
			// = i + 1.
			if (SecurePlayerPrefs.GetInt ("Costum_" + (i + 1).ToString() + "_Free") == 1) {
			
				costTextOfFullCostum [i].SetActive (false);
			}
			fullCostumSelectedImages [i].SetActive (false);
		}
		// The stored costume number is 1-based, so costume 2 lights the marker at index 1.
		fullCostumSelectedImages [SecurePlayerPrefs.GetInt ("Costum_Current") - 1].SetActive (true);


		for (int i = 0; i < glassesSelectedImages.Length; i++) {

			if (SecurePlayerPrefs.GetInt ("Glasses"+ (i+1).ToString ()) == 1) {

				costTextOfGlasses [i].SetActive (false);

			}

			glassesSelectedImages [i].SetActive (false);

			// Hats share this loop's index, so the hat arrays need at least as many entries as
			// glassesSelectedImages.
			if (SecurePlayerPrefs.GetInt ("Hats"+ (i+1).ToString ()) == 1) {

				costTextOfHats [i].SetActive (false);

			}

			hatsSelectedImages [i].SetActive (false);

		}


			glassesSelectedImages [SecurePlayerPrefs.GetInt ("Glasses")].SetActive (true);

			hatsSelectedImages [SecurePlayerPrefs.GetInt ("Hats")].SetActive (true);

		}

	/// <summary>
	/// glassesID is 1-based. Ownership is stored under "Glasses" plus the ID, and the current
	/// choice under "Glasses".
	/// </summary>
	public void BuyGlasses(int glassesID)
	{
		if (SecurePlayerPrefs.GetInt ("Glasses" + glassesID.ToString ()) == 0) {

			// First click on an unowned pair. All flags are cleared before this one is set, so
			// only one pair per category stays armed, and the character previews it without
			// saving.
			if (!checkingGlasses [glassesID - 1]) {

				for (int i = 0; i < messageTexts.Length; i++) {

					messageTexts [i].SetActive (false);

				}

				messageTexts [1].SetActive (true);

				mmm.clickSE [0].Play ();

				for (int i = 0; i < checkingGlasses.Length; i++) {

					checkingGlasses [i] = false;
				}

				checkingGlasses [glassesID - 1] = true;
				costumSettingObject.curGlasses = glassesID;
				costumSettingObject.ReloadGlassesAndHats ();

				// Prompts the player to click again to confirm the purchase.
				clickAgainError.SetActive (true);
			} else {
				
				// Second click on the armed pair. The check adds mmm.coinFeak to the stored coins
				// and compares against cost divided by feak. For example, 90 stored plus 10
				// against a cost of 200 with feak 2 passes, since 100 >= 100.
				if (SecurePlayerPrefs.GetInt ("PlayerCoin") + mmm.coinFeak >= costOfGlasses [glassesID - 1]/feak) {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [2].SetActive (true);

					mmm.buySucces.Play ();
					SecurePlayerPrefs.SetInt ("Glasses" + glassesID.ToString (), 1);
					// The deduction comes only from the stored coins. The label then shows the new
					// stored amount plus coinFeak.
					SecurePlayerPrefs.SetInt ("PlayerCoin", (SecurePlayerPrefs.GetInt ("PlayerCoin")) - costOfGlasses [glassesID - 1]/feak);
					mmm.playerCoin = (SecurePlayerPrefs.GetInt ("PlayerCoin"));
					mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString ();
					// The bought pair becomes the current selection straight away.
					SecurePlayerPrefs.SetInt ("Glasses", glassesID);

					SetSelectedImage ();

				} else {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [3].SetActive (true);
					mmm.clickSE [2].Play ();

					// Not enough coins: the flags are disarmed and the preview falls back to the
					// saved pair before the menu moves to the coin shop.
					for (int i = 0; i < checkingGlasses.Length; i++) {

						checkingGlasses [i] = false;
					}

					costumSettingObject.curGlasses = SecurePlayerPrefs.GetInt ("Glasses");
					costumSettingObject.ReloadGlassesAndHats ();
					mmm.ClickButton ("BackCostumButton");
					mmm.ClickButton ("BuyingCoinButton");

				}
			}

		} else {

			// Already owned: there is no charge, and the pair is simply stored and shown as
			// current.
			for (int i = 0; i < messageTexts.Length; i++) {

				messageTexts [i].SetActive (false);

			}

			messageTexts [4].SetActive (true);
			mmm.clickSE [1].Play ();
			SecurePlayerPrefs.SetInt ("Glasses", glassesID);
			costumSettingObject.curGlasses = glassesID;
			costumSettingObject.ReloadGlassesAndHats ();

			SetSelectedImage ();

		}
	}

	/// <summary>
	/// Follows the same flow as BuyGlasses, using "Hats" plus the ID for ownership, "Hats" for the
	/// current choice, and checkingHats.
	/// </summary>
	public void BuyHats(int hatsID)
	{
		if (SecurePlayerPrefs.GetInt ("Hats" + hatsID.ToString ()) == 0) {

			if (!checkingHats [hatsID - 1]) {

				for (int i = 0; i < messageTexts.Length; i++) {

					messageTexts [i].SetActive (false);

				}

				messageTexts [1].SetActive (true);
				mmm.clickSE [0].Play ();
				for (int i = 0; i < checkingHats.Length; i++) {

					checkingHats [i] = false;
				}

				checkingHats [hatsID - 1] = true;
				costumSettingObject.curHats = hatsID;
				costumSettingObject.ReloadGlassesAndHats ();

				clickAgainError.SetActive (true);
			} else {

				if (SecurePlayerPrefs.GetInt ("PlayerCoin") + mmm.coinFeak >= costOfHats [hatsID - 1]/feak) {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [2].SetActive (true);
					mmm.buySucces.Play ();
					SecurePlayerPrefs.SetInt ("Hats" + hatsID.ToString (), 1);
					SecurePlayerPrefs.SetInt ("PlayerCoin", (SecurePlayerPrefs.GetInt ("PlayerCoin")) - costOfHats [hatsID - 1]/feak);
					mmm.playerCoin = (SecurePlayerPrefs.GetInt ("PlayerCoin"));
					mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString ();
					SecurePlayerPrefs.SetInt ("Hats", hatsID);

					SetSelectedImage ();

				} else {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [3].SetActive (true);
					mmm.clickSE [2].Play ();
				
					for (int i = 0; i < checkingHats.Length; i++) {

						checkingHats [i] = false;
					}

					costumSettingObject.curHats = SecurePlayerPrefs.GetInt ("Hats");
					costumSettingObject.ReloadGlassesAndHats ();
					mmm.ClickButton ("BackCostumButton");
					mmm.ClickButton ("BuyingCoinButton");

				}					
			}

		} else {

			for (int i = 0; i < messageTexts.Length; i++) {

				messageTexts [i].SetActive (false);

			}

			messageTexts [4].SetActive (true);
			mmm.clickSE [1].Play ();
			SecurePlayerPrefs.SetInt ("Hats", hatsID);
			costumSettingObject.curHats = hatsID;
			costumSettingObject.ReloadGlassesAndHats ();

			SetSelectedImage ();

		}

	}

	/// <summary>
	/// Follows the same flow as BuyGlasses, but ownership is "Costum_N_Free" and the current choice
	/// is "Costum_Current". The preview swaps the character texture.
	/// </summary>
	public void BuyFullCostum(int fullCostumID)
	{
		if (SecurePlayerPrefs.GetInt ("Costum_" + fullCostumID.ToString () + "_Free") == 0) {

			if (!checkingFullCostums [fullCostumID - 1]) {

				for (int i = 0; i < messageTexts.Length; i++) {

					messageTexts [i].SetActive (false);

				}

				messageTexts [1].SetActive (true);

				mmm.clickSE [0].Play ();

				for (int i = 0; i < checkingFullCostums.Length; i++) {

					checkingFullCostums [i] = false;
				}

				checkingFullCostums [fullCostumID - 1] = true;
				costumSettingObject.curFullCostum = fullCostumID;
				costumSettingObject.ReloadGlassesAndHats ();

				clickAgainError.SetActive (true);
			} else {

				if (SecurePlayerPrefs.GetInt ("PlayerCoin") +mmm.coinFeak >= costOfFullCostum [fullCostumID - 1]/feak) {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [2].SetActive (true);
					mmm.buySucces.Play ();
					SecurePlayerPrefs.SetInt ("Costum_" + fullCostumID.ToString () + "_Free", 1);
					SecurePlayerPrefs.SetInt ("PlayerCoin", (SecurePlayerPrefs.GetInt ("PlayerCoin")) - costOfFullCostum [fullCostumID - 1]/feak);
					mmm.playerCoin = (SecurePlayerPrefs.GetInt ("PlayerCoin"));
					mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString ();
					SecurePlayerPrefs.SetInt ("Costum_Current", fullCostumID);

					SetSelectedImage ();

				} else {

					for (int i = 0; i < messageTexts.Length; i++) {

						messageTexts [i].SetActive (false);

					}

					messageTexts [3].SetActive (true);
					mmm.clickSE [2].Play ();
				
					for (int i = 0; i < checkingFullCostums.Length; i++) {

						checkingFullCostums [i] = false;
					}

					costumSettingObject.curFullCostum = SecurePlayerPrefs.GetInt ("Costum_Current");
					costumSettingObject.ReloadGlassesAndHats ();

					mmm.ClickButton ("BackCostumButton");
					mmm.ClickButton ("BuyingCoinButton");

				}					
			}

		} else {

			for (int i = 0; i < messageTexts.Length; i++) {

				messageTexts [i].SetActive (false);

			}

			messageTexts [4].SetActive (true);
			mmm.clickSE [1].Play ();
			SecurePlayerPrefs.SetInt ("Costum_Current", fullCostumID);
			costumSettingObject.curFullCostum = fullCostumID;
			costumSettingObject.ReloadGlassesAndHats ();

			SetSelectedImage ();

		}

	}

	/// <summary>
	/// b is 1-based: SelectAGroup(2) hides every panel, button highlight and title, then shows the
	/// ones at index 1.
	/// </summary>
	public void SelectAGroup(int b)
	{
		mmm.clickSE [1].Play ();
		for (int i = 0; i < whichGroup.Length; i++) {

			groupButtonSelected [i].SetActive (false);
			whichGroup [i].SetActive (false);
			whichGroupText [i].SetActive (false);
		}

		selectWhich = b;

		groupButtonSelected [b-1].SetActive (true);
		whichGroup [b-1].SetActive (true);
		whichGroupText [b-1].SetActive (true);
	}
}
