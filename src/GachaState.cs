/*
 * Holds two plain data records for the gacha tables: one for a level's count and its four BigInt
 * amounts, and one for a character's name parts, points, rate and description. Both constructors
 * build new BigInt objects from their BigInt arguments instead of keeping the caller's instances.
 */
using UnityEngine;

/// <summary>
/// ガチャのレベルのマスタデータ
/// </summary>
public class GachaLevel
{
	public GachaLevel(int c, BigInt s, BigInt m, BigInt l, BigInt b){
		this.count = c;
		// Each amount is rebuilt from the argument, so later changes to the caller's BigInt
		// objects do not reach this record.
		this.small = new BigInt(s);
		this.middle = new BigInt(m);
		this.large = new BigInt(l);
		this.big = new BigInt(b);
	}
	
	public int count {get; set;}
	public BigInt small {get; set;}
	public BigInt middle {get; set;}
	public BigInt large {get; set;}
	public BigInt big {get; set;}
}

/// <summary>
/// キャラクターのマスタデータ
/// </summary>
public class GachaChara
{
	public GachaChara(string pn, string n, BigInt p, float r, string d){
		this.pre_names = pn;
		this.names = n;
		// The points are rebuilt the same way as in GachaLevel.
		this.pt = new BigInt(p);
		this.rate = r;
		this.desc = d;
	}
	
	public string pre_names {get; set;}
	public string names {get; set;}
	public BigInt pt {get; set;}
	public float rate {get; set;}
	public string desc {get; set;}
}
