/*
 * Pools five damage texts, created one per frame after Awake, and shows a number that rises for
 * half a second. Each text is put back at the end of the queue as soon as it is taken, so a sixth
 * hit during that time reuses the oldest text still on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageManager : MonoBehaviour
{
    static DamageManager _instance;
    Queue<GameObject> damageQueue = new Queue<GameObject>();
    private void Awake()
    {
        _instance = this;
        StartCoroutine(CreateAsync());
    }
    private IEnumerator CreateAsync()
    {
        var damagePrefab = Resources.Load<GameObject>("Prefabs/Battle/Damage");
        for(var i = 0; i < 5; i++)
        {
            yield return null;
            var go = GlobalSpace.CreateObject(damagePrefab, transform);
            go.SetActive(false);
            damageQueue.Enqueue(go);
        }
    }
    public static DamageManager Instance
    {
        get { return _instance; }
    }

    public IEnumerator DamageDisp(BigInt num, Vector2 vec)
    {
        // A zero damage value is shown as 1.
        if(num.IsEqual(new BigInt()))
        {
            num = new BigInt(1);
        }
        var dmg = damageQueue.Dequeue().GetComponent<Text>();
        dmg.gameObject.SetActive(true);

        damageQueue.Enqueue(dmg.gameObject);
        // The incoming position is divided by 6 before being used as the anchored position.
        dmg.GetComponent<RectTransform>().anchoredPosition = vec / 6;
        dmg.text = num.GetStr(true);
        // Font size is 64 divided by GetUpper, so a value of 2 gives 32.
        dmg.fontSize = 64 / num.GetUpper();
        float timer = 0f;
        while (timer <= 0.5f)
        {
            dmg.rectTransform.anchoredPosition += Vector2.up * Time.deltaTime * 50f;
            timer += Time.deltaTime;
            yield return 0;
        }
        dmg.gameObject.SetActive(false);
    }
}
