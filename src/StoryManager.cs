/*
 * Plays an opening story. Over 12 seconds the image fades in and the story panel scrolls up, and
 * then a start button appears. Tapping the panel itself skips to the end state. Start enters the
 * first tutorial step on the farm screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

	[SerializeField]
	RectTransform story;
	[SerializeField]
	Image image;
	[SerializeField]
	Button start;
	float timer;
	bool isFin;

	// Use this for initialization
	void Start () {
		Sound.PlayBgm("boss_battle");
		GetComponent<Button>().onClick.AddListener(()=>{
			Debug.Log("skip");
			// Skip can fire again after the end is reached; each call only re-applies the final
			// state.
			Skip();
		});
		start.onClick.AddListener(()=>{
			Sound.PlaySe("Enter");
			Debug.Log("start");
			DestroyObject(gameObject);
			// The tutorial state is set before the scene change, so OnTutorial receives T1.
			GameManager.Instance.tutorial_state.state = TutorialState.State.T1;
			SceneManager.ChangeState(SceneManager.STATE.FARM);
			TutorialManager.Instance.OnTutorial(GameManager.Instance.tutorial_state.state, 0.5f);
		});
		start.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(isFin)return;
		timer += Time.deltaTime;
		// Both values scale with timer/12. At 6 seconds, alpha is 0.5 and y is -320.
		image.color = new Color(1,1,1,timer/12);
		story.anchoredPosition = new Vector2(0,-640+(timer/12)*640);
		if(timer > 12){
			timer = 0;
			isFin = true;
			start.gameObject.SetActive(true);
		}
	}

	public void Skip(){
		isFin = true;
		image.color = new Color(1,1,1,1);
		story.anchoredPosition = new Vector2(0,0);
		start.gameObject.SetActive(true);
	}
	public void SkipTutorial(){
		GameManager.Instance.tutorial_state.EndTutorial();
		DestroyObject(gameObject);
	}
}
