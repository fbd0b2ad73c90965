/*
 * Handles in-app medal purchases. _PaymentProcedure sets a busy flag and asks the billing plugin
 * to buy the product at the given index. The listener's success or failure callback reaches
 * Success or Cancel, and both clear the flag. Success finds the product, adds its medal amount to
 * the player's stones, and for the largest pack also evolves a random unevolved character.
 */
using UnityEngine;
using System;

public class PaymentManager : SingletonMonoBehaviour <PaymentManager>
{
	/// <summary>
	/// Parallel to productIds: entry i is the number of medals for product i.
	/// </summary>
	private int[] medalValues;
	private string[] productIds;
	private bool isProce;
	
	void Start () {
		medalValues = new [] { 100, 300, 1200, 2500, 5000, 10000 };
		productIds = new [] {
			"medal_100",
			"medal_300",
			"medal_1200",
			"medal_2500",
			"medal_5000",
			"medal_10000"
		};
		
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		GreeAdsReward.setAppInfo("YOUR_GREE_SITE_ID", "YOUR_GREE_SITE_KEY", false);
		GreeAdsReward.sendAction("YOUR_GREE_CAMPAIGN_ID","install","androidcatisland://greereward");
	}

	private int GetProductIndex(string str)
	{
		// Returns -1 when the id matches none of the six known products.
		for (int i = 0; i < 6; i++) {
			if (productIds [i] != str) {
				continue;
			}
			return i;
		}
		return -1;
	}

	public void Success (string str)
	{
		int index = this.GetProductIndex(str);
		// An unknown product adds nothing, but it still clears the busy flag so new purchases can
		// start.
		if (index < 0) {
			isProce = false;
			return;
		}
		// Index 5, the 10000-medal product, also grants one evolved character.
		if (index == 5) {
			this.GetEvlChara();
		}
		SingletonMonoBehaviour<GameManager>.Instance.p_state.Stone += medalValues[index];
		Sound.PlaySe ("purchase");
		isProce = false;
	}
	
	public void Cancel ()
	{
		isProce = false;
	}
	
	private void GetBp () {
		SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Add(new BigInt(100000));
	}
	
	private void GetEvlChara () {
		GachaChara[] gacha = CsvManager.ReadGachaChara();
		bool able = false;
		// The random loop below only stops once it finds an unevolved character, so it runs only
		// if at least one exists.
		for (int i = 0; i < 20; i++) {
			if (!SingletonMonoBehaviour<CharaStateManager>.Instance.chara[i].isEvl) {
				able = true;
				break;
			}
		}
		
		if (!able) {
			return;
		}
		
		while (true)
		{
			int num = UnityEngine.Random.Range(0, 20);
			if (!SingletonMonoBehaviour<CharaStateManager>.Instance.chara[num].isEvl)
			{
				SingletonMonoBehaviour<CharaStateManager>.Instance.chara[num].isEvl = true;
				// The evolved rate is taken from the gacha table row with the same index.
				SingletonMonoBehaviour<CharaStateManager>.Instance.chara[num].evlRate = gacha[num].rate;
				break;
			}
		}
	}
	
	public static void PaymentProcedure(int id)
	{
		PaymentManager.Instance._PaymentProcedure(id);
	}
	public void _PaymentProcedure(int id)
	{
		// Only one purchase can run at a time; clicks are ignored until Success or Cancel clears
		// the flag.
		if (isProce) {
			return;
		}
		isProce = true;
		GoogleIAB.purchaseProduct (productIds [id]);
	}
}
