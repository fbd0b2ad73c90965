/*
 * Bobs a UI element vertically: each frame adds a sine-driven offset, with a period of about 0.63
 * seconds, to its position.
 */
using UnityEngine;

public class ArrowClass : MonoBehaviour {
	float timer;
	RectTransform rect;

	void Start () {
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		rect = GetComponent<RectTransform>();
		timer += Time.deltaTime;
		rect.position += new Vector3(0, Mathf.Sin(timer*10)*2);
	}
}
