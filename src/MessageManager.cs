/*
 * Collects labels that register during startup, fills each from the message table in Start, then
 * destroys itself so the next load creates a fresh collector.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageManager : MonoBehaviour {

	private static MessageManager _singleton;
	public List<MessageClass> messageClassList = new List<MessageClass>();

	public static MessageManager Instance 
	{
		get { return _singleton ?? (_singleton = Generate()); }
	}

	private static MessageManager Generate()
	{
		GameObject newGameObj = new GameObject("MessageManager");
		return newGameObj.AddComponent<MessageManager>();
	}

	void Start(){
		if(messageClassList.Count != 0){
			string[] messages = CsvManager.ReadMessage();
			foreach (MessageClass m in messageClassList){
				// Index is one-based: index 1 reads messages[0].
				m.SetMessage(messages[m.index-1]);
			}		
		}
		// Clearing the singleton lets later Awake calls create a new manager.
		_singleton = null;
		Destroy (this.gameObject);
	}

	public void ReceiveRequest(MessageClass mc){
		messageClassList.Add (mc);
	}
}
