/*
 * Sits on the farm map; GetScale is the map's current zoom.
 */
using UnityEngine;

public class PinchScalingManager : MonoBehaviour {

    public float GetScale() {
        return transform.localScale.x;
    }
}
