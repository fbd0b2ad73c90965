/*
 * Review-request popup that fades in as soon as it exists. Each of its three buttons plays the
 * enter sound and closes it; two of them also set the player's LaunchCount to 999.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviewPopClass : MonoBehaviour {

	[SerializeField]
	Button kyoryoku;
	[SerializeField]
	Button kondo;
	[SerializeField]
	Button never;
	PopupFade popupFade;

	void Awake(){
		popupFade = new PopupFade(gameObject);
		StartCoroutine(popupFade.FadeIn());
	}
	
	/// <summary>
	/// Destroys the three Button components so no further clicks are handled, then fades the popup
	/// out.
	/// </summary>
	public void Remove(){
		Destroy(kyoryoku);
		Destroy(kondo);
		Destroy(never);
		StartCoroutine(popupFade.FadeOut());
	}
	
	void Start(){
		kyoryoku.onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			// Set before the store page opens, so the value is changed even if the app is then
			// left.
			GameManager.Instance.p_state.LaunchCount = 999;
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
			Remove();
		});
		kondo.onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			Remove();
		});
		never.onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			GameManager.Instance.p_state.LaunchCount = 999;
			Remove();
		});
	}
}
