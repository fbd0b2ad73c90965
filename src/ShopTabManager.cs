/*
 * Drives the shop tab bar. Each tab button switches the shop to its SHOP_STATE and swaps the tab
 * sprites, and the payment button reopens the shop in the payment state. Update shows the player's
 * stone count every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopTabManager : MonoBehaviour
{
    [SerializeField] private Button[] btn;
    [SerializeField] private Text stone;
    [SerializeField] private Button kakin;
    private Sprite[] off_tex;
    private Sprite[] on_tex;

    public bool isChanging { get; set; }
    private static UnityEngine.Events.UnityAction tp;

    private void Start()
    {
        off_tex = Resources.LoadAll<Sprite>("Sprites/Shop/Tab/Off");
        on_tex = Resources.LoadAll<Sprite>("Sprites/Shop/Tab/On");
        Sound.PlayBgm("item");

        SetButtonListener(SceneManager.SHOP_STATE.S_FARM);
        SetButtonListener(SceneManager.SHOP_STATE.S_BATTLE);
        SetButtonListener(SceneManager.SHOP_STATE.S_RAID);
        ChangeTabDisplay(SingletonMonoBehaviour<SceneManager>.Instance.s_state);

        kakin.onClick.AddListener(() =>
        {
            Sound.PlaySe("Enter");
            SingletonMonoBehaviour<SceneManager>.Instance.s_state = SceneManager.SHOP_STATE.S_PAYMENT;
            SceneManager.ChangeState(SceneManager.STATE.SHOP);
        });
    }

    private void SetButtonListener(SceneManager.SHOP_STATE state)
    {
        // Buttons are indexed by the SHOP_STATE value, so btn must follow the enum's order.
        Button bt = btn[(int)state];
        bt.onClick.AddListener(() =>
        {
            // isChanging blocks further tab clicks until ApplySelectPosition clears it one second
            // later.
            if (isChanging) return;
            isChanging = true;
            ChangeTabDisplay(state);
            SceneManager.ChangeState(state);
            Sound.PlaySe("Enter");
            StartCoroutine(ApplySelectPosition());
        });
    }

    private IEnumerator ApplySelectPosition()
    {
        yield return new WaitForSeconds(1.0f);
        isChanging = false;
    }

    private void ChangeTabDisplay(SceneManager.SHOP_STATE state)
    {
        // Every tab is first reset to its off sprite, and then the chosen tab gets its on sprite.
        // The payment state leaves all tabs off.
        for(int i = 0; i < btn.Length; i++)
        {
            btn[i].GetComponent<Image>().sprite = off_tex[i];
        }

        int ind = (int)state;

        if(ind == (int)SceneManager.SHOP_STATE.S_PAYMENT)
        {
            return;
        }
        btn[ind].GetComponent<Image>().sprite = on_tex[ind];
    }

    private void Update()
    {
        stone.text = SingletonMonoBehaviour<GameManager>.Instance.p_state.Stone.ToString();
    }
}
