/*
 * Sets up one enemy or boss board by loading three sprites from a numbered path. Suffix _0 is the
 * main image, and _1 and _2 are kept as the two animation frames. Both images are scaled to 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherEnemyBoard : MonoBehaviour
{
	public Image teki;
	public Image anime;
	public GameObject front;

	public Sprite[] anime_tex {get; set;}

	public void SetNewEnemy(int id, bool isBoss)
	{
		anime_tex = new Sprite[2];

		string parent_path;
		if (isBoss) {
			// For id 5, boss paths are "Sprites/Boss/boss5_0" and similar, and enemy paths are
			// "Sprites/Enemy/teki5_0" and similar.
			parent_path = "Sprites/Boss/boss" + id.ToString ();
		} else {
			parent_path = "Sprites/Enemy/teki" + id.ToString ();
		}

		teki.sprite = Resources.Load<Sprite>(parent_path + "_0");
		Sprite enemy_tex;
		enemy_tex = Resources.Load<Sprite>(parent_path + "_1");
		anime_tex[0]=enemy_tex;
		enemy_tex = Resources.Load<Sprite>(parent_path + "_2");
		anime_tex[1]=enemy_tex;

		// The animation image starts on the first frame; the second frame is only stored in
		// anime_tex.
		anime.sprite = anime_tex[0];
		
		teki.transform.localScale = Vector3.one*0.4f;
		anime.transform.localScale = Vector3.one*0.4f;
	}
}
