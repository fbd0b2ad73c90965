/*
 * Loads all sprites under a Resources folder into a lookup keyed by a shortened name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasSprite{
	Dictionary<string,Sprite> spriteDic;

	public AtlasSprite(string path){
		spriteDic = new Dictionary<string, Sprite> ();
		LoadSprite(path);
	}

	void LoadSprite(string path){
		Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/" + path);
		foreach (Sprite s in sprites) {
			// Drops the last four characters, so "tree_001" becomes the key "tree"; a repeated key
			// throws on Add.
			spriteDic.Add(s.name.Substring(0,s.name.Length-4),s);
		}
	}

	public Sprite GetSprite(string imgName){
		if (spriteDic.ContainsKey (imgName) == false) {
			Debug.Log("spriteが見つからない:"+imgName);
			return null;
		}

		return spriteDic [imgName];
	}
}
