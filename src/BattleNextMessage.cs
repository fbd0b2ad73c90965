/*
 * Fills the next-battle banner with the remaining count as two digits and a prefecture name read
 * from CSV, chosen by the current boss id.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNextMessage : MonoBehaviour
{
    [SerializeField] Text rest_count;
    [SerializeField] Text prefacture;
    [SerializeField] Text prefac_num;
    public void UpdateMessage(int smallCount)
    {
        string[] name = CsvManager.ReadStrings("Prefecture/prefecture");
        rest_count.text = smallCount.ToString("D2");
        int boss_num = SingletonMonoBehaviour<BossStateManager>.Instance.boss_state.id;
        if (prefac_num){
            prefac_num.text = boss_num.ToString("D2") + ".";
        }
        // Ids wrap every 47 entries, so id 48 gives index 0, the same name as id 1.
        prefacture.text = name[(boss_num-1)%47];
    }
}
