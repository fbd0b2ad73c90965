/*
 * Registers a text label on Awake and removes this component once its message is filled.
 */
using UnityEngine;

public class MessageClass : MonoBehaviour {

	public int index;

	void Awake(){
		MessageManager.Instance.ReceiveRequest (this);
	}

	public void SetMessage(string message){
		GetComponent<UnityEngine.UI.Text> ().text = message;
		Destroy (this);
	}
}
