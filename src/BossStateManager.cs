/*
 * Holds the boss, raid boss and raid item states as a singleton; LoadBossState pulls all three
 * from StateFileManager, and ResetBossState rebuilds them from defaults and saves them.
 */
using UnityEngine;

public class BossStateManager : SingletonMonoBehaviour<BossStateManager>
{
	public BossStateClass boss_state;
	public RaidBossStateClass raid_boss_state;

	public RaidItemState raid_item;
	public void LoadBossState()
	{
		boss_state = StateFileManager.Instance.LoadBossState();
		raid_boss_state = StateFileManager.Instance.LoadRaidBossState();
		raid_item = StateFileManager.Instance.LoadRaidItemState();
	}
	public void ResetBossState()
	{
		Debug.Log("ボスのリセット");
		BossManageClass[] clas = CsvManager.ReadBossManage();
		// The first boss settings row seeds the state: id 1, with both max hp and hp taken from
		// its smaller-enemy hp.
		Instance.boss_state = new BossStateClass(1, clas[0].small_hp,clas[0].small_hp, clas[0].img_id, clas[0].max_small_count);
		StateFileManager.Instance.SaveBossState();

		raid_boss_state = new RaidBossStateClass(-1);
		raid_item = new RaidItemState();
		StateFileManager.Instance.SaveBossState();
		StateFileManager.Instance.SaveRaidBossState();
		StateFileManager.Instance.SaveRaidItemState();
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
