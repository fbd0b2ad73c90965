/*
 * Plain data holders for summon, bomb and related entries, each filled through its constructor.
 * RaidItemState holds a serializable array of nine integers, all starting at zero.
 */
using UnityEngine;
using System;

public class SummonAndBombList  {

	public SummonAndBombList(int i,string n,string d, int r) {
		id = i;
		names = n;
		desc = d;
		raid_id = r;
	}

	public int id {
		get;
		set;
	}

	public string names {
		get;
		set;
	}

	public string desc {
		get;
		set;
	}

	public int raid_id {
		get;
		set;
	}

}

public class SummonItem  {

	public SummonItem(int s,int p) {
		stone = s;
		percent = p;
	}

	public int stone {
		get;
		set;
	}
	public int percent {
		get;
		set;
	}
}

public class BombItem  {

	/// <summary>
	/// The argument order is stone, powerup, percent, damage. All four are ints, so a call with two
	/// of them swapped still compiles.
	/// </summary>
	public BombItem(int s,int po,int pe,int d) {
		stone = s;
		powerup = po;
		percent = pe;
		damage = d;
	}
	
	public int stone {
		get;
		set;
	}
	public int powerup {
		get;
		set;
	}
	
	public int percent {
		get;
		set;
	}
	
	public int damage {
		get;
		set;
	}
}

public class DairantoItem  {

	public DairantoItem(int s,int c) {
		stone = s;
		count = c;
	}
	
	public int stone {
		get;
		set;
	}
	public int count {
		get;
		set;
	}
}

[Serializable]
public class RaidItemState {
	
	public RaidItemState() {
		index = new int[9];
		for(int i = 0; i < index.Length; ++i) {
			index[i] = 0;
		}
	}
	
	public int[] index {
		get;
		set;
	}
}
