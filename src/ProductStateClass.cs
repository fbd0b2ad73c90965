/*
 * Defines three data records: a product's saved status and time, a product's release settings row,
 * and the conditions for each farm level.
 */
using UnityEngine;
using System;


[Serializable]
public class ProductState
{
	public ProductState()
	{
		//ステートクラス
		pre_time = DateTime.Now.AddDays(-1);
		status = 0;
	}
		

	//プロパティ
	public DateTime pre_time{get;set;}
	public int status{get;set;}
}



[Serializable]
public class ProductRelease
{

	/// <summary>
	/// Only the BigInt value is wrapped in a new object; the other arguments are stored as given.
	/// </summary>
	public ProductRelease(int _leve,string _name,BigInt _value,int _value_stone,int _interval,int _reward, Vector2 _pos,string _img_name,bool _is_farm)
	{
		level = _leve;
		product_name = _name;
		value = new BigInt(_value);
		value_stone = _value_stone;
		interval = _interval;
		reward = _reward;
		pos = _pos;
		img_name = _img_name;
		isFarm = _is_farm;
	}


	//プロパティ
	public int level{get;set;}
	public string product_name{get;set;}
	public BigInt value{get;set;}
	public int value_stone{get;set;}
	public int interval{get;set;}
	public int reward{get;set;}//ボスに当たるダメージ
	public Vector2 pos{get;set;}//アニメーションの位置位置
	public string img_name{get;set;}
	public bool isFarm{get;set;}
}
//FarmのLevelごとの解放条件について
[Serializable]
public class FarmLevelRelease
{
	public FarmLevelRelease(int count,BigInt val,int stone)
	{
		battle_count = count;
		value = new BigInt(val);
		stone_value = stone;
	}


	public int battle_count{get;set;}
	public BigInt value{get;set;}
	public int stone_value{get;set;}

}
