/*
 * One row of the awakening list: SetButton stores the row's index and makes its buy button call
 * GachaManager.Buy with it; gm is read at click time, so it must be assigned before any click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using MiniJSON;
using UnityEngine.Events;

public class RaidEvlBoard : MonoBehaviour
{
    public int id;
    public bool isExchanged { get; set; } //true:交換済み
    public GachaManager gm;
    public Text names;
    public Text desc;
    public Text stone;
    public Button buy;
    public Image[] chara;
    // Use this for initialization
    public void SetButton(int i)
    {
        id = i;
        buy.onClick.AddListener(() =>
     {
         gm.Buy(id);
     });
    }
}
