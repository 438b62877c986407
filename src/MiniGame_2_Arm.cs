/*
 * Lets the player drag this object sideways: while the left mouse button is held, the round is
 * live and Time.timeScale is exactly 1, it casts a ray from the mouse and moves to the hit's x,
 * keeping y and z. A hit on a "MiniGame2_CooshPoint" calls its Hitted.
 */
using UnityEngine;

public class MiniGame_2_Arm : MonoBehaviour {
    public RaycastHit hit;

    MiniGame_2_Manager mg2m;

	void Start () {
        mg2m = FindObjectOfType<MiniGame_2_Manager>();
    }
	
	void Update () {
        if(mg2m.died == true)
        {
            // Hides itself once the manager reports death. The died check below also stops input
            // in the same frame.
            gameObject.SetActive(false);
        }

        if(Input.GetMouseButton(0) && mg2m.died == false && Time.timeScale == 1)
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if(SecPlayerPrefs.SecurePlayerPrefs.GetInt("MG2_Tutorial") == 0)
                {
                    // During the tutorial the ray is still cast, but the arm does not move.
                    return;
                }

                transform.position = new Vector3(hit.point.x, transform.position.y, transform.position.z);

                if (hit.collider.gameObject.tag == "MiniGame2_CooshPoint")
                {
                    hit.collider.gameObject.GetComponent<MiniGame_2_CooshPoint>().Hitted();
                }
            }
        }
	}
}
