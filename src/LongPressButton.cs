/*
 * While held, and while its list is not being dragged, invokes onLongPress after a short hold and
 * then at a steady interval, until released or until EndPress.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public LongPressScroll scroll;
    public UnityEvent onLongPress = new UnityEvent();
    public float holdTime = 0.5f;
    public float interval = 0.1f;
    private bool isPress;
    private float timer;

    public void OnPointerDown(PointerEventData eventData) {
        isPress = true;
        timer = -holdTime;
    }

    public void OnPointerUp(PointerEventData eventData) {
        EndPress();
    }

    public void EndPress() {
        isPress = false;
    }

    void Update() {
        if (!isPress || (scroll && scroll.CheckPressedStill(this))) return;
        timer += Time.deltaTime;
        if (timer < interval) return;
        timer = 0f;
        onLongPress.Invoke();
    }
}
