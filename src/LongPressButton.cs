/*
 * While held, and while its list is not being dragged, invokes onLongPress after a short hold and
 * then at a steady interval, until released, EndPress, or its object is deactivated (which stops
 * the coroutine; a release on an inactive object never arrives).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public LongPressScroll scroll;
    public UnityEvent onLongPress = new UnityEvent();
    public float holdTime = 0.5f;
    public float interval = 0.1f;

    public void OnPointerDown(PointerEventData eventData) {
        EndPress();
        StartCoroutine("Press");
    }

    public void OnPointerUp(PointerEventData eventData) {
        EndPress();
    }

    public void EndPress() {
        StopCoroutine("Press");
    }

    IEnumerator Press() {
        float timer = -holdTime;
        while (true) {
            yield return null;
            if (scroll && scroll.CheckPressedStill(this)) continue;
            timer += Time.deltaTime;
            if (timer < interval) continue;
            timer = 0f;
            onLongPress.Invoke();
        }
    }
}
