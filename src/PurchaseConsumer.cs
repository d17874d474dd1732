/*
 * Loads a table of currency purchases from a JSON asset, and when the in-app system reports a
 * purchase, credits the matching amount of gold or stars to the profile. It subscribes to the
 * purchase event in Awake and unsubscribes in OnDestroy, in both cases only when the in-app system
 * instance exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Purchases;
using UnityEngine;
using InnAppSystem = Common.Purchases.InnAppSystem;

public class PurchaseConsumer : SingletonMonoBehaviour<PurchaseConsumer>
{
    public List<CurrencyPurchase> Purchases;

    public TextAsset JsonConfig;

    void Awake()
    {
        base.Awake();
        if(JsonConfig != null)
        {
            ConfigureFromJson(new OnePF.JSON(JsonConfig.text));
        }

        if(InnAppSystem.DoesInstanceExist())
        {
            InnAppSystem.Instance.OnPurchaseSucess += PurchaseSucceeded;
        }
    }

    /// <summary>
    /// Expects a "purchases" object whose keys are PurchaseNames names and whose values hold a
    /// "purchaseInfo" with "amount" and a RewardType "currency". Entries without purchaseInfo are
    /// skipped, and an unknown enum name makes Enum.Parse throw.
    /// </summary>
    void ConfigureFromJson(OnePF.JSON json)
    {
        if(Purchases.Count != 0)
        {
            Debug.LogWarning("list of purchases not empty");
            Purchases.Clear();
        }
        OnePF.JSON purchasesJson = json.ToJSON("purchases");
        foreach(var purchase in purchasesJson.fields)
        {
            var purchaseJson = purchasesJson.ToJSON(purchase.Key);
            if(!purchaseJson.fields.ContainsKey("purchaseInfo")) continue;
            var info = purchaseJson.ToJSON("purchaseInfo");
            Purchases.Add(new CurrencyPurchase()
                          {
                              Amount = info.ToInt("amount"),
                              Currency = (MyAchievement.RewardType)Enum.Parse(typeof(MyAchievement.RewardType), info.ToString("currency")),
                              Name = (PurchaseNames)Enum.Parse(typeof(PurchaseNames), purchase.Key)
                          });
        }
    }

    void OnDestroy()
    {
        if(InnAppSystem.DoesInstanceExist())
        {
            InnAppSystem.Instance.OnPurchaseSucess -= PurchaseSucceeded;
        }
        base.OnDestroy();
    }

    public CurrencyPurchase GetCurrencyPurchaseInfo(PurchaseNames purchaseName)
    {
        return Purchases.FirstOrDefault(i => i.Name == purchaseName);
    }

    /// <summary>
    /// An unknown name or any other currency credits nothing, but the profile is still saved and
    /// the purchase is still reported as processed, with the save coming first.
    /// </summary>
    void PurchaseSucceeded(PurchaseNames purchaseName)
    {
        var purchase = GetCurrencyPurchaseInfo(purchaseName);

        if(purchase != null)
        {
            switch(purchase.Currency)
            {
                case MyAchievement.RewardType.Coins:
                    ProfileService.instance.commonData.gold += purchase.Amount;
                    break;
                case MyAchievement.RewardType.Stars:
                    ProfileService.instance.commonData.stars += purchase.Amount;
                    break;
            }
        }

        SaveLoader.Save();

        InnAppSystem.Instance.PurchaseProcessed(purchaseName);
    }
}
