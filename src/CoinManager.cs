/*
 * Each frame, sets center, the target coins home on, to the great-grandparent's negated local
 * position plus a fixed offset.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    Vector3 adjust = new Vector3(480, 280, 0);
    public Vector3 center {get;set;}

    // Update is called once per frame
    void Update()
    {
        center = -transform.parent.parent.parent.GetComponent<RectTransform>().localPosition + adjust;
    }
}
