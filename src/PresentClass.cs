/*
 * A gift box that unwraps into a plot. Open removes its button, then Update plays a timeline: a
 * light wobble for 1.5 seconds, a half-second squash, then a stretch while the box fades out. When
 * the fade begins, Star creates the plot through FarmManager and bursts 15 coloured stars. About a
 * second later Star removes the box from FarmManager and destroys it. fm and id are set by
 * FarmManager.GenerateProduct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PresentClass : MonoBehaviour
{
    public float timer;
    public RectTransform rect;
    public Image img;

    public GameObject star;

    /// <summary>
    /// isOpened starts the animation, isTame marks the squash and fade phases, and isDead makes
    /// Star start only once.
    /// </summary>
    private bool isOpened;
    private bool isDead;
    private bool isTame;
    private Vector2 size;
    public FarmManager fm;
    public int id;

    private void Start()
    {

    }

    public void Open()
    {
        Sound.PlaySe("smoke");
        isOpened = true;
        size = rect.sizeDelta;
        StartCoroutine(changebutton());

    }

    private IEnumerator changebutton()
    {
        // Destroy takes effect at the end of the frame; yielding any plain value waits one frame,
        // after which IgnoreTouch is added.
        Destroy(GetComponent<Button>());
        yield return GetComponent<Button>() == null;
        gameObject.AddComponent<IgnoreTouch>();
    }

    private void Update()
    {
        if (!isOpened)
        {
            return;
        }

        timer += Time.deltaTime;
        // timer restarts at 0 when the squash phase begins, so the later phases count from there:
        // squash from 0 to 0.5, then fade from 0.5, reaching alpha 0 at 1.
        if (timer >= 1.5f)
        {
            isTame = true;
            timer = 0f;
        }
        if (isTame && timer >= 0.5f)
        {
            if (!isDead)
            {
                isDead = true;
                StartCoroutine(Star());
            }
            // Both axes are taken from size.x, so the box swings between wide-flat and narrow-tall
            // with amplitude size.x/2.
            rect.sizeDelta = new Vector2(
                size.x - Mathf.Sin(Mathf.PI * (timer + 0.25f) * 2) * size.x / 2,
                size.x + Mathf.Sin(Mathf.PI * (timer + 0.25f) * 2) * size.x / 2
                );
            img.color = new Color(1f, 1f, 1f, Mathf.Max(0f, 2 - timer * 2));
        }
        else if (isTame)
        {
            rect.sizeDelta = new Vector2(
                size.x + Mathf.Sin(Mathf.PI * timer * 1f) * size.x / 2,
                size.x - Mathf.Sin(Mathf.PI * timer * 1f) * size.x / 2
                );
        }
        else
        {
            rect.sizeDelta = new Vector2(
                size.x - Mathf.Sin(Mathf.PI * timer * 2) * size.x / 5,
                size.x + Mathf.Sin(Mathf.PI * timer * 2) * size.x / 5
                );
        }

    }

    private IEnumerator Star()
    {
        // create calls CreateMapItem one frame later, so the plot is built while the box is still
        // fading out.
        StartCoroutine(create());
        Color color = new Color(0f, 0f, 0f, 1f);
        int num = 15;
        GameObject[] starList = new GameObject[num];
        Vector2[] pointList = new Vector2[num];
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < num; i++)
        {
            starList[i] = GlobalSpace.CreateObject(star, transform);
            starList[i].GetComponent<Image>().color = new Color(
                UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f), 1f);
            // Each star moves along its own random offset at 30 times that offset per second, so
            // stars placed farther out fly faster.
            pointList[i] = new Vector2(
                UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f));
            starList[i].GetComponent<RectTransform>().anchoredPosition = pointList[i];
            starList[i].GetComponent<RectTransform>().rotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), 0f);
        }

        float timer = Time.deltaTime;
        while (timer <= 1f)
        {
            for (int i = 0; i < num; i++)
            {
                starList[i].GetComponent<RectTransform>().anchoredPosition += pointList[i] * 30 * Time.deltaTime;
                Image img = starList[i].GetComponent<Image>();
                // Subtracting black with alpha 1 lowers only the alpha, by one per second, and
                // leaves the colour unchanged.
                img.color = img.color - color*Time.deltaTime;
            }
            yield return 0;
            timer += Time.deltaTime;
        }

        fm.RemovePresent(this.id);
        DestroyObject(this.gameObject);
    }

    private IEnumerator create()
    {
        yield return null;
        fm.CreateMapItem(this.id);
    }

}
