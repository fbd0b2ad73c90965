/*
 * Drives an enemy or boss image. A child image flips between two animation sprites every half
 * second. While StartAnim is active, the body also pulses 2% in scale and sways one unit sideways
 * on a one-second sine cycle. SetNewEnemy loads the body sprite and both frames from Resources by
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyClass : MonoBehaviour
{
    public Image teki { get; set; }
    public Image anime { get; set; }
    RectTransform rect;
    Vector2 initPos;
    bool isAnim;
    float timer;
    public Sprite[] anime_tex { get; set; }
    public bool isBoss { get; set; } = false;
    private void Awake()
    {
        teki = GetComponent<Image>();
        anime = transform.GetChild(0).GetComponent<Image>();
        rect = GetComponent<RectTransform>();
    }
    public void StartAnim()
    {
        initPos = rect.anchoredPosition;
        isAnim = true;
    }
    public void StopAnim()
    {
        isAnim = false;
    }
    void Update()
    {
        timer += Time.deltaTime;
        // timer cycles over one second: above 0.5 shows frame 0, up to 0.5 shows frame 1, and the
        // reset frame leaves the sprite unchanged.
        if (timer > 1f)
        {
            timer = 0;
        }else if(timer > 0.5f)
        {
            anime.sprite = anime_tex[0];
        }else{
            anime.sprite = anime_tex[1];
        }
        // Sprite flipping runs even when stopped, and only the motion needs isAnim, with initPos
        // set by StartAnim.
        if (!isAnim) return;
        rect.localScale = Vector2.one * (1 + Mathf.Sin(timer * Mathf.PI * 2) * 0.02f);
        rect.anchoredPosition = initPos + Vector2.right * Mathf.Sin(timer * Mathf.PI * 2) * 1;
    }

    public void SetNewEnemy(int id, bool isBoss)
    {
        anime_tex = new Sprite[2];
        this.isBoss = isBoss;
        string path;
        if(isBoss){
            path = "Sprites/Boss/boss" + id.ToString();
        }else{
            path = "Sprites/Enemy/teki" + id.ToString();
        }
        // Suffix _0 is the body and _1 and _2 are the frames, so boss id 3 loads
        // Sprites/Boss/boss3_0.
        teki.sprite = Resources.Load<Sprite>(path + "_0");
        anime_tex[0] = Resources.Load<Sprite>(path + "_1");
        anime_tex[1] = Resources.Load<Sprite>(path + "_2");
    }
}
