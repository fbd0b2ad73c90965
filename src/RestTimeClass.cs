/*
 * Shows how long until a plot ripens, and removes itself when the time runs out or after 5
 * seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RestTimeClass : MonoBehaviour
{
    private float timer;
    private Text text;
    public ProductState product;
    public int interval;
    public Image img;

    private void Start()
    {
        text = GetComponentInChildren<Text>();
    }
    private void Update()
    {
        if (product == null)
        {
            return;
        }
        int rest = interval - (int)(DateTime.Now.Subtract(product.pre_time)).TotalSeconds;
        timer += Time.deltaTime;
        if (rest < 0 || timer > 5f)
        {
            DestroyObject(gameObject);
        }
        // Above 100 minutes only whole minutes are shown: 7265 seconds gives "121分", while 125
        // seconds gives "02:05".
        if (rest > 100 * 60) {
            text.text = string.Format("{0:000}分", rest/60);
        }
        else {
            text.text = string.Format("{0:00}:{1:00}", rest / 60, rest % 60);
        }
    }
}
