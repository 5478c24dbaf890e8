/*
 * Coin shop panel: each pack button asks the store helper to buy the product at index 0 to 3, and
 * a success event adds the bought amount to the coin panel.
 */
using MyketPlugin;
using UnityEngine;
using UnityEngine.UI;


public class BuyCoin : MonoBehaviour
{
    public Image buyCoinPanel;
    public CoinPanel coinPanel;

    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps the static event from reaching
        // a hidden panel.
        MyketHelper.onPurchaseFinishedSuccessfully += CoinPackBought;
        MyketIAB.queryInventory(MyketHelper.Instance.skus);
    }


    void OnDisable()
    {
        MyketHelper.onPurchaseFinishedSuccessfully -= CoinPackBought;
    }

    public void Close()
    {
        buyCoinPanel.gameObject.SetActive(false);
    }
    public void Pack1()
    {
        Debug.Log("on button");
        MyketHelper.Instance.PurchaseFromMyket(0);

    }

    public void Pack2()
    {

        MyketHelper.Instance.PurchaseFromMyket(1);

    }

    public void Pack3()
    {

        MyketHelper.Instance.PurchaseFromMyket(2);

    }

    public void Pack4()
    {

        MyketHelper.Instance.PurchaseFromMyket(3);

    }

    void CoinPackBought(int value)
    {
        coinPanel.AddCoin(value);
        coinPanel.AddCoinAnimation();
    }
}
