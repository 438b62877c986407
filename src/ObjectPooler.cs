/*
 * Keeps inactive copies of one prefab under its own object and hands them out, so the balloon's
 * dropped objects, the bricks of mini-game 1 and the falling parts of mini-game 4 are reused
 * rather than made anew. GetPooledObject returns an inactive copy, making a new one only when
 * willGrow allows it; the caller activates and places it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {

	public GameObject pooledObject;
	public int pooledAmount = 10;
	public bool willGrow = true;

	List<GameObject> pooledObjects;

	void Awake () {
		pooledObjects = new List<GameObject> ();
		for (int i = 0; i < pooledAmount; i++) {
			AddPooledObject ();
		}
	}

	GameObject AddPooledObject () {
		GameObject obj = Instantiate (pooledObject);
		obj.transform.parent = transform;
		obj.SetActive (false);
		pooledObjects.Add (obj);
		return obj;
	}

	public GameObject GetPooledObject () {
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeSelf) {
				return pooledObjects [i];
			}
		}

		if (willGrow) {
			return AddPooledObject ();
		}

		return null;
	}
}
