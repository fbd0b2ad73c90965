// Stand-in for the SpriteStudio animation renderer (Script_SpriteStudio_PartsRoot): nothing is
// drawn and no animation counts as still playing.
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour {
    public enum PlayStyle { NO_CHANGE, NORMAL, PINGPONG }

    public void AnimationPlay(int no, int timesPlay, int frameInitial, float rateSpeed, PlayStyle style,
        string labelStart, int frameOffsetStart, string labelEnd, int frameOffsetEnd) { }

    public bool AnimationCheckPlay() { return false; }
}
