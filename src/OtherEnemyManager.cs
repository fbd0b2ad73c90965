/*
 * Fills the enemy list with 21 boards for enemies 1 to 21, all with their front overlay hidden, so
 * every enemy is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherEnemyManager : BaseOtherManager
{
	private OtherEnemyBoard[] board_class = new OtherEnemyBoard[21];
	public Transform content;

	void Start()
	{
		GameObject resource = Resources.Load<GameObject>("Prefabs/Other/OtherEnemyBoard");
		for (int i = 0; i < board_class.Length; i++) {
			board_class[i] = GlobalSpace.CreateObject(resource, content).GetComponent<OtherEnemyBoard>();
			board_class[i].SetNewEnemy(i + 1, false);
			board_class[i].front.SetActive(false);
		}
	}
}
