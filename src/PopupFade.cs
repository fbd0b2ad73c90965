/*
 * Fades every UI graphic under a popup in or out over 0.2 seconds, scaling each toward the alpha
 * it had when first seen, and deactivates the popup after fading out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupFade {
		
	GameObject content;
	float fadeTime = 0.2f;
	Dictionary<MaskableGraphic,float> mgs;

	public PopupFade(GameObject _content){
		content = _content;
		MaskableGraphic[] mg = content.GetComponentsInChildren<MaskableGraphic> ();
		mgs = new Dictionary<MaskableGraphic, float> ();
		foreach (MaskableGraphic m in mg) {
			mgs.Add(m,m.color.a);
		}
	}

	/// <summary>
	/// Picks up graphics created after construction and records their alpha at this moment, so one
	/// added while faded out keeps that low alpha as its target.
	/// </summary>
	void AddMgs(){
		
		MaskableGraphic[] mg = content.GetComponentsInChildren<MaskableGraphic> ();
		foreach (MaskableGraphic m in mg) {
			if(!mgs.ContainsKey(m)){
				mgs.Add(m,m.color.a);
			}
		}
	}

	public IEnumerator FadeIn(){
		AddMgs ();
		float timer = 0;
		while(timer < fadeTime){
			foreach(KeyValuePair<MaskableGraphic,float> pair in mgs){
				// Alpha rises linearly: a graphic recorded at 0.8 shows 0.4 when timer is 0.1.
				pair.Key.color = new Color (pair.Key.color.r, pair.Key.color.g, pair.Key.color.b, pair.Value * (timer / fadeTime));
			}
			timer += Time.deltaTime;
			yield return null;
		}
		// The loop stops before timer reaches fadeTime, so the recorded alphas are set exactly
		// here.
		foreach(KeyValuePair<MaskableGraphic,float> pair in mgs){
			pair.Key.color = new Color (pair.Key.color.r, pair.Key.color.g, pair.Key.color.b, pair.Value);
		}
	}
	public IEnumerator FadeOut(){
		AddMgs ();
		float timer = 0;
		while(timer < fadeTime){
			foreach(KeyValuePair<MaskableGraphic,float> pair in mgs){
				pair.Key.color = new Color (pair.Key.color.r, pair.Key.color.g, pair.Key.color.b, pair.Value * (1-(timer / fadeTime)));
			}
			timer += Time.deltaTime;
			yield return null;
		}
		foreach(KeyValuePair<MaskableGraphic,float> pair in mgs){
			pair.Key.color = new Color (pair.Key.color.r, pair.Key.color.g, pair.Key.color.b, 0f);
		}
		content.gameObject.SetActive (false);
 	}
}
