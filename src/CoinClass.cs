/*
 * Flies a harvested coin to the counter. Below a timer of -1 it waits. From -1 to 0 it grows from
 * zero size while drifting along point minus init, scaled by the pinch zoom. It then homes on the
 * manager's center with rising strength. Once timer passes second, it is destroyed, plays the
 * harvest sound and adds coin to the farm.
 */
using UnityEngine;

public class CoinClass : MonoBehaviour
{
    private RectTransform rect;
    public CoinManager coinManager {get;set;}
    PinchScalingManager _pinchScalingManager;
    PinchScalingManager pinchScalingManager
    {
        get => _pinchScalingManager ?? (_pinchScalingManager = FindObjectOfType<PinchScalingManager>());
    }
    public float second {get; set;}
    public float timer {get; set;}
    public Vector3 init {get; set;}
    public Vector3 point {get; set;}
    public FarmManager fm {get;set;}
    public BigInt coin {get;set;}

    Vector2 size;

    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        size = rect.sizeDelta;
        rect.sizeDelta = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer < -1f) return;
        // Size grows linearly from zero at timer -1 to full at timer 0.
        rect.sizeDelta = size * Mathf.Min(1, 1 + timer);
        rect.localPosition += (point-init) * pinchScalingManager.GetScale() * (second / Mathf.Max(0.2f, timer)) * Time.deltaTime * 0.1f;
        // Homing starts at timer -0.2, and its weight, (timer + 0.2) squared, reaches 1 at timer
        // 0.8.
        if(timer < -0.2f) return;
        rect.localPosition += (coinManager.center - rect.localPosition*pinchScalingManager.GetScale()) * Time.deltaTime * (second/(second - timer + 0.2f)) * Mathf.Min(Mathf.Pow(timer + 0.2f, 2), 1);
        if(timer > second){
            timer = -1f;
            DestroyObject(gameObject);
            Sound.PlaySe("syukaku");
            fm.CoinAdd(coin);
        }
    }
}
