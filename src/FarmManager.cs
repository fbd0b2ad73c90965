/*
 * Runs the farm scene. At start it loads product data and sprites, then builds a gift box or a
 * plot on the map for each product entry according to its status, and restacks them so lower items
 * draw on top. Plots and gift boxes call back into it: a tapped ripe plot calls Harvest, which
 * sells it, spawns coins and fades the plot out and back in; each collected coin calls CoinAdd,
 * which feeds a five-second combo that Update counts down; an opened gift box calls CreateMapItem
 * and then RemovePresent. Plot progress lives in the shared ProductState list, where pre_time
 * marks the last harvest and status records what is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FarmManager : MonoBehaviour
{

    [SerializeField]
    private GameObject noTouch;
    public Transform japan_map;
    private GameObject map_item_prefab;
    public GameObject rest_time;

    public CoinManager cm;
    public GameObject coin;

    public Text combo_money;
    public Text combo_count;

    public GameObject present;
    public Transform pm;

    public Button link;

    public float ComboTimer { get; set; }
    public BigInt ComboMoney { get; set; }
    public long ComboCount { get; set; }

    private ProductRelease[] productReleases;

    /// <summary>
    /// Both dictionaries are keyed by product index, the same index used for the ProductState list
    /// and for productReleases.
    /// </summary>
    private Dictionary<int, MapItemClass> mapItemDic = new Dictionary<int, MapItemClass>(); // 土地
    private Dictionary<int, RectTransform> presentDic = new Dictionary<int, RectTransform>(); // プレゼント

    /// <summary>
    /// Keys are sprite names with their last four characters removed; see LoadSprite.
    /// </summary>
    private Dictionary<string, Sprite> itemSpriteDic = new Dictionary<string, Sprite>(); // 土地上にあるもの
    private Dictionary<string, Sprite> iconSpriteDic = new Dictionary<string, Sprite>(); // 右下の時間にあるもの

    private void Start()
    {
        noTouch.SetActive(false);
        Resources.UnloadUnusedAssets();
        map_item_prefab = Resources.Load<GameObject>("Prefabs/Farm/MapItem");
        // Product data and sprites must be loaded before GenerateProduct, which looks up both.
        productReleases = CsvManager.ReadProductRelease();

        LoadSprite();

        link.onClick.AddListener(() =>
        {
            Sound.PlaySe("Enter");
            SingletonMonoBehaviour<SceneManager>.Instance.s_state = SceneManager.SHOP_STATE.S_FARM;
            SceneManager.ChangeState(SceneManager.STATE.SHOP);
        });
        Sound.PlayBgm("farm");

        PlayerState player = SingletonMonoBehaviour<GameManager>.Instance.p_state;
        ComboMoney = new BigInt(player.ComboMoney);
        ComboCount = player.ComboCount;
        ComboTimer = player.ComboTimer;
        // The combo panel is shown only if the saved timer has not run out, so a combo in progress
        // carries over into the scene.
        ComboUpdate(ComboTimer >= 0);
        GenerateProduct();
    }

    private void GenerateProduct()
    {
        // index counts every entry, including skipped ones, so it stays aligned with
        // productReleases, which needs at least as many entries as the product list.
        int index = -1;
        foreach (ProductState p in SingletonMonoBehaviour<ProductStateManager>.Instance.product)
        {
            index++;
            ProductRelease pro_rel = productReleases[index];
            // Status 0 shows nothing, 1 shows a gift box, and any other value shows a plot.
            if (p.status == 0)
            {
                continue;
            }
            else if (p.status == 1)
            {
                GameObject o = GlobalSpace.CreateObject(present, japan_map);
                o.GetComponent<PresentClass>().fm = this;
                o.GetComponent<PresentClass>().id = index;
                string imgName = pro_rel.img_name + "_1";
                Sprite spr = GetItemSprite(imgName);
                RectTransform rt = o.GetComponent<RectTransform>();
                rt.localScale = Vector3.one * 0.95f;
                rt.anchoredPosition = pro_rel.pos;
                // Same placement as CreateMapItem: a 200x120 sprite gives a 100x60 box, the pivot
                // moves to bottom centre and the position shifts by (50, -60), so pro_rel.pos ends
                // up as the sprite's top-left corner.
                rt.sizeDelta = new Vector2(spr.rect.width / 2, spr.rect.height / 2);
                rt.pivot = new Vector2(0.5f, 0f);
                rt.anchoredPosition += new Vector2(rt.sizeDelta.x / 2, -rt.sizeDelta.y);
                // The box then gets a fixed 100x60 size, scaled by the sprite width over 200, so a
                // 300-wide sprite gives scale 1.5; this replaces the 0.95 scale set above.
                rt.sizeDelta = new Vector2(100, 60);
                rt.localScale = new Vector2(spr.rect.width / 200, spr.rect.width / 200);
                presentDic.Add(index, rt);
            }
            else
            {
                // Draw order is not updated for each plot; it is done once after the loop.
                CreateMapItem(index, false);
            }
        }
        UpdateDrawOrder();
    }

    // 画像の描画順を決める
    private void UpdateDrawOrder()
    {
        List<RectTransform> list = new List<RectTransform>();
        foreach (MapItemClass m in mapItemDic.Values)
        {
            list.Add(m.rectTransform);
        }
        foreach (RectTransform rt in presentDic.Values)
        {
            list.Add(rt);
        }

        // 下にあるものを早く描画させる
        list.Sort((a, b) =>
        {
            return (int)((a.anchoredPosition.y - b.anchoredPosition.y) * 100);
        });

        // 描画順を入れ替え
        foreach (RectTransform r in list)
        {
            r.SetAsFirstSibling();
        }

    }

    // スプライトの読み込み
    private void LoadSprite()
    {
        Sprite[] list = Resources.LoadAll<Sprite>("Sprites/MapItem/");
        foreach (Sprite s in list)
        {
            // A sprite is found under "img_name_1" only if its asset name has exactly four more
            // characters; two sprites that trim to the same key make Dictionary.Add throw.
            itemSpriteDic.Add(s.name.Substring(0, s.name.Length - 4), s);
        }

        list = Resources.LoadAll<Sprite>("Sprites/ShopIcon/");
        foreach (Sprite s in list)
        {
            iconSpriteDic.Add(s.name.Substring(0, s.name.Length - 4), s);
        }

    }

    // プレゼント更新に使用
    public void RemovePresent(int id)
    {
        // Called by a gift box after it has created its plot, so the box's RectTransform leaves
        // the draw-order list before the box is destroyed.
        presentDic.Remove(id);
    }

    public void CreateMapItem(int i, bool isUpdateOrder=true)
    {
        ProductState product = SingletonMonoBehaviour<ProductStateManager>.Instance.product[i];
        ProductRelease pro_rel = productReleases[i];
        // Marks the shared ProductState as a plot, so a gift box that has been opened is built as
        // a plot the next time.
        product.status = 2;
        int timer = (int)(DateTime.Now.Subtract(product.pre_time)).TotalSeconds;
        // The plot is ripe once at least interval seconds have passed since the last harvest; for
        // example, interval 60 with pre_time 90 seconds ago gives timer 90, so the plot is ripe.
        bool isGrow = pro_rel.interval <= timer;

        GameObject o = GlobalSpace.CreateObject(map_item_prefab, japan_map);
        MapItemClass m = o.GetComponent<MapItemClass>();

        m.rectTransform.localScale = Vector3.one * 0.95f;
        m.rectTransform.anchoredPosition = pro_rel.pos;
        Sprite spr;
        // Unripe farm plots show the "_0" sprite in full colour; other unripe products keep the
        // "_1" sprite but are tinted black at half alpha, as a silhouette.
        if (!isGrow && pro_rel.isFarm)
        {
            spr = GetItemSprite(pro_rel.img_name + "_0");
        }
        else
        {
            spr = GetItemSprite(pro_rel.img_name + "_1");
        }
        m.img.sprite = spr;
        m.rectTransform.sizeDelta = new Vector2(spr.rect.width / 2, spr.rect.height / 2);
        m.rectTransform.pivot = new Vector2(0.5f, 0f);
        m.rectTransform.anchoredPosition += new Vector2(m.rectTransform.sizeDelta.x / 2, -m.rectTransform.sizeDelta.y);

        m.interval = pro_rel.interval;
        m.product = product;
        m.id = i;
        m.fm = this;

        if (isGrow)
        {
            // Grow switches to the ripe sprite and animates it; the plot can be sold only when
            // that finishes.
            m.Grow();
        }
        else
        {
            m.state = MapItemClass.State.Waiting;
            m.thumb.gameObject.SetActive(false);

            if (pro_rel.isFarm) {
                m.img.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                m.img.color = new Color(0f, 0f, 0f, 0.5f);
            }
        }

        // Add throws if a plot already exists for this index.
        mapItemDic.Add(i, m);

        if (isUpdateOrder)
        {
            UpdateDrawOrder();
        }
    }

    public Sprite GetItemSprite(string imgName)
    {
        // Logs and returns null when no sprite has this key.
        if (!itemSpriteDic.ContainsKey(imgName))
        {
            Debug.Log("spriteが見つからない:" + imgName);
            return null;
        }
        return itemSpriteDic[imgName];
    }

    private Sprite GetIconSprite(string imgName)
    {
        if (!iconSpriteDic.ContainsKey(imgName))
        {
            Debug.Log("spriteが見つからない:" + imgName);
            return null;
        }
        return iconSpriteDic[imgName];
    }

    private MapItemClass GetMapItem(int id)
    {
        if (!mapItemDic.ContainsKey(id))
        {
            Debug.LogError("idが存在しない");
            return null;
        }
        return mapItemDic[id];
    }


    // 青果店判定
    public void Harvest(int id)
    {
        // For farm products, one tap sells every plot that shows the same sprite as the tapped
        // one, so all ripe plots of that image are sold together; unripe farm plots show "_0" and
        // do not match. Other products sell only the tapped plot.
        if (productReleases[id].isFarm)
        {
            string imgName = GetMapItem(id).img.sprite.name;
            foreach (MapItemClass m in mapItemDic.Values)
            {
                if (m.img.sprite.name == imgName)
                {
                    // HarvestItem starts ItemFade, which runs up to its first yield at once and
                    // switches a farm plot to its "_0" sprite, so no plot is sold twice in this
                    // loop.
                    HarvestItem(m.id);
                }
            }
        }
        else
        {
            HarvestItem(id);
        }

    }

    // 収穫して売る
    public void HarvestItem(int id)
    {
        ProductState product = SingletonMonoBehaviour<ProductStateManager>.Instance.product[id];
        ProductRelease pro_rel = productReleases[id];
        // Resetting pre_time restarts the growth countdown that MapItemClass.Update checks.
        product.pre_time = DateTime.Now;

        StartCoroutine(ItemFade(id));

        MapItemClass m = GetMapItem(id);
        m.state = MapItemClass.State.Waiting;
        m.thumb.gameObject.SetActive(false);

        // The total value is attack times reward, split evenly over coinCount coins, each coin
        // carrying one share.
        BigInt coinValue = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.GetAttack());
        coinValue.Mul(pro_rel.reward);

        // The coin count grows with the reward but is capped at 120; for example, reward 40 gives
        // coinCount = 50 and size = ln 50 ≈ 3.9, so coins scatter within x ±7.8 and y from -2.0 to
        // 3.9 around the plot.
        int coinCount = Mathf.Min((int)(pro_rel.reward * 1.25f), 120);
        coinValue.Mul(1f/coinCount);
        float size = Mathf.Log(coinCount);
        for (int i = 0; i < coinCount; i++)
        {
            GameObject o = GlobalSpace.CreateObject(this.coin, m.transform);
            CoinClass c = o.GetComponent<CoinClass>();
            c.fm = this;
            c.coin = coinValue;
            c.coinManager = cm;
            Vector2 pos = new Vector2(UnityEngine.Random.Range(-2f * size, 2f * size), UnityEngine.Random.Range(-0.5f * size, 1f * size));
            // The start timer is minus the distance from (0, 0.25·size) divided by 10, so coins
            // farther away start with a more negative value.
            c.timer = -Vector2.Distance(pos, new Vector2(0, 0.25f * size)) / 10f;
            RectTransform rt = c.GetComponent<RectTransform>();
            rt.anchoredPosition = pos;
            rt.localScale = new Vector3(0.1f, 0.1f);
            // Coins are created under the plot so they can be placed there, then moved under the
            // coin manager keeping their world position; point is read after the move, so it is in
            // the coin manager's local space.
            c.transform.SetParent(cm.transform);
            // init is the plot's local position raised by half its height.
            c.init = m.GetComponent<RectTransform>().localPosition +
                new Vector3(m.GetComponent<RectTransform>().sizeDelta.x * 0f, m.GetComponent<RectTransform>().sizeDelta.y / 2, 0f);
            c.point = rt.localPosition;
            c.second = UnityEngine.Random.Range(1f, 2f);
        }

    }

    // 収穫前と後のスプライトをバチって変えるやつ
    private System.Collections.IEnumerator ItemFade(int id)
    {
        // Shrinks the plot to nothing over 0.5 seconds (size factor 1 − 2t), hides it, restores
        // its size, waits 3 seconds, then fades it back in over 1 second.
        MapItemClass mapItem = GetMapItem(id);
        if (productReleases[id].isFarm) {
            Sprite spr = GetItemSprite(productReleases[id].img_name + "_0");
            mapItem.img.sprite = spr;
            mapItem.rectTransform.sizeDelta = new Vector2(spr.rect.width / 2, spr.rect.height / 2);
        }

        RectTransform rect = mapItem.GetComponent<RectTransform>();
        Vector2 vec = rect.sizeDelta;
        float timer = 0f;
        while (timer < 0.5f)
        {
            timer += Time.deltaTime;
            rect.sizeDelta = vec * Mathf.Max(0f, 1f - 2*timer);
            yield return null;
        }

        // Fully transparent, so the restored size is not visible during the wait.
        mapItem.img.color = new Color(0f, 0f, 0f, 0f);
        rect.sizeDelta = vec;
        yield return new WaitForSeconds(3f);

        timer = 0f;
        // Farm plots come back opaque, showing the "_0" sprite set above; other plots come back as
        // the half-alpha black silhouette that CreateMapItem gives unripe ones.
        if (productReleases[id].isFarm)
        {
            while (timer < 1f)
            {
                timer += Time.deltaTime;
                mapItem.img.color = new Color(1f, 1f, 1f, timer);
                yield return 0;
            }
            mapItem.img.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            while (timer < 1f)
            {
                timer += Time.deltaTime;
                mapItem.img.color = new Color(0f, 0f, 0f, timer / 2f);
                yield return 0;
            }
            mapItem.img.color = new Color(0f, 0f, 0f, 0.5f);
        }

    }



    // コイン回収するとき呼ばれる（FarmManagerに渡したけど完全にCoinManagerの役割になってしまった）
    public void CoinAdd(BigInt coin)
    {
        // Each collected coin adds its value to the player's money and to the combo, and refills
        // the combo timer to 5 seconds.
        SingletonMonoBehaviour<GameManager>.Instance.AddMoney(coin);
        ComboMoney.Add(coin);
        ComboCount += 1;
        ComboTimer = 5f;

        ComboUpdate(true);
    }

    private void Update()
    {
        // コンボ数とか管理
        ComboTimer -= Time.deltaTime;
        // Once the timer is negative this runs every frame until another coin arrives, which keeps
        // the combo at zero and the panel hidden.
        if (ComboTimer < 0)
        {
            ComboCount = 0;
            ComboMoney.Reset();
            ComboUpdate(false);
        }
    }

    // コンボ数とかの更新
    private void ComboUpdate(bool isShown)
    {
        combo_count.text = ComboCount.ToString();
        combo_money.text = ComboMoney.GetStr(true, false);

        // Shows or hides the panels that hold both texts.
        combo_count.transform.parent.gameObject.SetActive(isShown);
        combo_money.transform.parent.gameObject.SetActive(isShown);
    }

    // 時間表示生成
    public GameObject GenerateRest(int id)
    {
        MapItemClass m = GetMapItem(id);
        ProductRelease pro_rel = productReleases[id];
        // Created under the plot to take a spot 10 units below the plot's pivot, then moved to the
        // map keeping that world position.
        GameObject o = GlobalSpace.CreateObject(rest_time, m.transform);
        o.GetComponent<RestTimeClass>().product = m.product;
        o.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -10f);
        o.transform.SetParent(japan_map);

        // The icon uses img_name as it is, while plot sprites add "_0" or "_1".
        o.GetComponent<RestTimeClass>().img.sprite = GetIconSprite(pro_rel.img_name);
        o.GetComponent<RestTimeClass>().interval = pro_rel.interval;

        // Returned so the plot can destroy its previous display on the next tap.
        return o;
    }
}
