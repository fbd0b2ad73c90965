/*
 * Shows the current stage as "n / 47" and places a marker icon on a grid of stages, eight to a
 * row. Row and column come from the stage number.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherStageManager : BaseOtherManager
{
	[SerializeField] private Text now;
	[SerializeField] private RectTransform icon;

	private void Awake()
	{
		base.Awake();

		int stageNum = SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id;
		// An id of -1 is shown as stage 1, and ids above 47 are capped at 47.
		if (stageNum == -1) {
			stageNum = 1;
		} else if (stageNum > 47) {
			stageNum = 47;
		}
		now.text = stageNum.ToString() + " / 47";
		
		icon.GetComponent<RectTransform>().pivot = new Vector2 (0f,1f);
		icon.GetComponent<RectTransform>().anchorMax = new Vector2 (0f, 1f);
		icon.GetComponent<RectTransform>().anchorMin = new Vector2 (0f, 1f);
		
		int line = (stageNum - 1) / 8;
		int space = (stageNum - 1) % 8;
		icon.localPosition = new Vector2(40 + space * 112, -10 - line * 60);
	}
}
