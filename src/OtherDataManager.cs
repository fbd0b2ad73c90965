/*
 * Lists the player's daily records newest first. It copies the daily dictionary into a
 * SortedDictionary that uses a reversed date comparer, then creates one board for each entry in
 * that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherDataManager : BaseOtherManager
{
	public Transform content;

	/// <summary>
	/// Wraps another comparer and swaps its arguments, which reverses the sort order.
	/// </summary>
	private class ReverseComparer<T> : IComparer<T>
	{
		private IComparer<T> comparer;
		public ReverseComparer(IComparer<T> comparer)
		{
			this.comparer = comparer;
		}
		
		public int Compare(T x, T y)
		{
			return comparer.Compare(y,x);
		}
	}

	void Start ()
	{
		GameObject resource = Resources.Load<GameObject>("Prefabs/Other/OtherDailyBoard");
		IComparer<DateTime> reverseComparer = new ReverseComparer<DateTime>(Comparer<DateTime>.Default);
		// Because the copy comes from a dictionary, each date appears only once; with the reversed
		// comparer, the latest date is listed first.
		SortedDictionary<DateTime,BigInt> all_data = new SortedDictionary<DateTime, BigInt>(SingletonMonoBehaviour<GameManager>.Instance.p_state.daily, reverseComparer);
		
		foreach (KeyValuePair<DateTime,BigInt> daily in all_data) {
			DailyClass active_class = GlobalSpace.CreateObject (resource, content).GetComponent<DailyClass> ();
			active_class.SetInit(daily);
		}
	}

	void Update ()
	{
	}
}
