/*
 * Holds an extra character's limit and x_attack, which CharaStateManager.CulAttack adds into its
 * attack multiplier; LimitUp raises limit by one and replaces x_attack.
 */
using System;

using UnityEngine;



[Serializable]
public class ExCharaState : BaseCharaState
{
	
	//プロパティ
	public int x_attack {get;set;}

	//インスタンス生成
	public ExCharaState(int Limit,int X_Attack)
	{
		limit = Limit;
		x_attack = X_Attack;
		sum = new BigInt();
	}

	//リミットアップ時にプロパティを操作する
	public void LimitUp(int x)
	{
		limit +=1;
		x_attack = x;
	}
}
