/*
 * Plays a two-frame sprite effect, resizing the rect to each sprite's pixel size and showing each
 * frame for 0.2 s, then hides itself. tex must hold at least two sprites before Launch runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectClass : MonoBehaviour
{
    Image img;
    public Sprite[] tex { get; set; }
    void Awake()
    {
        img = GetComponent<Image>();
    }
    public void SetTex(Sprite[] spr){
        tex = spr;
    }
    public void StartLaunch()
    {
        StartCoroutine(Launch());
    }
    public IEnumerator Launch()
    {
        img.sprite = tex[0];
        GetComponent<RectTransform>().sizeDelta = new Vector2(tex[0].rect.width, tex[0].rect.height);
        yield return new WaitForSeconds(0.2f);
        img.sprite = tex[1];
        GetComponent<RectTransform>().sizeDelta = new Vector2(tex[1].rect.width, tex[1].rect.height);
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
}
