/*
 * Keeps inactive copies of one prefab under its own object and hands them out, so the balloon's
 * dropped objects, the bricks of mini-game 1 and the falling parts of mini-game 4 are reused
 * rather than made anew. GetPooledObject returns an inactive copy, or a new one when every copy is
 * in use; the caller activates and places it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {

	public GameObject pooledObject;

	List<GameObject> pooledObjects = new List<GameObject> ();

	public GameObject GetPooledObject () {
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeSelf) {
				return pooledObjects [i];
			}
		}

		GameObject obj = Instantiate (pooledObject);
		obj.transform.parent = transform;
		obj.SetActive (false);
		pooledObjects.Add (obj);
		return obj;
	}
}
