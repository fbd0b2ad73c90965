/*
 * One step of a gauge: the fill sprite shown while the value is at or below lessThanValue.
 */
using System;
using UnityEngine;

[Serializable]
public class GagePhase {
    public Sprite fillSpr;
    public float lessThanValue;
}
