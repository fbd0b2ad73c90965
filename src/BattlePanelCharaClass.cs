/*
 * Animates a hero panel in UI space. On start it slides up into place, and on attack it hops up,
 * spawns a damage number, an effect and a random sound 600 units to its left, then settles back.
 * SetInitPos must run before either coroutine, because both offset from the stored anchored
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattlePanelCharaClass : BaseBattleCharaClass {
    Vector2 initPos;
    RectTransform rectTransform;
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    public override void SetZ(float z)
    {
        // The z value is ignored, and draw order comes only from moving the panel to the first
        // sibling, behind later siblings.
        transform.SetAsFirstSibling();
    }
    public override void SetInitPos()
    {
        initPos = rectTransform.anchoredPosition;
        // Stores the layout position, then parks the panel 100 units above it until a motion moves
        // it.
        rectTransform.anchoredPosition = initPos + Vector2.up * 100f;
    }
    protected override IEnumerator AttackMotion(BigInt n)
    {
        float timer = 0f;
        while(timer <= 0.2f)
        {
            // Rises about 20 units over 0.2 s (timer times 100), then the next step snaps to
            // exactly +20 to absorb frame overshoot.
            rectTransform.anchoredPosition = initPos + Vector2.up * timer * 100f;
            timer += Time.deltaTime;
            yield return null;
        }
        rectTransform.anchoredPosition = initPos + Vector2.up * 20;
        yield return new WaitForSeconds(0.1f);
        var target = transform.position + Vector3.left * 600;
        StartCoroutine(DamageManager.Instance.DamageDisp(n, target));
        EffectManager.Instance.EffectDisp(effect_tex, target);
        // Integer Random.Range excludes its max, so this picks auto_attack1 through auto_attack10.
        var filename = "auto_attack" + Random.Range(1, 11).ToString();
        Sound.PlaySe(filename);
        yield return new WaitForSeconds(0.5f);
        timer = 0.2f;
        while(timer >= 0f)
        {
            rectTransform.anchoredPosition = initPos + Vector2.up * timer * 100f;
            timer -= Time.deltaTime;
            yield return null;
        }
        rectTransform.anchoredPosition = initPos;
    }

    public override IEnumerator StartMotion(float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Image>().enabled = true;
        float timer = 0f;
        while (timer <= 0.5f)
        {
            // Starts 200 units below and climbs 400 units per second, reaching the rest position
            // at 0.5 s.
            rectTransform.anchoredPosition = initPos + Vector2.down * (200 - 400f * timer);
            timer += Time.deltaTime;
            yield return null;
        }
        rectTransform.anchoredPosition = initPos;
    }
}
