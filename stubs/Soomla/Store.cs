// Stand-in for the Soomla billing service (Soomla.Store). It answers unpaid: BuyItem never
// completes a purchase and balances stay 0; only a test's own call to CompletePurchase completes
// one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public class VirtualItem
    {
        public string ItemId { get; private set; }

        public VirtualItem(string itemId)
        {
            ItemId = itemId;
        }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchasableVirtualItem(string itemId) : base(itemId)
        {
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string itemId) : base(itemId)
        {
        }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(itemId)
        {
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string itemId) : base(itemId)
        {
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string itemId) : base(itemId)
        {
        }
    }

    public class VirtualCategory
    {
    }

    public static class StoreEvents
    {
        public static Action OnBillingNotSupported;
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets Assets;

        public static void Initialize(IStoreAssets assets)
        {
            Assets = assets;
            if (StoreEvents.OnSoomlaStoreInitialized != null)
            {
                StoreEvents.OnSoomlaStoreInitialized();
            }
        }

        /// <summary>
        /// For tests only: the market reports the item as paid, and its balance becomes 1.
        /// </summary>
        public static void CompletePurchase(string itemId)
        {
            var item = StoreInventory.Find(itemId);
            StoreInventory.Balances[itemId] = 1;
            if (StoreEvents.OnMarketPurchase != null)
            {
                StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
            }
        }
    }

    public static class StoreInventory
    {
        internal static readonly Dictionary<string, int> Balances = new Dictionary<string, int>();

        internal static VirtualGood Find(string itemId)
        {
            var item = SoomlaStore.Assets == null ? null : SoomlaStore.Assets.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
            if (item == null)
            {
                throw new InvalidOperationException("No store item with id " + itemId);
            }
            return item;
        }

        /// <summary>
        /// Starts a market purchase, which the stand-in never completes.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            // Only checks that the id exists and never opens the market or charges anything;
            // Soomla starts the item's purchase here.
            Find(itemId);
        }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            // Balances live only in memory and start at 0 for every item; Soomla keeps them in
            // persistent storage.
            return Balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        public static void TakeItem(string itemId, int amount)
        {
            Balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount);
        }
    }
}
