/*
 * Runs the victory popup. It fades in, then enables the background and the optional farm button,
 * and the background blinks between two sprites every 0.2 s. Clicking the background reports to
 * the battle manager, and the farm button switches scene. SetSuccessPopup fills in the earned
 * amount and then either shows or removes the farm controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuccessClass : MonoBehaviour
{
    [SerializeField] Image bg;
    Sprite[] tex;
    [SerializeField] Button farmGo;
    [SerializeField] Text farmGo_text;
    [SerializeField] Text earnedMoney_text;
    private PopupFade popupFade;

    private float timer;
    bool isSecondTex;

    private void Awake() {
        popupFade = new PopupFade(gameObject);
    }

    public void Visible(){
        StartCoroutine(_Visible());
    }
    private IEnumerator _Visible(){
        // Input stays off until the fade-in finishes.
        yield return StartCoroutine(popupFade.FadeIn());
        if(farmGo != null){
            farmGo.enabled = true;
        }
        bg.enabled = true;
    }
    public void Remove(){
        if(farmGo != null){
            // Input is cut off at once, before the fade-out runs.
            farmGo.enabled = false;
        }
        bg.enabled = false;
        StartCoroutine(popupFade.FadeOut());
    }
    // Start is called before the first frame update
    void Start()
    {
        if(farmGo != null){
            farmGo.onClick.AddListener(() => {
                Sound.PlaySe("Enter");
                SceneManager.ChangeState(SceneManager.SHOP_STATE.S_FARM);
            });
        }
        bg.GetComponent<Button>().onClick.AddListener(()=>{
            FindObjectOfType<BaseBattleManager>().SetIsSuccessPressed();
        });
        tex = Resources.LoadAll<Sprite>("Sprites/Battle/Success");
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer < 0.2f) return;
        timer = 0.0f;
        // Alternates between the first two sprites loaded in Start, so the Success folder needs at
        // least two.
        bg.sprite = tex[isSecondTex ? 1 : 0];
        isSecondTex = !isSecondTex;
    }

    public void SetSuccessPopup(BigInt earnedMoney, bool canExtend = false)
    {
        earnedMoney_text.text = earnedMoney.GetStr(false);
        if(canExtend){
            farmGo.gameObject.SetActive(true);
            // The label text comes from a MessageClass added here, with index 19 when extending is
            // possible and 20 otherwise.
            farmGo_text.gameObject.AddComponent<MessageClass>().index = 19;
        }else{
            farmGo.gameObject.SetActive(false);
            farmGo_text.gameObject.AddComponent<MessageClass>().index = 20;
        }
    }
    public void SetSuccessPopup(int earnedMoney)
    {
        earnedMoney_text.text = earnedMoney.ToString();
        // The int overload destroys the farm label and button, and Visible and Remove null-check
        // farmGo, so they still work after this.
        Destroy(farmGo_text.gameObject);
        Destroy(farmGo.gameObject);
    }
}
