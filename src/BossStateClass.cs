/*
 * Tracks the current boss or enemy by id, hit points, image id and smaller-enemy count; each Set
 * method refills hp to the new max_hp after changing it.
 */
using UnityEngine;
using System;


[Serializable]
public abstract class BaseBossState
{
	public int		 id{get;set;}
	public BigInt max_hp{get;set;}
	public BigInt hp{get;set;}
}

[Serializable]
public class BossStateClass : BaseBossState
{
	public int 		 img_id{get;set;}
	public int		 small_count{get;set;}
	public int 		 small_img_id{get;set;}

	public BossStateClass(int _id)
	{
		id = _id;
		max_hp = new BigInt();
		hp = new BigInt();
		img_id = 0;
		small_count = 0;
	}
	public BossStateClass(int _id,BigInt _max_hp,BigInt _hp,int _img_id,int _small_count)
	{
		id = _id;

		max_hp = new BigInt(_max_hp);
		hp = new BigInt(_hp);
		img_id = _img_id;
		small_count = _small_count;
		small_img_id = 1;
	}



	public void SetNextEnemy()
	{
		// Raises max_hp by 15% per call, e.g. 1000 becomes 1150, then refills hp.
		max_hp.Mul(1.15f);
		hp.Set(max_hp);
	}
	public void SetInitEnemy(BossManageClass manage)
	{
		// Advances the id and loads the smaller-enemy hit points and count from the given settings
		// row.
		id++;
		img_id = manage.img_id;
		max_hp.Set(manage.small_hp);
		hp.Set(max_hp);
		small_count = manage.max_small_count;
	}
	public void SetNextBoss(BigInt _hp)
	{
		max_hp.Set(_hp);
		hp.Set(max_hp);
	}

}
