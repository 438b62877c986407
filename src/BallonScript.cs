using UnityEngine;
using UnityEngine.UI;
public class BallonScript : MonoBehaviour
{
	//Oyun nesneleri
	public GMScript gm;
	//Havuzlanan nesneler
	public ObjectPooler objectWillPartabPooler;
	public Animator explosionAnimator;
	public Transform insideObject;
	public float speed;
	//Balona yapýlan efekt
	public Image circle;
	public bool isDied;
	public FriendScript friendim;
	public Rigidbody2D myRigid;
	public Color[] diffrentColors;

	void Awake(){

		friendim = FindObjectOfType<FriendScript>(); //Arkadaþý sahnede bulur

		gm = FindObjectOfType<GMScript>(); //Oyun yöneticisini sahnede bulur

		objectWillPartabPooler = GameObject.FindWithTag ("BallonPartabObjectPooler").GetComponent<ObjectPooler>(); //Havuzlanan balonun partaç nesnelerini sahnede bulur

		explosionAnimator = GameObject.Find ("explosionAnimator").GetComponent<Animator>(); //Patlama efektini bulur

		myRigid = GetComponent<Rigidbody2D> (); //Üzerindeki Rigidbody2D bileþenini alýr

	}

	void Update () {

		//Eðer oyun devam ediyorsa balon patlar
		if (gm.isResumeWith && !isDied) {

			Dead ();
		
		}

		//Telefonun konumuna göre balon hareket eder
		myRigid.AddRelativeForce(new Vector2((Input.acceleration.x * speed * Time.deltaTime),0));

		//Balonun fillAmount mantýðý
		if (circle.fillAmount > 0 && !isDied) {

			circle.fillAmount -= 0.15f*Time.deltaTime;
		
		}

		if (circle.fillAmount < 0.1f && !isDied) {

			Dead ();
		}
	}

	//Balon patlar
	public void Dead(){
	
		isDied = true;

		gm.ballonSE.Play ();

		explosionAnimator.gameObject.transform.position = transform.position;

		explosionAnimator.SetBool ("OK", true);

		Invoke ("StopExplosion", 1.05f);
		
		gameObject.SetActive (false);

		GameObject ballonObject = objectWillPartabPooler.GetPooledObject ();

		ballonObject.SetActive (true);

		ballonObject.transform.position = insideObject.position;

		ballonObject.transform.rotation = insideObject.rotation;

	}

	//Butonu bastýktan sonra deðerlerini sýfýrlar
	void OnEnable(){
	
		explosionAnimator.SetBool ("OK", false);

		isDied = false;

		circle.fillAmount = 1;
	
	}

	//Balon patlarken her þey sýfýrlanýyor
	void StopExplosion(){

		friendim.isBalloning = false;

		explosionAnimator.SetBool ("OK", false);
	}
}
