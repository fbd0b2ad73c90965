/*
 * Holds the shared battle loop for normal and raid battles: it sizes battleCharas, creates the HP
 * gauge and success popup, and spreads character attacks over a time cycle. Start sets
 * attackInterval from the number of usable characters. CharaAttackProce waits for isBattle, then
 * walks battleCharas in order, attacking with each filled slot and pausing attackInterval between
 * hits. Subclasses supply HP sources, timing limits, AdaptValue and success-press handling.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseBattleManager : MonoBehaviour
{
    public BaseBattleCharaClass[] battleCharas { get; set; }
    public bool isBattle { get; set; }

    [SerializeField] protected EnemyClass enemyClass;
    protected RectTransform enemyRect;
    GageClass gage;
    [SerializeField] Transform frontCanvas;
    protected SuccessClass success;
    protected bool isSuccessPressed;

    protected float attackInterval;
    protected float attackRate;

    protected abstract BigInt maxHp { get; }
    protected abstract BigInt currentHp { get; }

    protected void Awake()
    {
        isBattle = false;
    }

    protected abstract float minAttackCycle { get; }

    protected abstract float minAttackInterval { get; }

    protected abstract void AdaptValue(BigInt power);

    public abstract void SetIsSuccessPressed();

    protected void Start()
    {
        int normal_chara_num = SingletonMonoBehaviour<CharaStateManager>.Instance.chara.Length;
        int ex_chara_num = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara.Length;
        // One slot per normal and ex state, indexed like chara_id in the character manager; slots
        // for skipped characters stay null.
        battleCharas = new BaseBattleCharaClass[normal_chara_num + ex_chara_num];

        enemyRect = enemyClass.GetComponent<RectTransform>();
        GameObject prefab;
        prefab = Resources.Load<GameObject>("Prefabs/Battle/HpGage");
        gage = GlobalSpace.CreateObject(prefab, frontCanvas).GetComponent<GageClass>();
        gage.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 215);

        // 成長の合成成功時に表示されるやつを用意
        prefab = Resources.Load<GameObject>("Prefabs/Battle/Success");
        success = GlobalSpace.CreateObject(prefab, frontCanvas).GetComponent<SuccessClass>();
        success.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        success.gameObject.SetActive(false);


        int valid_chara_num = CountUpValidChara();
        // Hits are spaced so one round lasts minAttackCycle, but never closer than
        // minAttackInterval; attackRate is the actual round length. E.g. cycle 3, interval 0.5 and
        // 4 characters give 0.75 spacing and rate 3; with 10 characters, 0.5 spacing and rate 5.
        attackInterval = Mathf.Max(minAttackCycle / valid_chara_num, minAttackInterval);
        attackRate = attackInterval * valid_chara_num;
    }

    public static int CountUpValidChara()
    {
        int count = 0;
        foreach (BaseCharaState state in SingletonMonoBehaviour<CharaStateManager>.Instance.chara)
            count += state.limit == 0 ? 0 : 1;
        foreach (BaseCharaState state in SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara)
            count += state.limit == 0 ? 0 : 1;
        return count;
    }

    protected void UpdateGage(bool isZero = false)
    {
        if (isZero) gage.UpdateGage(0);
        else gage.UpdateGage(maxHp.GetRate(currentHp));
    }

    protected IEnumerator CharaAttackProce()
    {
        while (!isBattle)
        {
            yield return null;
        }

        // NORMALの5匹(付属品とか込みの一番最初)の合計
        // NORMAL のみ。新しいときには使われないので、各キャラに処理を差し替え
        BigInt attackSum = SingletonMonoBehaviour<CharaStateManager>.Instance.CulNormalAttack();

        while (true)
        {
            int itr = 0;
            // The round stops as soon as isBattle drops; the outer loop then yields each frame and
            // restarts from slot 0 once it is set again.
            while (itr < battleCharas.Length && isBattle)
            {
                BaseBattleCharaClass battleChara = battleCharas[itr];
                if (battleChara == null)
                {
                    itr++;
                    continue;
                }
                // NORMALだけの流れ
                BaseCharaState charaState = battleChara.charaState;

                BigInt power;
                // x_attack -1 marks a normal character using its own power; others deal the normal
                // attack sum, computed once at battle start, times x_attack.
                if (battleChara.x_attack == -1)
                {
                    power = new BigInt(battleChara.power);
                }
                else
                {
                    // 星6の新しいキャラ用 基礎攻撃力の合計×自身の値
                    power = new BigInt(attackSum);
                    power.Mul(battleChara.x_attack);
                }

                // バトルが終わるタイミングによって大量にキャラ攻撃できるから
                // キャラがいなくなった時に一斉攻撃をくらわす
                power.Mul(attackRate);

                battleChara.Attack(power);
                // NORMALでは敵ダメージ→ボスが死ぬ可能性があるから、強制で止める
                if (this is NormalBattleManager)
                    AdaptValue(power);
                // The power is added to the character's state totals in raids as well, where
                // AdaptValue does nothing.
                charaState.SumCul(power);


                itr++;

                yield return new WaitForSeconds(attackInterval);
            }

            yield return null;
        }

    }
}
