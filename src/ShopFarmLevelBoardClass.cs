/*
 * The farm level-up row. isProce blocks repeated clicks until ShopFarmManager.LevelUp clears it,
 * and isFil marks that the boss requirement is met.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopFarmLevelBoardClass : MonoBehaviour
{
	public ShopFarmManager sf;
	public Text value;
	public GameObject black;
	public Button buy;
	public Text boss;
	public bool isFil;
	public bool isProce;

	private void Start()
	{
		isFil = false;
		isProce = false;
		buy.onClick.AddListener(() =>
		{
			if (isProce) return;
			isProce = true;
			Sound.PlaySe("purchase");
			sf.LevelUp();
		});
	}
}
