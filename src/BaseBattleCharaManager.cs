/*
 * Spawns each character whose state has a non-zero limit into the battle scene, hands it to the
 * battle manager, and starts combat once entry motions end. Start registers the instance and runs
 * two coroutines. GenerateCharactor loads the effect sprite cache, creates one prefab per usable
 * state and fills battleCharas. CountSummonFinish raises isSummonFin after any summon wait. For a
 * raid, StartRaidMotion waits on that flag before it plays entry motions and starts damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseBattleCharaManager : MonoBehaviour
{
    // インスタンスをキャメルケースのスタイルと統一
    private BaseBattleManager _battleManager;
    private BaseBattleManager battleManager
    {
        get
        {
            // Looked up on first access and cached in _battleManager.
            return _battleManager ?? (_battleManager = FindObjectOfType<BaseBattleManager>());
        }
    }

    [SerializeField] protected Transform parent;

    private static BaseBattleCharaManager _instance;
    public static BaseBattleCharaManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool isSummonFin;

    private Dictionary<string, Sprite> effectSpriteDic = new Dictionary<string, Sprite>();

    protected abstract GameObject GeneratePrefab(int chara_id, int pos_id);

    void Start()
    {
        _instance = this;
        StartCoroutine(GenerateCharactor());
        StartCoroutine(CountSummonFinish());

        // Shrinks the character root evenly on screens narrower than a 1.775 aspect, e.g.
        // 1440x1080 gives 1.333 / 1.775 ≈ 0.75 scale.
        if (((float)Screen.width / Screen.height) < 1.775f)
        {
            parent.localScale = Vector3.one
                * ((float)Screen.width / Screen.height) / 1.775f;
        }
    }

    void LoadSprite()
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Effect/");
        foreach (Sprite s in sprites)
        {
            // Keys drop the last four characters of each sprite name; Dictionary.Add throws if two
            // names reduce to the same key.
            effectSpriteDic.Add(s.name.Substring(0, s.name.Length - 4), s);
        }
    }
    public Sprite GetEffectsSprite(string imgName)
    {
        // A missing key logs and returns null instead of throwing, so callers can receive null
        // sprites.
        if (!effectSpriteDic.ContainsKey(imgName))
        {
            Debug.Log("spriteが見つからない:" + imgName);
            return (null);
        }
        return effectSpriteDic[imgName];
    }

    IEnumerator GenerateCharactor()
    {
        // The delay and LoadSprite come before any prefab is made, because SetWeapom reads this
        // cache.
        yield return new WaitForSeconds(0.1f);

        LoadSprite();
        yield return null;

        List<Transform> list = new List<Transform>();

        List<BaseCharaState> charaStateList = new List<BaseCharaState>();
        foreach (BaseCharaState state in SingletonMonoBehaviour<CharaStateManager>.Instance.chara)
            charaStateList.Add(state);
        foreach (BaseCharaState state in SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara)
            charaStateList.Add(state);

        // Normal states come first in the combined list, so chara_id minus this count gives the ex
        // index.
        int normalCharaCount = SingletonMonoBehaviour<CharaStateManager>.Instance.chara.Length;

        int pos_id = 0;
        int chara_id = -1;
        foreach (BaseCharaState state in charaStateList)
        {
            // chara_id counts every state, skipped ones included, so it matches both the state
            // array index and the battleCharas slot; pos_id counts only spawned characters.
            chara_id++;

            if (state.limit == 0)
                continue;

            bool isCharaState = (state is CharaState);

            GameObject go = GeneratePrefab(chara_id, pos_id);
            list.Add(go.transform);
            pos_id++;

            BaseBattleCharaClass battleChara = go.GetComponent<BaseBattleCharaClass>();

            if (isCharaState)
                battleChara.SetWeapom(chara_id, false, ((CharaState)state).isEvl);
            else
            {
                int exCharaId = chara_id - normalCharaCount;
                battleChara.SetWeapom(exCharaId, true);
            }


            // 位置初期化
            battleChara.SetInitPos();

            // NORMAL
            if (battleManager is NormalBattleManager)
                StartCoroutine(battleChara.StartMotion(0));

            // Re-sorted by local y after each spawn so lower characters get smaller depth values;
            // the int cast truncates, so pairs under one unit apart compare as equal.
            list.Sort((a, b) => ((int)(a.localPosition.y - b.localPosition.y)));
            int depth = 0;
            foreach (Transform t in list)
            {
                t.GetComponent<BaseBattleCharaClass>().SetZ(depth);
                depth++;
            }

            battleManager.battleCharas[chara_id] = battleChara;
            yield return new WaitForSeconds(0.1f);
        }

        // Normal battles begin attacking one second after the last spawn; raids wait for the
        // summon flag in StartRaidMotion instead.
        if (battleManager is NormalBattleManager)
        {
            yield return new WaitForSeconds(1.0f);
            battleManager.isBattle = true;
        }
        if (battleManager is RaidBattleManager)
        {
            StartCoroutine(StartRaidMotion(list));
        }
    }

    IEnumerator CountSummonFinish()
    {
        // Summon items sit in slots 0 and 1 of raid_item.index; any positive value adds a
        // 1.5-second wait.
        int summon = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[0];
        int summon2 = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[1];
        if (summon > 0 || summon2 > 0)
            yield return new WaitForSeconds(1.5f);

        isSummonFin = true;
    }

    IEnumerator StartRaidMotion(List<Transform> list)
    {
        while (!isSummonFin)
            yield return null;

        foreach (Transform t in list)
        {
            BaseBattleCharaClass bcc = t.GetComponent<BaseBattleCharaClass>();
            // Each character starts after a random delay of up to 0.2 seconds, so the entries are
            // staggered.
            StartCoroutine(bcc.StartMotion(UnityEngine.Random.Range(0.0f, 0.2f)));
        }

        int summon = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[0];
        int summon2 = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[1];
        if (summon > 0 || summon2 > 0)
            yield return new WaitForSeconds(1.0f);
        else
            yield return new WaitForSeconds(1.0f);

        battleManager.isBattle = true;
        StartCoroutine(((RaidBattleManager)battleManager).StartDamage());
    }
}
