/*
 * A component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class ShopItemManager : MonoBehaviour
{
	private void Start()
	{

	}
	
	private void Update()
	{
	
	}
}
