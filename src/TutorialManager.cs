/*
 * Runs the tutorial as a chain of navigation panels. OnTutorial shows a step's panel after a
 * delay; tapping the panel calls ButtonProce, which hides it and, for the current step, points an
 * arrow at a target button, covers the rest of the screen with black overlays and hooks the target
 * so that clicking it advances GameManager's tutorial state and shows the next panel. After T7 the
 * state becomes MIDDLE, where Update shows panels as the player enters scenes, and CheckEnd ends
 * the tutorial once all five MIDDLE flags are set.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
	[SerializeField] private Image navi;
	[SerializeField] GameObject arrow;
	/// <summary>
	/// The arrow on screen for the current step, destroyed when that step's target is clicked.
	/// </summary>
	GameObject disp_arrow;
	[SerializeField] Image[] black;
	/// <summary>
	/// Set while a panel is scheduled but not yet shown, so Update does not schedule it again
	/// during the delay.
	/// </summary>
	bool isOn;
	// Use this for initialization
	void Start () 
	{
		//キャンバスの説明ボタンを押した時の制御
		navi.GetComponent<Button>().OnClickAsObservable()
			.Subscribe(_ => ButtonProce());

		navi.gameObject.SetActive(false);

		SetBlack(false,null);
	}

	//ナビを表示
	public void OnTutorial(TutorialState.State s,float t = 0)
	{
		StartCoroutine(OnNavi(t));
		// The sprite name uses the step's enum value as a number, and is set at once even though
		// the panel appears only after t seconds.
		navi.sprite = Resources.Load<Sprite>("Sprites/Tutorial/tuto_" + (int)s);
	}
	//中身
	IEnumerator OnNavi(float t)
	{
		yield return new WaitForSeconds(t);
		navi.gameObject.SetActive(true);
		// isOn can be cleared here because the now visible panel keeps Update returning early.
		isOn = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(navi.gameObject.activeSelf || isOn)
		{
			return;
		}
		// Only the MIDDLE stage shows panels from here, each until tapping it sets its flag; T8 is
		// not shown from here.
		if(GameManager.Instance.tutorial_state.state == TutorialState.State.MIDDLE)
		{
			if(SceneManager.Instance.state == SceneManager.STATE.REINFORCE && !GameManager.Instance.tutorial_state.isT9)
			{
				isOn = true;
				OnTutorial(TutorialState.State.T9,0.5f);
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.RAID && !GameManager.Instance.tutorial_state.isT10)
			{
				isOn = true;
				OnTutorial(TutorialState.State.T10,0.5f);
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.SHOP && SceneManager.Instance.s_state == SceneManager.SHOP_STATE.S_BATTLE && !GameManager.Instance.tutorial_state.isT11)
			{
				isOn = true;
				OnTutorial(TutorialState.State.T11,0.5f);
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.SHOP && SceneManager.Instance.s_state == SceneManager.SHOP_STATE.S_RAID && !GameManager.Instance.tutorial_state.isT12)
			{
				isOn = true;
				OnTutorial(TutorialState.State.T12,0.5f);
			}
		}
			
	}
	//操作別にイベント登録を行う
	public void ButtonProce()
	{

		//NAVIを非表示にする
		navi.gameObject.SetActive(false);
		//story段階ナビの処理
		GameObject obj;
		// AddListener registrations stay in place, so each listener checks that the state is still
		// its own step and otherwise does nothing.
		switch(GameManager.Instance.tutorial_state.state)
		{
		case TutorialState.State.T1:    
			StartCoroutine(Step1Proce());			
			break;
		case TutorialState.State.T2:
			obj = GameObject.Find("SISETSU");
			if(disp_arrow)
			{
				DestroyObject(disp_arrow);
			}
			SetDispArrow(obj.transform);

            // Shows every overlay except indices 7 to 11.
            SetBlack(true,new int[]{ 7,8,9,10,11});

			obj.GetComponent<Button>().onClick.AddListener(() => {
					
				if(GameManager.Instance.tutorial_state.state != TutorialState.State.T2)
				{
					return;
				}
				GameManager.Instance.tutorial_state.state = TutorialState.State.T3;
				TutorialManager.Instance.OnTutorial(TutorialState.State.T3,0.5f);
				DestroyObject(disp_arrow);
			});
			break;
		case TutorialState.State.T3:
			obj = GameObject.Find("LevelBuy");
			SetDispArrow(obj.transform);
			SetBlack(true,new int[]{ 11});
			obj.GetComponent<Button>().onClick.AddListener(() =>
			{
				if(GameManager.Instance.tutorial_state.state != TutorialState.State.T3)
				{
					return;
				}
				DestroyObject(disp_arrow);
				// The buy buttons are found and hooked only after LevelBuy is clicked, and any of
				// them moves the tutorial to T4.
				ShopFarmBoardClass[] boards = FindObjectsOfType<ShopFarmBoardClass>();
				foreach(ShopFarmBoardClass bb in boards)
				{
					bb.buy.onClick.AddListener(() =>
					{
						if(GameManager.Instance.tutorial_state.state != TutorialState.State.T3)
						{
							return;
						}
						GameManager.Instance.tutorial_state.state = TutorialState.State.T4;
						this.OnTutorial(TutorialState.State.T4,0.5f);
					});
				}
			});
			break;
		case TutorialState.State.T4:
			obj = GameObject.Find("tab_farm");
			if(disp_arrow)
			{
				DestroyObject(disp_arrow);
			}
			SetDispArrow(obj.transform);
			SetBlack(true,new int[]{1,11});
			obj.GetComponent<Button>().onClick.AddListener(() => {
				if(GameManager.Instance.tutorial_state.state != TutorialState.State.T4)
				{
					return;
				}
				DestroyObject(disp_arrow);
				GameManager.Instance.tutorial_state.state = TutorialState.State.T5;
				this.OnTutorial(TutorialState.State.T5,0.5f);
				// The overlays for T5 are set here, before the T5 panel is tapped.
				SetBlack(true,new int[]{7,8,9,10});
			});
			break;
            
        case TutorialState.State.T5:
			PresentClass[] b = FindObjectsOfType<PresentClass>();
			SetBlack(true,new int[]{7,8,9,10});
			foreach(PresentClass bb in b)
			{
				bb.GetComponent<Button>().onClick.AddListener(() => {

					if(GameManager.Instance.tutorial_state.state != TutorialState.State.T5)
					{
						return;
					}
                    // TouchStepT5 changes the state to T6 at once, so further present clicks are
                    // ignored during its 3.5 second wait.
                    this.StartCoroutine(TouchStepT5());
				});
			}
			break;
		case TutorialState.State.T6:	
			obj = GameObject.Find("tab_battle");
			if(disp_arrow)
			{
				DestroyObject(disp_arrow);
			}
			SetDispArrow(obj.transform);
			SetBlack(true,new int[]{2,7,8,9,10});
			obj.GetComponent<Button>().onClick.AddListener(() => {
				if(GameManager.Instance.tutorial_state.state != TutorialState.State.T6)
				{
					return;
				}
				DestroyObject(disp_arrow);
				GameManager.Instance.tutorial_state.state = TutorialState.State.T7;
				this.OnTutorial(TutorialState.State.T7,0.5f);
				SetBlack(false,null);
			});
			break;
		case TutorialState.State.T7:
			SetBlack(false,null);
			// Tapping the T7 panel ends the scripted steps and hands over to the scene-based
			// MIDDLE checks in Update.
			GameManager.Instance.tutorial_state.state = TutorialState.State.MIDDLE;
			break;


		case TutorialState.State.MIDDLE:	
			// Tapping a MIDDLE panel sets the flag that matches the current scene, then checks
			// whether all five are done.
			if(SceneManager.Instance.state == SceneManager.STATE.BATTLE && !GameManager.Instance.tutorial_state.isT8)
			{
				GameManager.Instance.tutorial_state.isT8 = true;
				CheckEnd();
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.REINFORCE && !GameManager.Instance.tutorial_state.isT9)
			{
				GameManager.Instance.tutorial_state.isT9 = true;
				CheckEnd();
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.RAID && !GameManager.Instance.tutorial_state.isT10)
			{
				GameManager.Instance.tutorial_state.isT10 = true;
				CheckEnd();
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.SHOP && SceneManager.Instance.s_state == SceneManager.SHOP_STATE.S_BATTLE && !GameManager.Instance.tutorial_state.isT11)
			{
				GameManager.Instance.tutorial_state.isT11 = true;
				CheckEnd();
			}
			else if(SceneManager.Instance.state == SceneManager.STATE.SHOP && SceneManager.Instance.s_state == SceneManager.SHOP_STATE.S_RAID && !GameManager.Instance.tutorial_state.isT12)
			{
				GameManager.Instance.tutorial_state.isT12 = true;
				CheckEnd();
			}


			break;

		}
			
	}
	//ボタンを押したときの終わりチェック
	void CheckEnd()
	{
		TutorialState t = GameManager.Instance.tutorial_state;

		if(t.state == TutorialState.State.MIDDLE)
		{
			if(t.isT8 && t.isT9 && t.isT10 && t.isT11 && t.isT12)
			{
				GameManager.Instance.tutorial_state.state = TutorialState.State.END;
				// Destroying this object also stops its Update and any coroutines running on it.
				DestroyObject(this.gameObject);
			}
		}
	}
	//T8 バトル側がそもそもステータス管理してないから

	public IEnumerator buttonReceiveT8()
	{
		// Lets a caller wait, one frame at a time, until the T8 flag has been set.
		while(!GameManager.Instance.tutorial_state.isT8)
		{
			yield return 0;
		}
	}


	IEnumerator Step1Proce()
	{
		navi.gameObject.SetActive(false);
		//マップアイテムを探す
		GameObject obj;

		// Polls once per frame until an object named MapItem exists.
		while((obj = GameObject.Find("MapItem")) == null)
		{
			yield return null;
		}

		Debug.Log("mitukatta");
		if(disp_arrow)
		{
			DestroyObject(disp_arrow);
		}
		// Unlike SetDispArrow, this leaves the arrow as a child of MapItem.
		disp_arrow = GlobalSpace.CreateObject(arrow,obj.transform);
		disp_arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,50);
		SetBlack(true,new int[]{7,8,9,10});


		obj.GetComponent<Button>().onClick.AddListener(() => 
				{
					Debug.Log("aaa1");
					if(GameManager.Instance.tutorial_state.state != TutorialState.State.T1)
					{
						return;
					}
					Debug.Log("aaa2");
					StartCoroutine(TouchStepT1());
				}
		);
	}
	IEnumerator TouchStepT1()
	{
		// The state moves to T2 before the 2.5 second wait, so repeated MapItem clicks do nothing
		// meanwhile.
		DestroyObject(disp_arrow);
		GameManager.Instance.tutorial_state.state = TutorialState.State.T2;
		yield return new WaitForSeconds(2.5f);
		OnTutorial(TutorialState.State.T2,0);
		SetBlack(true,new int[]{7,8,9,10,11});
	}

	IEnumerator TouchStepT5()
	{
		GameManager.Instance.tutorial_state.state = TutorialState.State.T6;
		yield return new WaitForSeconds(3.5f);
		OnTutorial(TutorialState.State.T6,0);
	}

	public void SetBlack(bool isShown,int[] open)
	{
		//blackをすべてisShownに合わせて表示切替する
		foreach(Image ii in black)
		{
			ii.gameObject.SetActive(isShown);
		}
		//指定したのを表示しない
		if(open == null)
		{
			return;
		}
		// Indices must lie within black; e.g. {7,8,9,10} leaves every overlay shown except those
		// four.
		foreach(int i in open)
		{
			black[i].gameObject.SetActive(false);
		}
	}
	public void SetDispArrow(Transform trans)
	{
		disp_arrow = GlobalSpace.CreateObject(arrow,trans);
		disp_arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,50);
		// SetParent keeps the world position by default, so the arrow stays over the target while
		// becoming a child of this object.
		disp_arrow.transform.SetParent(this.transform);
	}
}
