using UnityEngine;

public class MiniGame_4_SpawnAlarm : MonoBehaviour {

	public MiniGame_4_Manager mg4m;
	public enum TypeOfCollider {Spawner,Destroyer};
	public TypeOfCollider whichType;//SpawnManager'da 2 Tane Collider Var, 1 tanesi SPawn Eden, Diger Yok eden, Onu Ayırt Ediyoruz.
	public enum TypeOfCreator {Tahta,tools};
	public TypeOfCreator creatorType;

	void Start () {
		mg4m = FindObjectOfType<MiniGame_4_Manager> ();
	}
	
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){

		if (creatorType == TypeOfCreator.Tahta) {// Tahtalar icin Calısan Part

			if (whichType == TypeOfCollider.Spawner) { // Spawn tipindeki (Collider olarak)

				mg4m.CreateNewTahtaButton ();

			} else if (whichType == TypeOfCollider.Destroyer) { // Destroy tipindeki (Collider olarak)

				other.gameObject.SetActive (false);

			}
		} else if (creatorType == TypeOfCreator.tools) {// Araclar icin Calısan Part

			if (whichType == TypeOfCollider.Spawner) { // Spawn tipindeki (Collider olarak)
				
				mg4m.CreateNewToolButton ();

			} else if (whichType == TypeOfCollider.Destroyer) { // Destroy tipindeki (Collider olarak)

				other.gameObject.SetActive (false);
			}
		}
	}
}
