/*
 * Drives a SpriteStudio-animated battle character by moving its transform between its spawn
 * position, an off-screen slot and an attack point. Awake waits for the PartsRoot child, then
 * plays the run animation. SetInitPos stores the spawn position and parks the character 5000 units
 * right, and StartMotion slides it back in. AttackMotion runs to the target, plays the attack,
 * shows damage and effect, waits for the animation to end, and runs back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BattleBaseSSCharaClass : BaseBattleCharaClass
{
    private Script_SpriteStudio_PartsRoot _scriptRoot;
    protected Script_SpriteStudio_PartsRoot scriptRoot
    {
        get
        {
            // Searched among children and cached once found; stays null until the parts root
            // exists.
            return _scriptRoot
            ?? (_scriptRoot = this.transform.GetComponentInChildren<Script_SpriteStudio_PartsRoot>());
        }
    }

    void Awake()
    {
        StartCoroutine(WaitInstantiatePartsRoot());
    }

    IEnumerator WaitInstantiatePartsRoot()
    {
        while (scriptRoot == null)
            yield return null;

        RunAnim();
    }

    /** 走り モーション（※ただし攻撃見送りの場合は SS 上で何も表示しない） */
    protected abstract void RunAnim();

    /** 待機モーション */
    protected abstract void WaitAnim();

    /** 攻撃モーション（攻撃見送りの場合は RunAnim になっています） */
    protected abstract void AttackAnim();

    private Vector3 initPos;

    /** 位置の初期化 */
    public override void SetInitPos()
    {
        initPos = this.transform.localPosition;
        this.transform.localPosition = initPos + Vector3.right * 5000;
    }

    /** 奥行きを決める */
    public override void SetZ(float z)
    {
        // Only initPos gets the depth; it takes effect on the next move based on initPos.
        initPos.z = z;
    }

    /** 攻撃 */
    protected override IEnumerator AttackMotion(BigInt n)
    {
        // The target is x -80 at half the current height plus 20, keeping the current z.
        Vector3 targetPos = new Vector3(-80, transform.localPosition.y / 2f + 20f, transform.localPosition.z);


        Vector3 diff = targetPos - transform.localPosition;
        RunAnim();
        float timer = 0;
        while (timer <= 1.0f)
        {
            // A linear move over about one second; the timer overshoots 1 slightly, so the
            // position is snapped afterwards.
            this.transform.localPosition = initPos + diff * timer;
            timer += Time.deltaTime;
            yield return null;
        }

        this.transform.localPosition = initPos + diff;
        AttackAnim();

        yield return new WaitForSeconds(0.5f);

        // Damage and effect appear 600 world units left of the character.
        Vector3 target = this.transform.position + Vector3.left * 600;
        StartCoroutine(DamageManager.Instance.DamageDisp(n, target));
        EffectManager.Instance.EffectDisp(effect_tex, target);

        string filename = "auto_attack" + UnityEngine.Random.Range(1, 11).ToString();
        Sound.PlaySe(filename);


        while (scriptRoot.AnimationCheckPlay())
        {
            yield return null;
        }

        RunAnim();

        timer = 1.0f;
        while (timer >= 0f)
        {
            this.transform.localPosition = initPos + diff * timer;
            timer -= Time.deltaTime;
            yield return null;
        }
        this.transform.localPosition = initPos;
        WaitAnim();
    }


    /** バトル開始時、スワイプ開始時の第一楽進行 */
    public override IEnumerator StartMotion(float delay)
    {
        yield return new WaitForSeconds(delay);

        // 移動距離：5000 右の初期位置から出現
        float timer = 0;
        while (timer <= 1.0f)
        {
            this.transform.localPosition = initPos + UnityEngine.Vector3.right * (5000 - 5000 * timer);
            timer += Time.deltaTime;
            yield return null;
        }
        this.transform.localPosition = initPos;
        WaitAnim();
    }
}
