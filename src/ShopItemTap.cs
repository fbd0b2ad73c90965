/*
 * One tap tier: its stone price and the tap_x value it sets.
 */
using System;

[Serializable]
public class ShopItemTap
{
    public int stone { get; set; }
    public int k { get; set; }
    public ShopItemTap(int s, int kk)
    {
        stone = s;
        k = kk;
    }
}
