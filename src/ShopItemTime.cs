/*
 * One time tier: its stone price and the continue_minutes value it sets.
 */
using System;

[Serializable]
public class ShopItemTime
{
    public int stone { get; set; }
    public int m { get; set; }
    public ShopItemTime(int s, int kk)
    {
        stone = s;
        m = kk;
    }
}
