/*
 * Sets raid attack timing: a minimum cycle of 4 and a minimum interval of 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidBattleManager : BaseRaidBattleManager
{
	protected override float minAttackCycle
	{
		get
		{
			return 4;
		}
	}
	
	protected override float minAttackInterval
	{
		get
		{
			return 0.2f;
		}
	}
}
