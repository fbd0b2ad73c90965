/*
 * Fills a scroll list with 21 boss boards that load sprites by boss number 1 to 21. Bosses from
 * the current boss onward are drawn as black silhouettes with their front overlay shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherBossManager : BaseOtherManager
{
	private OtherEnemyBoard[] board_class = new OtherEnemyBoard[2 * 10 + 1];
	public Transform content;

	void Start()
	{
		GameObject resource = Resources.Load<GameObject>("Prefabs/Other/OtherBossBoard");
		int now = SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id;
		for (int i = 0; i < board_class.Length; i++) {
			board_class[i] = GlobalSpace.CreateObject(resource, content).GetComponent<OtherEnemyBoard>();
			board_class[i].SetNewEnemy(i + 1, true);
			board_class[i].front.SetActive(false);
			// With a current id of 3, boards 0 and 1 stay revealed, and index 2 (boss 3) and every
			// later board are blacked out.
			if (i >= now - 1) {
				board_class[i].front.SetActive(true);
				board_class[i].teki.color = Color.black;
				board_class[i].anime.color = Color.black;
			}
		}
	}
}
