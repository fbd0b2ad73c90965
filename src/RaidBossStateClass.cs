/*
 * Tracks a raid boss's level and hit points, starting at level 1 with 10000 hp.
 */
using UnityEngine;
using System;



[Serializable]
public class RaidBossStateClass : BaseBossState
{
	public int 		 level{get;set;}

	public RaidBossStateClass(int _id)
	{
		id = _id;
		level = 1;
		max_hp  = new BigInt(10000);
		hp = new BigInt(max_hp);
	}
	public void LevelUp()
	{
		level++;
		// Growth depends on the new level: up to 50 it doubles, so level 2 has 20000 hp; later
		// bands multiply by 1.2, 1.1, 1.05, 1.15 and 1.2, and above 1000 by 1.5.
		if(level < 51)
		{
			max_hp.Mul(2.0f);
		}
		else if(level < 101)
		{
			max_hp.Mul(1.2f);
		}
		else if(level < 201)
		{
			max_hp.Mul(1.1f);
		}
		else if(level < 301)
		{
			max_hp.Mul(1.05f);
		}
		else if(level < 501)
		{
			max_hp.Mul(1.15f);
		}
        else if(level < 1001)
        {
            max_hp.Mul(1.2f);
        }
		else 
		{
			max_hp.Mul(1.5f);	
		}
		hp.Set(max_hp);
	}

	public void Heal()
	{
		hp.Set(max_hp);
	}
}
