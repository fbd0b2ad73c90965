/*
 * Runs the tab bar of the Other screen. Each button's index matches an OTHER_STATE value. A click
 * highlights its tab, changes the scene state and plays a sound, and further clicks are ignored
 * for one second. At start the tab matching the current state is highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OtherTabManager : MonoBehaviour
{
	/// <summary>
	/// Indexed the same way as btn: entry i is the sprite for tab i.
	/// </summary>
	private Sprite[] off_tex;
	private Sprite[] on_tex;

	public bool isChanging {get; set;}

	[SerializeField] private Button[] btn;

	void Start()
	{
		off_tex = Resources.LoadAll<Sprite> ("Sprites/Other/Tab/Off");
		on_tex = Resources.LoadAll<Sprite> ("Sprites/Other/Tab/On");

		Sound.PlayBgm("boken");

		SetButtonListener(SceneManager.OTHER_STATE.O_STAGE);
		SetButtonListener(SceneManager.OTHER_STATE.O_CHARA);
		SetButtonListener(SceneManager.OTHER_STATE.O_ENEMY);
		SetButtonListener(SceneManager.OTHER_STATE.O_BOSS);
		SetButtonListener(SceneManager.OTHER_STATE.O_DATE);

		ChangeTabDisplay(SingletonMonoBehaviour<SceneManager>.Instance.o_state);
	}

	private void SetButtonListener(SceneManager.OTHER_STATE state)
	{
		btn[(int)state].onClick.AddListener(() => {
			// isChanging blocks clicks until ApplySelectPosition clears it, so state changes
			// cannot overlap.
			if(isChanging) { return; }
			isChanging = true;
			
			ChangeTabDisplay(state);
			SceneManager.ChangeState(state);
			Sound.PlaySe("Enter");
			StartCoroutine(ApplySelectPosition());
		});
	}
	
	/// <summary>
	/// Clears the click lock one second after a tab change.
	/// </summary>
	private IEnumerator ApplySelectPosition() {
		yield return new WaitForSeconds(1.0f);
		isChanging = false;
	}
	
	private void ChangeTabDisplay(SceneManager.OTHER_STATE state)
	{
		// Every tab is reset to its off sprite first, so only the selected tab ends up
		// highlighted.
		for (int i = 0; i < btn.Length; i++) {
			btn [i].GetComponent<Image> ().sprite = off_tex [i];
		}
		int index = (int)state;
		btn[index].GetComponent<Image>().sprite = on_tex[index];
	}
}
