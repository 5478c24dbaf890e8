/*
 * Persistent singleton around the Myket billing plugin: Start initializes it and subscribes to its
 * events, PurchaseFromMyket buys skus[index], and each successful purchase is consumed and
 * reported through onPurchaseFinishedSuccessfully with the matching value from skusValueInGame.
 */
using System;
using System.Collections.Generic;
using MyketPlugin;
using UnityEngine;
using UnityEngine.UI;

public class MyketHelper : MonoBehaviour
{
    private static MyketHelper _instance;
    public static MyketHelper Instance { get { return _instance; } }

    private const string KEY = "YOUR_MYKET_PUBLIC_KEY";


    /// <summary>
    /// skus and skusValueInGame are parallel: skus[i] is worth skusValueInGame[i] in game.
    /// </summary>
    public string[] skus;
    public int[] skusValueInGame;
    private int currentItemIndex;
    public static event Action<int> onPurchaseFinishedSuccessfully;

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        MyketIAB.init(KEY);
        IABEventManager.purchaseSucceededEvent += PurchaseSucceded;
        IABEventManager.purchaseFailedEvent += PurchaseFailed;
        IABEventManager.billingSupportedEvent += OnInitSuccess;
        IABEventManager.billingNotSupportedEvent += OnInitFailed;
        IABEventManager.queryInventorySucceededEvent += OnQueryInventoryFinished;
    }

    void OnInitSuccess()
    {
        Debug.Log("init successful");
    }

    void OnInitFailed(string error)
    {
        Debug.Log("error on init " + error);
    }

    /// <summary>
    /// Routing queried purchases through PurchaseSucceded consumes and credits items that were
    /// bought but not yet consumed.
    /// </summary>
    void OnQueryInventoryFinished(List<MyketPurchase> purchases, List<MyketSkuInfo> purchasesInfo)
    {

        for (int i = 0; i < purchases.Count; i++)
        {
            PurchaseSucceded(purchases[i]);
        }
    }

    public void PurchaseFromMyket(int index)
    {
        currentItemIndex = index;
        MyketIAB.purchaseProduct(skus[index]);
    }

    void PurchaseSucceded(MyketPurchase pur)
    {
        Debug.Log(pur.PackageName);
        Debug.Log(pur.ProductId);
        Debug.Log(pur.PurchaseToken);
        // The product is matched by id, not by currentItemIndex, so queried purchases map too; an
        // id absent from skus or beyond the end of skusValueInGame is logged and left unconsumed.
        int itemIndex = skus == null ? -1 : Array.IndexOf(skus, pur.ProductId);
        if (itemIndex < 0 || itemIndex >= skusValueInGame.Length)
        {
            Debug.Log("unknown product " + pur.ProductId);
            return;
        }
        MyketIAB.consumeProduct(skus[itemIndex]);
        onPurchaseFinishedSuccessfully(skusValueInGame[itemIndex]);
    }

    void PurchaseFailed(MyketPurchase pur)
    {
        Debug.Log("purchaseFailed");
    }
}
