/*
 * Gives a scene object a fixed table of 255 boss settings slots.
 */
using UnityEngine;

public class BossManager : MonoBehaviour
{
	//クラス配列

	public BossManageClass[] boss_manage = new BossManageClass[255];
}
