// Stand-in for the Myket billing plug-in. It answers on a later frame and answers unpaid: a
// purchase fails, so the inventory holds no purchase. A purchase that the store charged stays in
// the inventory until it is consumed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MyketPlugin
{
    public class MyketPurchase
    {
        public string PackageName { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
    }

    public class MyketSkuInfo
    {
    }

    public static class MyketIAB
    {
        // Whether the store charges the player for a product: this stand-in never does.
        public static Func<string, bool> Charge = productId => false;

        static readonly List<MyketPurchase> inventory = new List<MyketPurchase>();

        public static void init(string publicKey) => Player.Later(IABEventManager.BillingSupported);

        public static void queryInventory(string[] skus) =>
            Player.Later(() => IABEventManager.InventoryFound(inventory.Where(p => skus.Contains(p.ProductId)).ToList()));

        public static void purchaseProduct(string productId)
        {
            Player.Later(() =>
            {
                var purchase = new MyketPurchase { PackageName = "app", ProductId = productId, PurchaseToken = Guid.NewGuid().ToString() };
                bool paid = Charge(productId);
                if (paid) inventory.Add(purchase);
                IABEventManager.Purchased(purchase, paid);
            });
        }

        public static void consumeProduct(string productId) =>
            Player.Later(() => inventory.RemoveAll(p => p.ProductId == productId));

        internal static void Clear()
        {
            Charge = productId => false;
            inventory.Clear();
        }
    }

    public static class IABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<MyketPurchase> purchaseSucceededEvent;
        public static event Action<MyketPurchase> purchaseFailedEvent;
        public static event Action<List<MyketPurchase>, List<MyketSkuInfo>> queryInventorySucceededEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();

        internal static void InventoryFound(List<MyketPurchase> purchases) =>
            queryInventorySucceededEvent?.Invoke(purchases, new List<MyketSkuInfo>());

        internal static void Purchased(MyketPurchase purchase, bool paid) =>
            (paid ? purchaseSucceededEvent : purchaseFailedEvent)?.Invoke(purchase);

        // A new start of the game.
        internal static void Clear()
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            queryInventorySucceededEvent = null;
        }
    }
}
