/*
 * Runs a normal battle against a chain of small enemies that ends in a boss, with tap attacks and
 * backgrounds read from the boss table. Start loads the table, sets sprites, message and gauge,
 * then starts the shared attack loop. Tap and character damage both go through DamageAndEarn,
 * which adds money and subtracts HP. When HP runs out, ChangeEnemy pauses battle, counts
 * small_count down and picks the next small enemy, the boss, or the reward popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseNormalBattleManager : BaseBattleManager
{
    public bool isBoss { get; set; }

    [SerializeField] private BattleNextMessage battleNextMessage;
    public Button player;

    private BossManageClass[] boss_manage;

    [SerializeField] private Image back, front;
    [SerializeField] private Button link;
    [SerializeField] protected Image warning;

    /// <summary>
    /// Read from the BossStateManager singleton when this component is created, so that singleton
    /// has to exist first.
    /// </summary>
    private BossStateClass bossState = SingletonMonoBehaviour<BossStateManager>.Instance.boss_state;

    protected abstract Vector2 enemyDefaultPos { get; }


    protected override BigInt maxHp
    {
        get { return bossState.max_hp; }
    }

    protected override BigInt currentHp
    {
        get { return bossState.hp; }
    }

    void Start()
    {
        // 親classのstart
        base.Start();



        warning.gameObject.SetActive(false);
        link.onClick.AddListener(() =>
        {
            Sound.PlaySe("Enter");
            SingletonMonoBehaviour<SceneManager>.Instance.s_state = SceneManager.SHOP_STATE.S_BATTLE;
            SceneManager.ChangeState(SceneManager.STATE.SHOP);
        });

        Sound.PlayBgm("battle");
        player.onClick.AddListener(() => { PlayerAttack(); });

        boss_manage = CsvManager.ReadBossManage();

        enemyRect.anchoredPosition = enemyDefaultPos;
        enemyClass.StartAnim();

        // ここから初めて中身追加
        BossManageClass bm = boss_manage[bossState.id - 1];
        back.sprite = Resources.Load<Sprite>("Sprites/Battle/bg_back" + bm.bg_back_id);
        front.sprite = Resources.Load<Sprite>("Sprites/Battle/bg_front" + bm.bg_front_id);

        int count = bossState.small_count;
        UpdateMessage(count);

        // small_count 0 means the boss itself is current, so boss music and the boss image are
        // used.
        if (count == 0)
        {
            Sound.PlayBgm("boss_battle");
            enemyClass.SetNewEnemy(bm.img_id, true);
        }
        else
        {
            enemyClass.SetNewEnemy(bossState.small_img_id, false);
        }

        UpdateGage();

        StartCoroutine(CharaAttackProce());
    }

    public override void SetIsSuccessPressed()
    {
        isSuccessPressed = true;
        success.Remove();
    }


    IEnumerator ChangeEnemy()
    {
        isBattle = false;

        yield return StartCoroutine(DieMotion());

        // Integer Random.Range excludes its upper bound, so the image is 1 to 21; it is stored so
        // Start can show the same enemy again.
        int index = Random.Range(1, 22);
        enemyClass.SetNewEnemy(index, false);
        bossState.small_img_id = index;

        BossManageClass manage = boss_manage[bossState.id - 1];

        // Pre-decrement: after the last small enemy the count reaches 0 and the boss appears;
        // defeating the boss takes it to -1, the reward branch.
        int count = --bossState.small_count;
        isBoss = false;

        if (count == 0)
        {
            Sound.StopBgm();
            Sound.PlaySe("boss_alert");
            bossState.SetNextBoss(manage.max_hp);
            enemyClass.SetNewEnemy(manage.img_id, true);
            isBoss = true;
        }
        else if (count == -1)
        {
            // 成長中の合成報酬用・全ボス討伐
            isSuccessPressed = false;
            success.gameObject.SetActive(true);
            success.Visible();

            BigInt earnedMoney = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.GetAttack());
            earnedMoney.Mul(manage.reward);

            FarmLevelRelease[] farm_level = CsvManager.ReadFarmLevelRelease();
            int farmLevel = SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel;
            int bossId = bossState.id;
            // Extension is offered when the next farm level exists and its battle_count is at most
            // the current boss id.
            bool canExtend = farmLevel < farm_level.Length && farm_level[farmLevel].battle_count <= bossId;

            success.SetSuccessPopup(earnedMoney, canExtend);
            SingletonMonoBehaviour<GameManager>.Instance.AddMoney(earnedMoney);

            // ホーム画面での成長中の合成依頼用に、次のボス情報を送っておく
            if (bossState.id == boss_manage.Length || boss_manage[bossState.id] == null) bossState.id--;
            bossState.SetInitEnemy(boss_manage[bossState.id]);

            // Battle stays paused until SetIsSuccessPressed sets the flag, checked every 0.1
            // seconds.
            while (!isSuccessPressed)
            {
                yield return new WaitForSeconds(0.1f);
            }

            Sound.PlayBgm("battle");
            back.sprite = Resources.Load<Sprite>("Sprites/Battle/bg_back" + boss_manage[bossState.id - 1].bg_back_id);
            front.sprite = Resources.Load<Sprite>("Sprites/Battle/bg_front" + boss_manage[bossState.id - 1].bg_front_id);

        }
        else
        {
            bossState.SetNextEnemy();
        }

        UpdateMessage(bossState.small_count);
        UpdateGage();

        // isBattle is set only after the entry motion finishes, so no damage lands while the enemy
        // appears.
        if (isBoss) yield return StartCoroutine(EmergeBoss());
        else yield return StartCoroutine(EmergeMotion());

        isBattle = true;
    }

    public void UpdateMessage(int smallCount)
    {
        if (smallCount == 0)
        {
            battleNextMessage.gameObject.SetActive(false);
        }
        else
        {
            battleNextMessage.gameObject.SetActive(true);
            battleNextMessage.UpdateMessage(smallCount);
        }
    }

    protected abstract IEnumerator EmergeMotion();
    protected abstract IEnumerator EmergeBoss();
    IEnumerator DieMotion()
    {
        if (bossState.small_count == 0)
        {
            Sound.StopBgm();
            Sound.PlaySe("fanfare");
        }
        float t_timer = 0;
        enemyClass.StopAnim();

        Image[] images = new Image[2];
        images[0] = enemyRect.GetComponent<Image>();
        images[1] = enemyRect.transform.GetChild(0).GetComponent<Image>();

        // Fades the enemy image and its first child from opaque to clear over about one second.
        while (t_timer < 1.0f)
        {
            foreach (Image img in images)
                img.color = new Color(1f, 1f, 1f, 1f - t_timer);

            t_timer += Time.deltaTime;
            yield return 0;
        }
    }


    void PlayerAttack()
    {
        // バトル中じゃなきゃダメージはおきない
        if (!isBattle) return;
        Sound.PlaySe("tap_attack");


        BigInt damage = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.GetAttack());

        // タップ倍率の算出
        damage.Mul(SingletonMonoBehaviour<GameManager>.Instance.p_state.tap_x);

        // The tap point is random within a box and scaled by 6 for the damage number and effect.
        Vector2 target = new Vector2(Random.Range(-370, -170), Random.Range(-150, +50));

        StartCoroutine(DamageManager.Instance.DamageDisp(damage, target * 6f));

        string filename = "effect_touch" + Random.Range(1, 3).ToString();
        EffectManager.Instance.EffectDispFromFilename(filename, target * 6f);

        StartCoroutine(DamageAndEarn(damage));
    }

    protected override void AdaptValue(BigInt power)
    {
        StartCoroutine(DamageAndEarn(power, 1.5f));
    }

    IEnumerator DamageAndEarn(BigInt damage, float delay = 0)
    {
        // Character hits take 1.5 seconds, split in two halves; a hit is dropped only if battle
        // stopped by the halfway point, and after that money and HP are still applied.
        yield return new WaitForSeconds(delay / 2f);

        if (!isBattle)
            yield break;

        yield return new WaitForSeconds(delay / 2f);

        // Zero damage is raised to 1, so every hit counts.
        if (damage.IsEqual(new BigInt()))
            damage = new BigInt(1);

        // お金と経験値を追加
        SingletonMonoBehaviour<GameManager>.Instance.AddMoney(damage);

        // hp が 0以下になってしまう場合
        if (!bossState.hp.CheckAndSub(damage) && isBattle)
        {
            // meterValueを 0にしてやる
            bossState.hp.Reset();

            // A false CheckAndSub is taken as a defeat; only a hit landing while isBattle is true
            // starts ChangeEnemy, which clears isBattle at once and so blocks repeats.
            StartCoroutine(ChangeEnemy());
        }

        UpdateGage();
    }
}
