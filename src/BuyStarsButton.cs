/*
 * Fills one store button's labels with its package's price and currency amount, and hands that
 * package to the in-app system when the button is pressed.
 */
using Common.Purchases;
using UnityEngine;
using Common;

internal class BuyStarsButton : MonoBehaviour
{
    public PurchaseNames packageType;
    public tk2dTextMesh price;
    public tk2dTextMesh result;
    public void Init()
    {
        var priceText = SingletonMonoBehaviour<InnAppSystem>.Instance.GetPrice(packageType);
        var info = SingletonMonoBehaviour<PurchaseConsumer>.Instance.GetCurrencyPurchaseInfo(packageType);
        var resultText = info.Amount.ToString();
        price.text = "$" + priceText;
        // Commit makes the new text appear on the mesh.
        price.Commit();
        result.text = "©" + " " + resultText;
        result.Commit();
    }
    public void BuyPackage()
    {
        SingletonMonoBehaviour<InnAppSystem>.Instance.Purchase(packageType);
    }
}
