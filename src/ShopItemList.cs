/*
 * Name and description text for the time and tap boards.
 */
using System;

[Serializable]
public class ShopItemList
{
    public string names { get; set; }
    public string desc { get; set; }
    public ShopItemList(string n, string d)
    {
        names = n;
        desc = d;
    }
}
