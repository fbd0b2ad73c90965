/*
 * Base for managers that add the "OtherTab" prefab to their canvas on Awake, placed 40 units below
 * its anchor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class BaseOtherManager : MonoBehaviour
{
    [SerializeField]
    private Transform canvas;

    /// <summary>
    /// 初期化
    /// </summary>
    protected void Awake()
    {
        GameObject o = Resources.Load<GameObject>("Prefabs/Other/OtherTab");
        GameObject tab = GlobalSpace.CreateObject(o, canvas);
        tab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -40f);
    }

}
