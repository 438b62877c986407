/*
 * Plain stand-in for the store's in-app billing plug-in, which can't be had here. It answers
 * unpaid: a purchase reports purchasedFailed and an ownership check failToGetUserInventory to the
 * InAppStore on the same object. Nothing in the game or the host turns it to paid; only test code
 * does. Paid, a purchase reports purchasedSuccessful and a check userHasThisProduct, each with a
 * Purchase of that product, and CheckIABValidate finds the purchases it issued valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Product
{
    public enum ProductType { Consumable, NonConsumable }

    public string productId;
    public ProductType type;
}

public class Purchase
{
    public string productId;
    public string purchaseToken;
}

public class StoreHandler : MonoBehaviour
{
    static bool paid;
    internal static readonly HashSet<string> issuedTokens = new HashSet<string>();

    public void BuyAndConsume(string productId) { Buy(productId); }

    public void BuyProduct(string productId) { Buy(productId); }

    void Buy(string productId)
    {
        InAppStore store = GetComponent<InAppStore>();
        if (paid) store.purchasedSuccessful(Issue(productId));
        else store.purchasedFailed(-1, "The store did not accept the payment");
    }

    public void CheckInventory(string productId)
    {
        InAppStore store = GetComponent<InAppStore>();
        if (paid) store.userHasThisProduct(Issue(productId));
        else store.failToGetUserInventory(-1, "The store could not be reached");
    }

    static Purchase Issue(string productId)
    {
        Purchase purchase = new Purchase { productId = productId, purchaseToken = Guid.NewGuid().ToString() };
        issuedTokens.Add(purchase.purchaseToken);
        return purchase;
    }
}

public class CheckIABValidate : MonoBehaviour
{
    public void check(Purchase purchase, Action<bool, string, validateResult> onValidated)
    {
        if (purchase != null && StoreHandler.issuedTokens.Contains(purchase.purchaseToken))
            onValidated(true, "", new validateResult { isRefund = false, kind = "androidpublisher#productPurchase", payload = "", time = DateTime.UtcNow.ToString("o") });
        else
            onValidated(false, "The purchase could not be validated", null);
    }
}
