/*
 * Runs a falling-button minigame: pooled buttons fall at ySpeed or ySpeedTool, each round turns on
 * a random set of need slots, and rounds end by completion or death. Rounds are coordinated
 * through PlayerPrefs keys shared with MiniGame_4_NeedObject and MiniGame_4_MovingButton. Need
 * slots write Tahta_Column_N_Is or Tool_Column_N_Is with the sprite index they want, and moving
 * buttons read and delete those keys on a correct click. The Filled*Need_ flags stop two slots in
 * one round from wanting the same index. Speeds live in fields during play, are saved to
 * PlayerPrefs and zeroed whenever play pauses, and are read back when the next round starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;

public class MiniGame_4_Manager : MonoBehaviour {

	public UIGeneralScript uiG;
	public bool isDied;
	/// <summary>
	/// Count of need slots still unfilled this round; set by NeedNewObject and decremented by
	/// MiniGame_4_NeedObject, which calls OnMissionComplete when it goes from 1 to 0.
	/// </summary>
	public int allNeedAmount;
	public float ySpeed; //Buttonların Dusme Hızı
	public float ySpeedTool;// Alet Butonlarinin dusus hizi
	public GameObject tahtaButtonSpawner;// Tahta buttonlarının spawn olacagı yer
	public ObjectPooler tahtaButtonPooler; // Tahta Buttonlarını içeren Object Pooler
	public ObjectPooler toolButtonPooler; // Alet Buttonlarını içeren Object Pooler


	[Header ("About Tahta Needs")]
	public GameObject[] tahtaNeedButtons; // 4 tane olması gerek.

	public GameObject[] toolNeedButtons; // 3 tane olması gerek.

	public enum whichType { Chair,Desk,Komod};
	/// <summary>
	/// Only assigned in the non-tutorial branch of NeedNewObject, together with the request sprite.
	/// </summary>
	public whichType endObjectType;
	public Image requestToMakeObjectImage;
	public Sprite[] requestSprites;
	public Animation requestToMakeObjectAnimation;
	

	[Header ("Audios")]
	public AudioSource clickedFailed;
	public AudioSource clickedSucces;
	public AudioSource collideSucces;
	public AudioSource startingAlarm;

	[Header ("Public Variables")]
	public int scoreInGame = -2369; //Score değişenim bu. -2369 sebebim uiG'deki textalanın ilk açılışta 2369 yazmasının önüne geçmek.
	public GoUpScript scoreTen;

	void Start () {

		// Heart count restarts at 6 each time; MiniGame_4_MovingButton takes one away on every
		// wrong click.
		SecurePlayerPrefs.SetInt ("MG4_HeartCount",6);

		PlayerPrefs.SetFloat ("ySpeed", ySpeed); // Inspector'den oynanan Dusme hızı oyun icerisi defaultu
        PlayerPrefs.SetFloat("ySpeedTool", ySpeedTool);// Inspector'den oynanan Dusme hızı alet defaultu
		

		// Removes column keys and Filled flags left from an earlier session, so stale keys can't
		// make a button count as needed.
		for (int i = 0; i < 5; i++) {// Temizlik Yapıyorum.
			PlayerPrefs.DeleteKey ("FilledTahtaNeed_" + "" + i);
			PlayerPrefs.DeleteKey ("FilledToolNeed_" + "" + i);
			PlayerPrefs.DeleteKey ("Tahta_Column_" + "" + i + "_Is");
			PlayerPrefs.DeleteKey ("Tool_Column_" + "" + i + "_Is");
		}

		if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") != 0) { // Eğer Tutorial == 0 ise bunları calıstırmıyor, else ise calıstırıyor.

			// Only the first pair is scheduled here; later buttons come from the spawner triggers
			// in MiniGame_4_SpawnAlarm.
			Invoke ("CreateNewTahtaButton", 2f);
			Invoke ("CreateNewToolButton", 3f);
			StartCoroutine (NeedNewObject ());

			// Seeds both counters that MiniGame_4_MovingButton.SetFromNew counts up to decide when
			// a spawned button must carry a needed item.
			GetRandomA ();
			GetRandomB ();

			startingAlarm.PlayDelayed (6f);

		}


	}

	public IEnumerator NeedNewObject(){// Ne kadar obje isteyeceğimiz için yazdıgım Obje Spawn Fonksiyonum

		if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") == 0) { // Tutorial True iken bir defa calısıyor bu if icerisi.

			// Tutorial round has exactly one slot of each kind, both with column number 1, so
			// allNeedAmount becomes 2.
			int tahtaButtonStoyerAmount = 1;
			for (int i = 0; i < tahtaButtonStoyerAmount; i++) {
				yield return new WaitForSeconds (.5f);
				tahtaNeedButtons [i].SetActive (true);
				tahtaNeedButtons [i].GetComponent<MiniGame_4_NeedObject> ().SetFromNew (i + 1);
			}
			int toolButtonStoyerAmount = 1;
			print (toolButtonStoyerAmount);
			for (int i = 0; i < toolButtonStoyerAmount; i++) {
				yield return new WaitForSeconds (.5f);
				toolNeedButtons [i].SetActive (true);
				toolNeedButtons [i].GetComponent<MiniGame_4_NeedObject> ().SetToolFromNew (i + 1);
			}

			allNeedAmount = tahtaButtonStoyerAmount + toolButtonStoyerAmount;
			print (allNeedAmount);

			ySpeed = PlayerPrefs.GetFloat ("ySpeed");// Her defa burda cekiyorum ğunku arada sırada hızlanıyoruz
			ySpeedTool = PlayerPrefs.GetFloat ("ySpeedTool");


		}
		if (SecurePlayerPrefs.GetInt ("MG4_Tutorial") == 1) { // Tutorial False olduğunda Bunlar calışıyor.

			// Integer Random.Range excludes the upper bound, so this gives 1, 2 or 3, matching the
			// three cases and requestSprites indices 0 to 2.
			int randomObject = Random.Range (1, 4);

			switch (randomObject) {
			case 1:
				endObjectType = whichType.Chair;
				requestToMakeObjectImage.sprite = requestSprites [0];
				break;
			case  2:
				endObjectType = whichType.Desk;
				requestToMakeObjectImage.sprite = requestSprites [1];
				break;
			case 3:
				endObjectType = whichType.Komod;
				requestToMakeObjectImage.sprite = requestSprites [2];
				break;
			}
			requestToMakeObjectAnimation.Play ("ShowAndFallDown");

			yield return new WaitForSeconds (1.3f);

			// 1 to 4 tahta slots and 1 to 3 tool slots are turned on from index 0 upward, 0.5 s
			// apart; slot i gets column number i+1, so tahtaNeedButtons needs at least 4 entries
			// and toolNeedButtons at least 3.
			int tahtaButtonStoyerAmount = Random.Range (1, 5);
			print (tahtaButtonStoyerAmount);
			for (int i = 0; i < tahtaButtonStoyerAmount; i++) {
				yield return new WaitForSeconds (.5f);
				tahtaNeedButtons [i].SetActive (true);
				tahtaNeedButtons [i].GetComponent<MiniGame_4_NeedObject> ().SetFromNew (i + 1);
			}
			int toolButtonStoyerAmount = Random.Range (1, 4);
			print (toolButtonStoyerAmount);
			for (int i = 0; i < toolButtonStoyerAmount; i++) {
				yield return new WaitForSeconds (.5f);
				toolNeedButtons [i].SetActive (true);
				toolNeedButtons [i].GetComponent<MiniGame_4_NeedObject> ().SetToolFromNew (i + 1);
			}

			allNeedAmount = toolButtonStoyerAmount + tahtaButtonStoyerAmount;
			print (allNeedAmount);

			yield return new WaitForSeconds (.5f);

			// After OnMissionComplete the speeds stay zero during this setup, so nothing falls and
			// clicks are ignored until they are read back here.
			ySpeed = PlayerPrefs.GetFloat ("ySpeed");
			ySpeedTool = PlayerPrefs.GetFloat ("ySpeedTool");

			// The Filled flags only have to last while this round's slots pick their indices, so
			// they are cleared once every slot is set.
			for (int i = 0; i < 6; i++) {
				PlayerPrefs.DeleteKey ("FilledTahtaNeed_" + "" + i);
				PlayerPrefs.DeleteKey ("FilledToolNeed_" + "" + i);
			}

		}


	}

	public void CreateNewTahtaButton(){

		// Each tahta spawn raises both speeds by 0.05, so pace grows with spawn count; for
		// example, ySpeed 2 becomes 2.5 after ten spawns.
		ySpeed += .05f;
        ySpeedTool += .05f;

        GameObject pooledObj = tahtaButtonPooler.GetPooledObject ();
		// The item is picked before the button is shown.
		pooledObj.GetComponent<MiniGame_4_MovingButton> ().SetFromNew ();
		pooledObj.transform.parent = tahtaButtonPooler.gameObject.transform;
		pooledObj.gameObject.SetActive (true);
		pooledObj.transform.position = tahtaButtonSpawner.transform.position;

	}

	public void CreateNewToolButton(){

		GameObject pooledObj = toolButtonPooler.GetPooledObject ();
		pooledObj.GetComponent<MiniGame_4_MovingButton> ().SetFromNew ();
		pooledObj.transform.parent = toolButtonPooler.gameObject.transform;
		pooledObj.gameObject.SetActive (true);
		// The spawn point is the pooler's own position, not a separate spawner object.
		pooledObj.transform.position = toolButtonPooler.transform.position;

	}

	public void GetRandomA(){// Random Sayısı Alıyoruz 5 ten sağa Akıttıgımız Butonlar icin

		int randomNumberA = Random.Range (2, 5); // 2 ile 5 arasında Random bir sayı icinde PlayerPrefs'de tutulan kolonlardan 5 den kücük verilerin sayap kendimize girmiyoruz.
		print ("Random A Is " + randomNumberA);
		// Range(2,5) gives 2, 3 or 4; MovingButton counts this up per spawn and forces a needed
		// item once it passes 5, so every third to fifth tahta spawn is a wanted one.
		PlayerPrefs.SetInt ("Tahta_Can_Spawn_True_One", randomNumberA);

	}

	public void GetRandomB(){

		int randomNumberB = Random.Range (2, 5);
		print ("Random B Is " + randomNumberB);
		PlayerPrefs.SetInt ("Tool_Can_Spawn_True_One", randomNumberB);

	}

	public void OnMissionComplete(){// Mission Tamamlandıgında Calısan Fonksiyon

		// Saves the current speeds so the next round resumes at the same pace, then zeroes them to
		// freeze falling buttons and block clicks during the round change.
		PlayerPrefs.SetFloat ("ySpeed", ySpeed);
		PlayerPrefs.SetFloat("ySpeedTool",ySpeedTool);

		ySpeed = 0;
		ySpeedTool = 0;

		for (int i = 1; i < 6; i++) {//0'Dan Baslatmaya Gerek Yok Cünkü Sonsuz Ihtimal Yok,
			PlayerPrefs.DeleteKey ("FilledTahtaNeed_" + "" + i);
			PlayerPrefs.DeleteKey ("FilledToolNeed_" + "" + i);
			PlayerPrefs.DeleteKey ("Tahta_Column_" + "" + i + "_Is");
			PlayerPrefs.DeleteKey ("Tool_Column_" + "" + i + "_Is");
		}

		// tahtaNeedButtons must hold at least 4 entries; toolNeedButtons is bounds-checked.
		for (int i = 0; i < 4; i++) {//4 Defa Calısacak
			tahtaNeedButtons [i].SetActive (false);
			if (i < toolNeedButtons.Length)
				toolNeedButtons [i].SetActive (false);
		}

		// Starts the next round; NeedNewObject reads back the speeds saved above.
		StartCoroutine (NeedNewObject ());


	}

	public void Died(){

		uiG.diedSound.Play ();

		isDied = true;

		// Freezes play the same way as OnMissionComplete, but no new round is started.
		PlayerPrefs.SetFloat ("ySpeed", ySpeed);
		PlayerPrefs.SetFloat ("ySpeedTool", ySpeedTool);

		ySpeed = 0;
		ySpeedTool = 0;

		uiG.ResumeWith ();

		// uiG receives the raw value, which still includes the -2369 start, not the displayed
		// score.
		uiG.scoreInGame = scoreInGame;

	}

}
