/*
 * Offline-earnings popup that fades in on wake. It fades out through any close button, and its
 * extension button switches to the battle shop screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WelcomPopClass : MonoBehaviour {

	public Text num;
	public Text ContinueTime_num;
	public Button Extension;
	public List<Button> close;
	PopupFade popupFade;
	
	void Awake(){
		popupFade = new PopupFade(gameObject);
		StartCoroutine(popupFade.FadeIn());
	}
	
	/// <summary>
	/// Only the first close button's component is destroyed, while the fade-out runs either way.
	/// </summary>
	public void Remove(){
		Destroy(close[0]);
		StartCoroutine(popupFade.FadeOut());
	}

	void Start(){
		// Every button in the list gets the same sound-and-close handler.
		foreach(var c in close){
			c.onClick.AddListener(()=>{
				Sound.PlaySe("Enter");
				Remove();
			});
		}
		Extension.onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			SceneManager.ChangeState(SceneManager.SHOP_STATE.S_BATTLE);
		});
	}
}
