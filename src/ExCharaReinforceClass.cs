/*
 * Holds two small records: a name and description pair, and an extra-character upgrade row pairing
 * a stone value with an attack multiplier.
 */
using UnityEngine;
using System;
//キャラ強化管理クラス

//キャラクター簡易オブジェクトクラス
[Serializable]
public class ExCharaList
{
	public ExCharaList(string n,string d)
	{
		names = n;
		desc = d;
	}
	public string names{get;set;}
	public string desc{get;set;}
}

//戦士の強化
[Serializable]
public class ExCharaReinforce
{

	public ExCharaReinforce(int Valie,int X_Attack)
	{
		stone = Valie;
		x_attack = X_Attack;
	}


	public int stone{get;set;}
	public int x_attack{get;set;}

}
