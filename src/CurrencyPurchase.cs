/*
 * Serializable record tying a purchase name to a reward currency and amount.
 */
using System;

[Serializable]
public class CurrencyPurchase
{
    public Common.Purchases.PurchaseNames Name;
    public MyAchievement.RewardType Currency;
    public int Amount;
}
