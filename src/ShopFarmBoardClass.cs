/*
 * A row for one buyable farm product. Its buy button passes the row's id to ShopFarmManager.Buy
 * and then plays a sound. The manager sets isStone and isFin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopFarmBoardClass : MonoBehaviour
{
    public ShopFarmManager sf;
    public int id;
    public Text names;
    public Text interval;
    public Text reward;
    public Text value;
    public GameObject black;
    public Button buy;
    public Image frame;
    public Image icon;
    public bool isStone { get; set; }
    public bool isFin { get; set; }

    private void Start()
    {
        isFin = false;
        buy.onClick.AddListener(() =>
        {
            sf.Buy(id);
            Sound.PlaySe("Enter");
        });
    }
}
