/*
 * Holds a character's upgrade state: level, limit, price, base power, and a calculated power equal
 * to base power times evlRate times a bonus rate. Buy, LevelUp and LimitUp each change level,
 * limit, price and power, then recompute calculated with the bonus given as a BigInt or a float.
 */
using System;

using UnityEngine;

//最下級クラス
[Serializable]
public abstract class BaseCharaState
{
	public int limit{get;set;}
	public BigInt sum{get;set;}

	//全戦士のパワーを算出する関数
	public void SumCul(BigInt power)
	{
		// Adds power into the running total in sum, which must already have been set.
		sum.Add(power);
	}
}

//プレーヤ用の戦士クラス


[Serializable]
public class CharaState : BaseCharaState
{


	//インスタンス生成
	public CharaState()
	{
		limit = 0;
		level = 0;
		price = new BigInt();
		power = new BigInt();
		sum = new BigInt();//sum。チャージするのに使う
		isEvl = false;
		evlRate = 1.0f;
	}

	//インスタンス生成
	public CharaState(int Limit,int Level,BigInt Price,BigInt Power)
	{
		// This constructor leaves sum and calculated unset; calculated is filled only by
		// SetCalculated.
		limit = Limit;
		level = Level;
		price = Price;
		power = Power;
		isEvl = false;
		evlRate = 1.0f;
	}


	//プロパティ
	public int level{get;set;}
	public BigInt price{get;set;}
	public BigInt power{get;set;}
	public BigInt calculated{get;set;}
	public bool isEvl{get;set;}//演出するかどうかのフラグ
	public float evlRate{get;set;}

	//レベルアップ費用とパワーアップ費用の計算
	public void LevelUp(BigInt power_up,BigInt a)
	{
		level +=1;
		// Each level raises the price by 15%, e.g. 100 becomes 115.
		price.Mul(1.15f);
		power.Add(power_up);
		SetCalculated(a);
	}
	public void LevelUp(BigInt power_up,float a)
	{
		level +=1;
		price.Mul(1.15f);
		power.Add(power_up);
		SetCalculated(a);
	}
	//リミットアップ時にプロパティを操作する
	public void LimitUp(float release_up,BigInt init_price,BigInt a)
	{
		limit +=1;
		// Raising the limit restarts the level at 1 and the price at init_price, and multiplies
		// power by release_up.
		level = 1;
		price.Set(init_price);
		power.Mul(release_up);
		SetCalculated(a);
	}
	public void LimitUp(float release_up,BigInt init_price,float a)
	{
		limit +=1;
		level = 1;
		price.Set(init_price);
		power.Mul(release_up);
		SetCalculated(a);
	}
	//購入時にプロパティを操作する
	public void Buy(BigInt init_price,BigInt power_up,BigInt a)
	{
		limit = 1;
		level = 1;
		price.Set(init_price);
		power.Set(power_up);
		SetCalculated(a);
	}
	public void Buy(BigInt init_price,BigInt power_up,float a)
	{
		limit = 1;
		level = 1;
		price.Set(init_price);
		power.Set(power_up);
		SetCalculated(a);
	}



	public void SetCalculated(BigInt bonus_rate)
	{
		// Example: power 200 with evlRate 1.0 and a bonus of 1.5 gives a calculated value of 300.
		calculated = new BigInt(power);
		calculated.Mul(evlRate);
		calculated.Mul(bonus_rate);
	}
	public void SetCalculated(float bonus_rate)
	{
		calculated = new BigInt(power);
		calculated.Mul(evlRate);
		calculated.Mul(bonus_rate);
	}



}
