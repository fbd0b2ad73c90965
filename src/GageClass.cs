/*
 * Shows a fill gauge whose sprite changes by level. Awake assigns the loaded sprites to phases in
 * order, and UpdateGage picks the first phase whose threshold is at or above the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GageClass : MonoBehaviour
{
    [SerializeField] Image fill;
    [SerializeField] GagePhase[] gagePhase;
    [SerializeField] string path;
    private void Awake()
    {
        var sprites = Resources.LoadAll<Sprite>(path);
        // With fewer sprites than phases, none are assigned and the phases keep their serialized
        // sprites.
        if(sprites.Length < gagePhase.Length){
            return;
        }
        for(var i = 0; i < gagePhase.Length; i++){
            gagePhase[i].fillSpr = sprites[i];
        }
    }
    public void UpdateGage(float newValue)
    {
        fill.fillAmount = newValue;
        foreach(var phase in gagePhase){
            // The first match wins, and a value above every threshold leaves the sprite unchanged.
            if(newValue <= phase.lessThanValue){
                fill.sprite = phase.fillSpr;
                return;
            }
        }
    }
}
