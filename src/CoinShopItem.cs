/*
 * Serializable shop entry pairing an amount of coins with its price and an optional custom sprite
 * name.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinShopItem
{
    public string ItemId;
    public string Title;
    public string Description;

    public int Coins;

    public int Price;
    public string CustomSprite;

    public CoinShopItem()
    {
    }
}
