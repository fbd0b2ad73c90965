/*
 * A single plot on the map that cycles through Waiting, Growing and Harvest after
 * FarmManager.CreateMapItem sets it up. While Waiting it checks the shared ProductState's pre_time
 * and grows when its interval is nearly up. While ripe it shakes every 5 seconds, and a tap sells
 * it through FarmManager.Harvest, which sets it back to Waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapItemClass : MonoBehaviour
{
    public enum State
    {
        Waiting,
        Growing,
        Harvest
    }
    public State state { get; set; }
    public FarmManager fm;
    public int id;
    public Image img;
    public RectTransform rectTransform { get; set; }

    public int interval;
    public ProductState product;

    public Button thumb { get; set; }

    private GameObject rest;
    private Vector3 initPos;

    private float timer;

    private void Awake()
    {
        img = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        state = State.Harvest;
        // The first child is the thumb button, which is shown only while the plot is ripe.
        thumb = transform.GetChild(0).GetComponent<Button>();
    }

    private void Start()
    {
        // A random start means plots created together do not all shake on the same frame.
        timer = UnityEngine.Random.Range(0f, 5f);
        // Read in Start, after CreateMapItem has placed the plot, so shake can undo its drift.
        initPos = rectTransform.anchoredPosition;
        Button[] btnList = GetComponentsInChildren<Button>();
        foreach(Button b in btnList){
            b.onClick.AddListener(() => {
                Harvest();
            });
        }
    }

    // 青果店判定
    private void Harvest() {
        // Taps do nothing while Growing; a tap while Waiting replaces any earlier time display
        // with a new one.
        if (state == State.Harvest)
        {
            Sound.PlaySe("cashier");
            fm.Harvest(id);
        }
        else if (state == State.Waiting)
        {
            Destroy(rest);
            rest = fm.GenerateRest(id);
        }
    }

    private void Update()
    {
        if (state == State.Harvest)
        {
            timer += Time.deltaTime;
            if (timer > 5f)
            {
                timer = 0f;
                StartCoroutine(shake());
            }
        }
        // クールタイムチェック
        if (state == State.Waiting)
        {
            // The +1 lets a plot grow one second early: with interval 60 it grows once 59 seconds
            // have passed.
            if (interval <= (int)(DateTime.Now.Subtract(product.pre_time)).TotalSeconds + 1)
            {
                Grow();
            }
        }

    }

    // スプライト切り替えと色を変える
    public void Grow()
    {
        StartCoroutine(GrowMapItem());
    }

    // Growの中の処理
    private System.Collections.IEnumerator GrowMapItem()
    {
        // Growing stops Update from starting Grow again and makes taps do nothing until it ends.
        state = State.Growing;
        Sprite spr = fm.GetItemSprite(CsvManager.ReadProductRelease()[id].img_name + "_1");
        img.sprite = spr;
        rectTransform.sizeDelta = new Vector2(spr.rect.width / 2, spr.rect.height / 2);
        Vector2 size = rectTransform.sizeDelta;
        float timer = 0f;
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            // Grows from half size and half alpha to full over one second, scaling from the
            // bottom-centre pivot.
            rectTransform.sizeDelta = size * (0.5f + timer / 2f);
            img.color = new Color(1f, 1f, 1f, 0.5f + timer / 2f);
            yield return null;
        }
        rectTransform.sizeDelta = size;
        state = State.Harvest;
        thumb.gameObject.SetActive(true);
    }

    // 収穫できる時の揺れ
    private System.Collections.IEnumerator shake()
    {
        float size = rectTransform.sizeDelta.y;
        float timer = 0f;
        while (timer <= 1f)
        {
            // sin(4πt) over one second gives two up-and-down cycles, with the height of the
            // movement scaled by the plot's height.
            rectTransform.anchoredPosition += new Vector2(0f, Mathf.Sin(Mathf.PI * timer * 4) * (size / 100)) * 30 * Time.deltaTime;
            timer += Time.deltaTime;
            yield return null;
        }
        rectTransform.anchoredPosition = initPos;

    }

}
