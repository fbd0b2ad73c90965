/*
 * Holds the raid lobby's UI references for RaidManager and runs the ranking popup. Awake creates
 * the fader for hosyu_pop, so it exists before any click. Visible fades in and only then enables
 * the close buttons, and Remove disables them before fading out, so close presses are only taken
 * while the popup is fully shown. The gacha button opens the gacha screen through SceneManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RaidReferManager : MonoBehaviour {
    // スタミナ
    public Image[] stamina;
    public Sprite[] stamina_tex;

    // 時間
    public Text rest_time;
    public Text point;
    // ボス系
    public Text hp;
    public Text level;
    public GageClass gage;

    //ボタン
    public Button fight_conf;
    public Button muso_conf;
    public Button shop;
    public Button gacha;
    // 討伐上限が上がった
    public Text max_taoseru;

    public Button kaihuku;
    // 現在の期間
    public Text term;

    public Image chara;

    public Text desc;

    public Text boss_name;
    public Sprite[] chara_tex;

    public Text rank;
    public Button hosyu;
    public GameObject hosyu_pop;

    public Text[] top_user;
    public Button[] top_close;

    public GameObject RaidResult;
    private PopupFade popupFade;

    void Awake()
    {
        popupFade = new PopupFade(hosyu_pop.gameObject);
    }
    // Pop Up 表示 / 削除
    public void Visible()
    {
        StartCoroutine(_Visible());
    }
    IEnumerator _Visible()
    {
        yield return StartCoroutine(popupFade.FadeIn());
        foreach (var p in top_close) p.enabled = true;
    }
    void Remove()
    {
        foreach (var p in top_close) p.enabled = false;
        StartCoroutine(popupFade.FadeOut());
    }


    void Start()
    {
        gacha.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeGacha();
            Sound.PlaySe("Enter");
        });


        hosyu.onClick.AddListener(() =>
        {
            hosyu_pop.SetActive(true);
            Visible();
            Sound.PlaySe("Enter");
        });

        foreach (var x in top_close)
        {
            x.onClick.AddListener(() =>
            {
                Remove();
            });
        }


    }

    /// <summary>
    /// Sets the three stamina icons left to right: the first cnt use stamina_tex[0] and the rest
    /// use stamina_tex[1], so cnt 2 gives tex[0], tex[0], tex[1]; this needs three icons and two
    /// textures.
    /// </summary>
    public void StaminaUpdate(int cnt)
    {
        bool[] judge = {cnt > 0, cnt > 1, cnt > 2 };
        for(int i = 0; i < 3; i++)
        {
            stamina[i].sprite = judge[i] ? stamina_tex[0] : stamina_tex[1];
        }
    }
}
