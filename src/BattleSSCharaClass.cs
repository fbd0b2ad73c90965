/*
 * Supplies a battle character's waiting, running and attacking animations by passing fixed
 * arguments to scriptRoot.AnimationPlay.
 */
using UnityEngine;

/// <summary>
/// Battle ss chara class.
/// Battle側が見る戦士クラス
/// 
/// やること
/// idle
/// attack
/// </summary>
public class BattleSSCharaClass : BattleBaseSSCharaClass
{
    protected override void RunAnim()
    {
        // Cell番号の情報には"-1"を入れると、変化しなくなる
        scriptRoot.AnimationPlay(1, -1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                      string.Empty, int.MinValue, string.Empty, int.MaxValue);
    }

    protected override void WaitAnim()
    {
        // Uses the same arguments as RunAnim, so waiting and running play the same animation.
        scriptRoot.AnimationPlay(1, -1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                      string.Empty, int.MinValue, string.Empty, int.MaxValue);
    }

    protected override void AttackAnim()
    {
        // Differs from the other two calls only in its first two arguments, 0 and 1 instead of 1
        // and -1.
        scriptRoot.AnimationPlay(0, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                              string.Empty, int.MinValue, string.Empty, int.MaxValue);
    }
}
