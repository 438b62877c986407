/*
 * Starts store purchases or ownership checks for an entry in products, then passes each purchase
 * the store reports to CheckIABValidate and applies the validated result. purchaseProduct and
 * checkIfUserHasProduct record selectedProductIndex and show the loading dialog. The store's
 * callbacks send purchases through purchasedSuccessful or userHasThisProduct to
 * onPurchaseValidated, which reads that index to choose the reward. Coin packs add to the secured
 * PlayerCoin value and refresh the menu's coin text, while the last product sets RemoveAds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class validateResult
{
    public bool isConsumed;
    public bool isRefund;
    public string kind;
    public string payload;
    public string time;
}


[RequireComponent(typeof(StoreHandler))]
public class InAppStore : MonoBehaviour
{
	// Make sure you set the product id same with the one set in your Developer Console application page
    public Product[] products;

    // Index in variable Products above, the first index of mProduct is index=0.
    private int selectedProductIndex;

    [Header("Dialogs")]
    public GameObject successDialog;
    public GameObject errorDialog;
    public GameObject loadingDialog;
    public Text coinText;

    public MainMenuManger mmm;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Sends a successful purchase to validation.
    /// </summary>
    /// <param name="purchase">Result of successful purchase.</param>
    public void purchasedSuccessful(Purchase purchase)
    {
		// Uses the same validation callback as userHasThisProduct, and the reward is chosen by
		// selectedProductIndex rather than by the purchase itself.
		this.GetComponent<CheckIABValidate>().check(purchase, onPurchaseValidated);
    }

   

    /// <summary>
    ///  Open dialog box when failed purchase/refund item
    /// </summary>
    /// <param name="errorCode">Error code of the failed request</param>
    public void purchasedFailed(int errorCode,string info)
    {
        // errorCode and info are not shown, so every failure opens the same dialog.
        loadingDialog.SetActive(false);
        errorDialog.SetActive(true);
    }

    /// <summary>
    ///  This function is called when the user has purchased product at least one time
    /// </summary>
    /// <param name="purchase">Purchase object from BillingProcessor's Interaction Listener</param>
    public void userHasThisProduct(Purchase purchase)
    {
        this.GetComponent<CheckIABValidate>().check(purchase, onPurchaseValidated);
    }

  

    /// <summary>
    /// Shows the error dialog when the user inventory could not be loaded
    /// </summary>
    /// <param name="errorCode">Error code of the failed request</param>
    public void failToGetUserInventory(int errorCode, string info)
    {
        loadingDialog.SetActive(false);
        errorDialog.SetActive(true);
    }


    public void purchaseProduct(int productIndex)
    {
        mmm.clickSE[0].Play();
        loadingDialog.SetActive(true);
        // Set before the store call because the validation callback reads it later to pick the
        // reward, so starting another purchase or check before validation ends changes which
        // reward is applied.
        this.selectedProductIndex = productIndex;
        Product product = this.products[productIndex];

        if (product.type == Product.ProductType.Consumable)
        {
            GetComponent<StoreHandler>().BuyAndConsume(product.productId);
        }
        else if (product.type == Product.ProductType.NonConsumable)
        {
            GetComponent<StoreHandler>().BuyProduct(product.productId);
        }

    }

    public void checkIfUserHasProduct(int productIndex)
    {
        loadingDialog.SetActive(true);
        this.selectedProductIndex = productIndex;
        GetComponent<StoreHandler>().CheckInventory(this.products[productIndex].productId);
    }

    private void onPurchaseValidated(bool success, string message, validateResult result)
    {
        if (success)
        {
            if (!result.isRefund)
            {
            // Indexes 0 to 3 add 1500, 3000, 5000 and 10000 coins. For example, index 2 with a
            // stored balance of 200 saves 5200, and the text then shows 5200 plus coinFeak. Index
            // 4 only sets RemoveAds, and any other index changes nothing.
            switch (selectedProductIndex)
            {

                    case 0:

                        // The balance is read, increased and written back, then read again so that
                        // playerCoin matches the stored value.
                        SecPlayerPrefs.SecurePlayerPrefs.SetInt("PlayerCoin", SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin") + 1500);
                        mmm.playerCoin = SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin");
                        mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString();
                        break;
                    case 1:
                        SecPlayerPrefs.SecurePlayerPrefs.SetInt("PlayerCoin", SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin") + 3000);
                        mmm.playerCoin = SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin");
                        mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString();
                        break;
                    case 2:
                        SecPlayerPrefs.SecurePlayerPrefs.SetInt("PlayerCoin", SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin") + 5000);
                        mmm.playerCoin = SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin");
                        mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString();
                        break;
                    case 3:
                        SecPlayerPrefs.SecurePlayerPrefs.SetInt("PlayerCoin", SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin") + 10000);
                        mmm.playerCoin = SecPlayerPrefs.SecurePlayerPrefs.GetInt("PlayerCoin");
                        mmm.coinText.text = (mmm.playerCoin + mmm.coinFeak).ToString();
                        break;
                    case 4:
                        SecPlayerPrefs.SecurePlayerPrefs.SetInt("RemoveAds", 10);
                        break;
                }
            }
            else
            {
                // A refunded purchase credits nothing and opens the error dialog.
                Debug.Log("the purchase is refund");
                errorDialog.SetActive(true);
            }


        }
        else
        {
		// A failed validation is only logged and no error dialog appears, but the loading dialog
		// is still hidden below.
		Debug.Log (message);
        }

        // Runs for every validation outcome, closing the dialog that purchaseProduct or
        // checkIfUserHasProduct opened.
        loadingDialog.SetActive(false);
    }


    /// <summary>
    /// Shows or hides whatever GameObject is passed in, such as one of the dialogs.
    /// </summary>
    public void SetTrue(GameObject target)
    {
        target.SetActive(true);
    }
    public void SetFalse(GameObject target)
    {
        target.SetActive(false);
    }



}
