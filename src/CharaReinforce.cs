/*
 * Holds one row of a character's upgrade data: release and initial prices, power added per level,
 * the multiplier applied on release, and the level cap.
 */
using UnityEngine;

//最下級クラス
public class CharaReinforce
{

	public CharaReinforce(BigInt ReleasePrice,BigInt InitialPrice,BigInt PowerUp,float ReleaseUp,int MaxLevel)
	{
		release_price = ReleasePrice;
		initial_price = InitialPrice;
		power_up = PowerUp;
		release_up = ReleaseUp;
		max_level = MaxLevel;
	}



	public BigInt release_price{get;set;}
	public BigInt initial_price{get;set;}
	public BigInt power_up{get;set;}
	public float release_up{get;set;}
	public int max_level{get;set;}
}
