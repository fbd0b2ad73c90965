/*
 * Spawns the shop tab prefab under the canvas on Awake. Derived shops can call CreateConfirmPopup
 * to spawn the payment confirm popup at a fixed anchored position and fade it in.
 */
using UnityEngine;

public class BaseShopManager : MonoBehaviour {

	[SerializeField] Transform canvas;

	protected void Awake() {
		GameObject master = Resources.Load<GameObject>("Prefabs/Shop/ShopTab");
		GameObject obj = GlobalSpace.CreateObject(master, canvas);
		obj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (68f, -80f);
	}

	protected void CreateConfirmPopup() {
		GameObject master = Resources.Load<GameObject> ("Prefabs/Payment/confirm");
		GameObject obj = GlobalSpace.CreateObject (master, canvas);
		obj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (68f, 0f);
		obj.GetComponent<ConfirmClass> ().Visible ();
	}
}
