/*
 * Holds one battle character's state, sprites and attack multiplier, and starts its attack
 * coroutine, while subclasses supply the motions. SetWeapom takes a normal or ex state by id from
 * CharaStateManager and loads two effect sprites from the character manager's cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseBattleCharaClass : MonoBehaviour
{
    public Sprite weapon_tex { get; set; }
    public Sprite[] effect_tex { get; set; }
    public Sprite[][] chara_tex { get; set; }
    public BaseCharaState charaState { get; set; }
    public int x_attack { get; set; }
    public BigInt power { get; set; }

    public void SetWeapom(int id, bool ex, bool ev = false)
    {
        // Ex characters keep x_attack from their state and leave power unset; normal ones get
        // x_attack -1, which the attack loop reads as "use power".
        if (ex)
        {
            ExCharaState state = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara[id];
            charaState = state;
            x_attack = state.x_attack;
        }
        else
        {
            CharaState state = SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id];
            charaState = state;
            x_attack = -1;
            power = new BigInt(state.calculated);
        }

        string str = ex ? "effect_exchara" : "effect_chara";
        // The key is 1-based and adds 100 for the ev variant, e.g. id 2 with ev true gives
        // effect_chara103.
        str += (id + 1 + (ev ? 100 : 0)).ToString();
        effect_tex = new Sprite[2];
        effect_tex[0] = BaseBattleCharaManager.Instance.GetEffectsSprite(str + "_1");
        effect_tex[1] = BaseBattleCharaManager.Instance.GetEffectsSprite(str + "_2");
    }

    // 本文はクラスの子が担当
    protected abstract IEnumerator AttackMotion(BigInt n);

    // 本文はクラスの子が担当
    public abstract void SetZ(float z);

    // 本文はクラスの子が担当
    public abstract void SetInitPos();

    // 本文はクラスの子が担当
    public abstract IEnumerator StartMotion(float delay);

    public void Attack(BigInt n)
    {
        StartCoroutine(AttackMotion(n));
    }
}
