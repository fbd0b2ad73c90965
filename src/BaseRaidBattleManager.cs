/*
 * Runs a timed raid against one boss whose HP is cut by summon and bomb items before continuous
 * damage begins. Start picks the music and boss sprite, sets a 12-second timer, and starts
 * SummonEffect and the shared attack loop. The character manager later calls StartDamage, which
 * fires the bombs and enables Update's per-frame damage. Win pays raid points and levels the boss;
 * the success press or a timeout returns to the raid scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseRaidBattleManager : BaseBattleManager
{
    public float timer { get; set; }
    public Text time_text;
    [SerializeField] private Image summon;

    private int index;
    private BigInt attack;

    protected override BigInt maxHp
    {
        get { return SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.max_hp; }
    }

    protected override BigInt currentHp
    {
        get { return SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp; }
    }

    void Start()
    {
        // 親classのstart
        base.Start();

        UpdateGage();
        summon.transform.SetAsLastSibling();
        summon.enabled = false;

        // This 0-based boss index picks the sprite and decides which items hit at full strength.
        index = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id - 1;

        int summonItem = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[0];
        int summonItem2 = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[1];
        if (summonItem > 0 || summonItem2 > 0)
            Sound.PlayBgm("raid_battle2");
        else
            Sound.PlayBgm("raid_battle1");

        // The timer starts at 12 while the text shows 10; Update changes the text only once the
        // timer is below 11.
        timer = 12.0f;
        time_text.text = "あと10秒";

        SingletonMonoBehaviour<GameManager>.Instance.SetAttack();

        // 現状だと画像を探すにconstで同じにしてるとことかを一回メモっとかなきゃいけないから、inspactorで探す
        Sprite[] sp = Resources.LoadAll<Sprite>("Sprites/Battle/RaidBoss_tmp");
        enemyClass.anime_tex = new Sprite[2];
        enemyClass.teki.enabled = false;
        enemyClass.anime_tex[0] = sp[index];
        enemyClass.anime_tex[1] = sp[index];

        enemyClass.anime.sprite = enemyClass.anime_tex[0];
        enemyClass.StartAnim();

        StartCoroutine(SummonEffect());
        StartCoroutine(CharaAttackProce());
    }

    IEnumerator SummonEffect()
    {
        SummonItem[] si = CsvManager.ReadRaidItemSummon();
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
        // Counts the used summon slots. Each summon cuts HP by its percent, in full when its slot
        // equals the boss index, otherwise by a tenth; e.g. 30 percent keeps 70 percent of HP on a
        // matching boss and 97 percent on another.
        int count = (itemIndex[0] > 0 ? 1 : 0) + (itemIndex[1] > 0 ? 1 : 0);
        Sprite[] texes = Resources.LoadAll<Sprite>("Sprites/Battle/Summon");

        if (count == 2)
        {
            summon.enabled = true;
            summon.sprite = texes[0];
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(1f - si[itemIndex[0] - 1].percent / 100f * ((index == 0) ? 1f : 0.1f));
            UpdateGage();
            yield return new WaitForSeconds(0.75f);

            summon.enabled = true;
            summon.sprite = texes[1];
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(1f - si[itemIndex[1] - 1].percent / 100f * ((index == 1) ? 1f : 0.1f));
            UpdateGage();
            yield return new WaitForSeconds(1.5f);

            summon.enabled = false;
        }
        else if (count == 1)
        {
            // With one summon, t_it is the used slot and also picks its sprite.
            int t_it = (itemIndex[0] > 0) ? 0 : 1;
            summon.enabled = true;
            summon.sprite = texes[t_it];
            SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(1f - si[itemIndex[t_it] - 1].percent / 100f * ((index == t_it) ? 1f : 0.1f));
            UpdateGage();
            yield return new WaitForSeconds(2.25f);

            summon.enabled = false;
        }

    }

    protected override void AdaptValue(BigInt power)
    {
        // Raid character hits don't lower HP here; summons, bombs and Update do.
        return;
    }

    public IEnumerator StartDamage()
    {
        isBattle = true;
        StartCoroutine(AttackByBomb());
        yield return null;

        yield return new WaitForSeconds(1f);
        enemyClass.enabled = true;
    }

    public IEnumerator AttackByBomb()
    {
        int[] itemIndex = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;

        // Raid damage per second starts from the normal attack sum.
        attack = SingletonMonoBehaviour<CharaStateManager>.Instance.CulNormalAttack();

        float sum = 1f;

        for (int i = 0; i < 2; i++)
        {
            // Bomb slots form two groups of three, 3-5 and 6-8. The first of each raises the
            // multiplier by powerup, in full when (slot+1) mod 2 equals the boss index, so slot 3
            // suits index 0 and slot 6 index 1.
            int tmp_i = 3 + i * 3;
            if (itemIndex[tmp_i] > 0)
            {
                BombItem[] bombs = CsvManager.ReadRaidItemBomb(tmp_i - 2);
                sum += bombs[itemIndex[tmp_i] - 1].powerup * ((index == (tmp_i + 1) % 2) ? 1f : 0.1f);
            }
        }

        ExCharaState[] ex_chara = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara;
        // Every ex character's x_attack adds to the multiplier, spawned or not.
        for (int i = 0; i < ex_chara.Length; i++) sum += ex_chara[i].x_attack;

        attack.Mul(sum);

        for (int i = 0; i < 2; i++)
        {
            // Slots 4 and 7 cut HP by a percent; slot 4 suits index 0 and slot 7 index 1.
            int tmp_i = 4 + i * 3;
            if (itemIndex[tmp_i] > 0)
            {
                BombItem[] bombs = CsvManager.ReadRaidItemBomb(tmp_i - 2);
                SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(1f - bombs[itemIndex[tmp_i] - 1].percent / 100f * ((index == tmp_i % 2) ? 1f : 0.1f));
            }
        }

        for (int i = 0; i < 2; i++)
        {
            // Slots 5 and 8 deal a one-off hit of attack times damage; a defeating hit ends the
            // battle at once and skips the rest.
            int tmp_i = 5 + i * 3;
            if (itemIndex[tmp_i] > 0)
            {
                BombItem[] bombs = CsvManager.ReadRaidItemBomb(tmp_i - 2);
                BigInt tmp = new BigInt(attack);
                tmp.Mul(bombs[itemIndex[tmp_i] - 1].damage * ((index == (tmp_i + 1) % 2) ? 1f : 0.1f));

                if (!SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.CheckAndSub(tmp))
                {
                    isBattle = false;
                    Win();

                    yield break;
                }
            }
        }

        UpdateGage();
    }

    void Update()
    {
        if (!isBattle) return;

        // On timeout the timer is set high, battle stops and the scene returns to the raid screen
        // without a win.
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            timer = 999f;
            isBattle = false;
            SceneManager.ChangeState(SceneManager.STATE.RAID);
        }

        // Damage waits until the timer drops below 11, about one second after battle starts.
        if (timer >= 11.0f) return;
        time_text.text = "あと" + ((int)timer).ToString() + "秒";

        BigInt damage = new BigInt(attack);
        // Scaling by frame time makes attack the damage per second; a frame worth zero still deals
        // 1.
        damage.Mul(Time.deltaTime);
        if (damage.IsEqual(new BigInt())) damage.Set(new BigInt(1));

        if (isBattle && !SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.CheckAndSub(damage))
        {
            isBattle = false;
            Win();

            return;
        }

        UpdateGage();
    }

    public void Win()
    {
        // どちらにせよ、倒したらゲージは０に
        UpdateGage(true);

        // ポップ表示　を　ポイントの獲得量を表示　に　差し替え
        success.gameObject.SetActive(true);
        // Points are 200 plus the levels above 1, e.g. level 5 earns 204.
        int earnPoint = 200 + (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level - 1);
        success.SetSuccessPopup(earnPoint);
        SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Add(new BigInt(earnPoint));


        // 前回のレベルによって中ボスの由来が浮動小数点が残る場合があるので、
        // 大ボスを倒したタイミングで切り上げで補正しておくと良い
        SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.LevelUp();
    }

    public override void SetIsSuccessPressed()
    {
        // Ignores repeat presses so the scene changes once.
        if (isSuccessPressed) return;

        isSuccessPressed = true;
        Sound.PlaySe("Enter");
        SceneManager.ChangeState(SceneManager.STATE.RAID);

    }

}
