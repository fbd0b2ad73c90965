/*
 * Fades a full-screen image in and out between screens, and loads a scene between the two fades.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {

    public Image image;

    public IEnumerator FadeOut(float seconds) {
        yield return StartCoroutine(Fade(0f, 1f, seconds));
    }

    public IEnumerator FadeIn(float seconds) {
        yield return StartCoroutine(Fade(1f, 0f, seconds));
    }

    public void LoadLevel(string scene, float seconds) {
        StartCoroutine(TransLevel(scene, seconds));
    }

    private IEnumerator TransLevel(string scene, float seconds) {
        yield return StartCoroutine(FadeOut(seconds));
        Application.LoadLevel(scene);
        yield return StartCoroutine(FadeIn(seconds));
    }

    private IEnumerator Fade(float from, float to, float seconds) {
        float timer = 0f;
        while (timer < seconds) {
            image.color = new Color(0f, 0f, 0f, from + (to - from) * timer / seconds);
            timer += Time.deltaTime;
            yield return null;
        }
        image.color = new Color(0f, 0f, 0f, to);
    }
}
