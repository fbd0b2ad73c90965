/*
 * Spawns battle characters: Awake reads slot positions from the "arrangement" CSV, and
 * GeneratePrefab instantiates a character's controller prefab under parent at the position of the
 * requested slot.
 */
using UnityEngine;


public class BattleCharaManager : BaseBattleCharaManager
{
    Vector3[] arranges;

    void Awake()
    {
        arranges = CsvManager.ReadArrangement("arrangement");
    }

    protected override GameObject GeneratePrefab(int chara_id,int pos_id)
    {
        string path = "SpriteStudio/Controller/";
        // Prefab names are one-based, so chara_id 0 loads SpriteStudio/Controller/1.
        path += (chara_id + 1).ToString();

        GameObject res = Resources.Load<GameObject>(path);

        GameObject go = Instantiate(res);
        Transform t = go.transform;
        t.SetParent(parent);
        t.localPosition = arranges[pos_id];
        t.localScale = Vector3.one * 1.0f;

        return go;
    }
}
