/*
 * Instantiates a prefab under a parent, keeping the prefab's name and resetting the local scale to
 * one.
 */
using UnityEngine;
 
public class GlobalSpace : MonoBehaviour {

	public static GameObject CreateObject(GameObject prefab, Transform parent) {
		GameObject ret = GameObject.Instantiate(prefab);
		ret.transform.SetParent(parent);
		ret.name = prefab.name;
		ret.transform.localScale = Vector3.one;
		return ret;
	}

}
