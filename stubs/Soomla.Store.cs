// Stands in for Soomla Store, the in-app store package. A small stand-in so the game's scripts run
// without it: balances are kept in memory for the run, goods priced in a currency are bought with
// it, and billing (goods bought with money, restoring purchases) answers that nothing was paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name; Description = description; ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId; Amount = amount;
        }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId; Price = price;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    // Owned or not: its balance is at most 1.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("No virtual item with id " + itemId) { }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId) { }
    }

    public static class SoomlaStore
    {
        // A second call replaces the catalogue and keeps the balances.
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetAssets(storeAssets);
        }

        public static void RestoreTransactions()
        {
            Debug.Log("[Store] restore transactions: nothing to restore");
        }
    }

    public static class StoreInfo
    {
        static readonly Dictionary<string, VirtualItem> s_Items = new Dictionary<string, VirtualItem>();

        static StoreInfo()
        {
            EngineHost.Resetting += () => { Currencies.Clear(); s_Items.Clear(); };
        }

        // In the order the store assets gave them.
        public static List<VirtualCurrency> Currencies { get; } = new List<VirtualCurrency>();

        internal static void SetAssets(IStoreAssets assets)
        {
            Currencies.Clear();
            s_Items.Clear();
            Currencies.AddRange(assets.GetCurrencies());
            foreach (VirtualItem item in Currencies)
                s_Items[item.ItemId] = item;
            foreach (VirtualItem item in assets.GetGoods())
                s_Items[item.ItemId] = item;
        }

        internal static VirtualItem Find(string itemId)
        {
            VirtualItem item;
            if (itemId == null || !s_Items.TryGetValue(itemId, out item))
                throw new VirtualItemNotFoundException(itemId);
            return item;
        }
    }

    public static class StoreInventory
    {
        static readonly Dictionary<string, int> s_Balances = new Dictionary<string, int>();

        static StoreInventory()
        {
            EngineHost.Resetting += () => s_Balances.Clear();
        }

        public static int GetItemBalance(string itemId)
        {
            StoreInfo.Find(itemId);
            int balance;
            s_Balances.TryGetValue(itemId, out balance);
            return balance;
        }

        public static void GiveItem(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            if (StoreInfo.Find(itemId) is LifetimeVG)
                balance = Math.Min(balance, 1);
            // Balances change here without raising any event; Soomla raises a balance-changed
            // event on each give, take or purchase.
            s_Balances[itemId] = Math.Max(balance, 0);
        }

        public static void TakeItem(string itemId, int amount)
        {
            GiveItem(itemId, -amount);
        }

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = StoreInfo.Find(itemId) as PurchasableVirtualItem;
            if (item == null)
                throw new VirtualItemNotFoundException(itemId);
            if (item is LifetimeVG && GetItemBalance(itemId) > 0)
                return;
            PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
            if (price == null)
            {
                Debug.Log("[Store] " + itemId + " needs payment: not paid");
                return;
            }
            if (GetItemBalance(price.TargetItemId) < price.Amount)
                throw new InsufficientFundsException(price.TargetItemId);
            TakeItem(price.TargetItemId, price.Amount);
            GiveItem(itemId, 1);
        }
    }
}
