/*
 * Pools five effect objects, created one per frame after Awake, and plays a two-sprite effect at a
 * position. Each object goes back to the end of the queue right after launch, so more than five
 * overlapping effects reuse the oldest one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectManager : MonoBehaviour
{
    static EffectManager _instance;
    Queue<GameObject> effectQueue = new Queue<GameObject>();

    void Awake()
    {
        _instance = this;
        StartCoroutine(CreateAsync());
    }
    private IEnumerator CreateAsync()
    {
        var effectPrebab = Resources.Load<GameObject>("Prefabs/Battle/Effect");
        for (var i = 0; i < 5; i++)
        {
            yield return null;
            var go = GlobalSpace.CreateObject(effectPrebab, transform);
            go.SetActive(false);
            effectQueue.Enqueue(go);
        }
    }
    public static EffectManager Instance
    {
        get { return _instance; }
    }

    public void EffectDispFromFilename(string filename, Vector2 vec)
    {
        var spr = new Sprite[2];
        // Sprites are looked up by name, so a filename x loads x_1 and then x_2.
        spr[0] = BaseBattleCharaManager.Instance.GetEffectsSprite(filename + "_1");
        spr[1] = BaseBattleCharaManager.Instance.GetEffectsSprite(filename + "_2");
        EffectDisp(spr, vec);
    }
    public void EffectDisp(Sprite[] effs, Vector2 vec)
    {
        var eff = effectQueue.Dequeue().GetComponent<EffectClass>();
        eff.gameObject.SetActive(true);

        eff.GetComponent<RectTransform>().anchoredPosition = vec / 6;
        // Scale is reset to one on every reuse.
        eff.GetComponent<RectTransform>().localScale = Vector2.one;
        eff.SetTex(effs);
        // Launch runs as a coroutine owned by this manager, not by the pooled object.
        StartCoroutine(eff.Launch());
        effectQueue.Enqueue(eff.gameObject);
    }
}
