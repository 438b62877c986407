/*
 * Drives one pooled falling button. While canGo is false it falls at the manager's speed each
 * frame; after a correct click it glides toward the matching need slot, where
 * MiniGame_4_NeedObject disables it. SetFromNew picks which item sprite the button shows,
 * sometimes forcing one that a slot currently wants. OnMouseDown compares that index with the
 * Tahta_Column_N_Is or Tool_Column_N_Is PlayerPrefs keys, costing a heart on a miss and claiming
 * the column on a hit.
 */
using UnityEngine;
using SecPlayerPrefs;

public class MiniGame_4_MovingButton : MonoBehaviour {

	private Transform cachedTransform;
	private Rigidbody2D cachedRigid2D;

	public MiniGame_4_Manager mg4m;
	public enum TypeOfObject {tahta,tool};	
	public TypeOfObject objectType;

	public Sprite[] dependSprites;
	public SpriteRenderer insideObject;

	/// <summary>
	/// Index into dependSprites; compared with the column keys on click and with the need slot's
	/// own index on contact.
	/// </summary>
	public int spawnedObjectRandom;// Spawn Olan obje rastgele seçilmektedir.
	public bool canGo;
	/// <summary>
	/// Zero-based slot index: column i maps to element i-1 of the manager's need button arrays.
	/// </summary>
	public int buttonThatYouClickSucces;
	/// <summary>
	/// Lerp factor per second; at 60 fps 10 × 0.0167 ≈ 0.17, so each frame closes about 17% of the
	/// remaining gap.
	/// </summary>
	public float speedOnSucces = 10f;


	void Start () {

		cachedTransform = transform;
		cachedRigid2D = GetComponent<Rigidbody2D> ();

		mg4m = FindObjectOfType<MiniGame_4_Manager> ();

	}

	void OnEnable(){

		// Pooled objects are enabled again after Start has already run once, so the manager is
		// looked up here as well.
		mg4m = FindObjectOfType<MiniGame_4_Manager> ();

	}

	void Update () {

		// Falling reads the live manager speed, so zeroing ySpeed freezes every falling button at
		// once.
		if (canGo == false) {

			if (objectType == TypeOfObject.tahta) {
				cachedTransform.Translate(new Vector3(0,-mg4m.ySpeed*Time.deltaTime,0));
			}else if(objectType == TypeOfObject.tool){
				cachedTransform.Translate(new Vector3(0,-mg4m.ySpeedTool*Time.deltaTime,0));
			}

		}else{

			if (objectType == TypeOfObject.tahta) {
				// Eases toward the slot's position on x and y, and z is forced to 0.
				cachedTransform.position = new Vector3(Mathf.Lerp (cachedTransform.position.x, mg4m.tahtaNeedButtons [buttonThatYouClickSucces].transform.position.x, speedOnSucces * Time.deltaTime),
					Mathf.Lerp (cachedTransform.position.y, mg4m.tahtaNeedButtons [buttonThatYouClickSucces].transform.position.y, speedOnSucces * Time.deltaTime), 0);
			}else if(objectType == TypeOfObject.tool){
				cachedTransform.position = new Vector3(Mathf.Lerp (cachedTransform.position.x, mg4m.toolNeedButtons [buttonThatYouClickSucces].transform.position.x, speedOnSucces * Time.deltaTime),
					Mathf.Lerp (cachedTransform.position.y, mg4m.toolNeedButtons [buttonThatYouClickSucces].transform.position.y, speedOnSucces * Time.deltaTime), 0);
			}			
		}
	}

	public void SetFromNew(){
		
		// Resets pooled state so a button reused after a glide falls again.
		canGo = false;

		if (objectType == TypeOfObject.tahta) {

			// Trace from a starting count of 3: spawns at 3, 4 and 5 pick at random and bump it to
			// 6; the next spawn sees 6 > 5, takes the first existing column key from 1 to 4 and
			// reseeds the count to 2–4.
			int encounterNumber = PlayerPrefs.GetInt ("Tahta_Can_Spawn_True_One");

			if (encounterNumber > 5) {//Random Sayımız (PlayerPrefs) 5'den kücük olmadıgı surece 

				for (int i = 1; i < 5; i++) {

					if (PlayerPrefs.HasKey ("Tahta_Column_" + "" + i + "" + "_Is") == true) {// Key Varsa Yani Istenıldıgı Gibi Ilk date'de 1,2,3 ve 4 Kolonlarından Bir Key Ariyoruz.
						spawnedObjectRandom = PlayerPrefs.GetInt ("Tahta_Column_" + "" + i + "" + "_Is");// O key Neyse O Objeyi bulup random obje olarak atıyoruz.
						insideObject.sprite = dependSprites [spawnedObjectRandom];
						mg4m.GetRandomA ();
						break;
					} else if (i == 4) {// Bu Durumdaysak Key yok demektir, bu sebeple Key Yokken "data" objesini calıstırıyoruz.
						
						// No column is waiting, so a random item is used, but the counter is still
						// reseeded.
						mg4m.GetRandomA ();
						spawnedObjectRandom = Random.Range (0, dependSprites.Length);
						insideObject.sprite = dependSprites [spawnedObjectRandom];
					}
				} 

			} else {// Random Sayımız 5 yada 5 den küçük oldugunda calışacak

				encounterNumber++;
				PlayerPrefs.SetInt ("Tahta_Can_Spawn_True_One", encounterNumber);
				spawnedObjectRandom = Random.Range(0,dependSprites.Length);
				insideObject.sprite = dependSprites[spawnedObjectRandom];
			}

		}else if(objectType == TypeOfObject.tool){

			// Same counting scheme as the tahta branch, with the separate Tool counter and
			// GetRandomB.
			int encounterNumber = PlayerPrefs.GetInt ("Tool_Can_Spawn_True_One");

			if (encounterNumber > 5) {

				for (int i = 1; i < 5; i++) {

					if (PlayerPrefs.HasKey ("Tool_Column_" + "" + i + "" + "_Is") == true) {
						spawnedObjectRandom = PlayerPrefs.GetInt ("Tool_Column_" + "" + i + "" + "_Is");
						insideObject.sprite = dependSprites [spawnedObjectRandom];
						mg4m.GetRandomB ();
						break;
					} else if (i == 4) {

						mg4m.GetRandomB ();
						spawnedObjectRandom = Random.Range (0, dependSprites.Length);
						insideObject.sprite = dependSprites [spawnedObjectRandom];
					}
				}

			} else {

				encounterNumber++;
				PlayerPrefs.SetInt ("Tool_Can_Spawn_True_One", encounterNumber);
				spawnedObjectRandom = Random.Range(0,dependSprites.Length);
				insideObject.sprite = dependSprites[spawnedObjectRandom];
			}
		}
	}

	void OnMouseDown(){

		// A zero speed means play is frozen between rounds or after death, so clicks do nothing.
		if (objectType == TypeOfObject.tahta && mg4m.ySpeed != 0) {
			
			// Default -1 makes missing keys never match, since sprite indices start at 0; if no
			// column wants this item, a heart is lost.
			if (PlayerPrefs.GetInt ("Tahta_Column_0_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tahta_Column_1_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tahta_Column_2_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tahta_Column_3_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tahta_Column_4_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tahta_Column_5_Is", -1) != spawnedObjectRandom
				) {
				
				SecurePlayerPrefs.SetInt ("MG4_HeartCount", SecurePlayerPrefs.GetInt ("MG4_HeartCount") - 1);
				mg4m.clickedFailed.Play ();
			}

			// The first column wanting this item is claimed and its key deleted, so a second
			// identical button can't fill the same slot; later columns with the same item stay
			// open.
			for (int i = 1; i < 5; i++) {

				if (PlayerPrefs.HasKey ("Tahta_Column_" + "" + i + "" + "_Is") == true && PlayerPrefs.GetInt ("Tahta_Column_" + "" + i + "" + "_Is") == spawnedObjectRandom) {
					
					mg4m.clickedSucces.Play ();

					PlayerPrefs.DeleteKey ("Tahta_Column_" + "" + i + "" + "_Is");
					buttonThatYouClickSucces = i - 1;
					canGo = true;
					print ("Succesfully Filed Column " + i);
					GetScore();
					mg4m.scoreTen.GoUp ();
					break;

				}
			}
		} else if (objectType == TypeOfObject.tool && mg4m.ySpeedTool != 0) {

			if (PlayerPrefs.GetInt ("Tool_Column_1_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tool_Column_2_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tool_Column_3_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tool_Column_4_Is", -1) != spawnedObjectRandom
				&& PlayerPrefs.GetInt ("Tool_Column_5_Is", -1) != spawnedObjectRandom
				) {
				
				SecurePlayerPrefs.SetInt ("MG4_HeartCount", SecurePlayerPrefs.GetInt ("MG4_HeartCount") - 1);
				mg4m.clickedFailed.Play (); 
			}

			for (int i = 1; i < 5; i++) {

				if (PlayerPrefs.HasKey ("Tool_Column_" + "" + i + "" + "_Is") == true && PlayerPrefs.GetInt ("Tool_Column_" + "" + i + "" + "_Is") == spawnedObjectRandom) {

					mg4m.clickedSucces.Play ();

					PlayerPrefs.DeleteKey ("Tool_Column_" + "" + i + "" + "_Is");
					buttonThatYouClickSucces = i - 1;
					canGo = true;
					print ("Succesfully Filed Column " + i);
					GetScore();
					break;

				}
			}
		}
	}   

	void GetScore(){

		// The displayed score is scoreInGame+2369; starting from -2369, the first hit shows 10 and
		// the second 20.
		mg4m.scoreInGame += 10;
		mg4m.uiG.scoreInGameText.text = (mg4m.scoreInGame+2369).ToString ();
		mg4m.scoreTen.GoUp ();
	}
}
