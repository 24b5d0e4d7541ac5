// Stand-in for the Soomla store SDK (Soomla.Store): keeps the assets and balances; the market answers every purchase unpaid unless a test set Market.PayNext.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public static class StoreEvents {
		public delegate void Action();

		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action OnRestoreTransactionsStarted;
		public static Action OnSoomlaStoreInitialized;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action<int> OnUnexpectedStoreError;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
	}

	public static class SoomlaStore {
		internal static IStoreAssets Assets;

		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets) {
			if (Initialized) {
				return false;
			}
			Assets = storeAssets;
			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		public static void StartIabServiceInBg() {
			if (StoreEvents.OnBillingSupported != null) StoreEvents.OnBillingSupported();
		}
	}

	// The market behind BuyItem. It pays only when a test has set PayNext (one purchase, then it is cleared).
	public static class Market {
		public static bool PayNext;

		// For tests: forget the balances and the pay switch (balances otherwise last for the process, as on a device).
		public static void Reset() {
			PayNext = false;
			StoreInventory.Balances.Clear();
		}

		internal static bool Answer(PurchasableVirtualItem item) {
			bool paid = PayNext;
			PayNext = false;
			PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
			string product = market != null ? market.ProductId + " (" + market.Price.ToString(CultureInfo.InvariantCulture) + ")" : item.ID;
			Console.WriteLine("Market: purchase of " + product + (paid ? " paid" : " cancelled, unpaid"));
			return paid;
		}
	}

	public static class StoreInventory {
		// Soomla's error code for an item id the store does not know.
		const int ITEM_NOT_FOUND = 1;

		internal static readonly Dictionary<string, int> Balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = Find(itemId) as PurchasableVirtualItem;
			if (item == null) {
				if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(ITEM_NOT_FOUND);
				return;
			}
			if (StoreEvents.OnItemPurchaseStarted != null) StoreEvents.OnItemPurchaseStarted(item);
			if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(item);
			if (!Market.Answer(item)) {
				if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			Give(item);
			if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(item, "");
		}

		public static int GetItemBalance(string itemId) {
			if (Find(itemId) == null) {
				if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(ITEM_NOT_FOUND);
				return 0;
			}
			int balance;
			Balances.TryGetValue(itemId, out balance);
			return balance;
		}

		static void Give(PurchasableVirtualItem item) {
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				VirtualCurrency currency = Find(pack.CurrencyItemId) as VirtualCurrency;
				if (currency == null) {
					if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(ITEM_NOT_FOUND);
					return;
				}
				int balance;
				Balances.TryGetValue(currency.ID, out balance);
				balance += pack.CurrencyAmount;
				Balances[currency.ID] = balance;
				if (StoreEvents.OnCurrencyBalanceChanged != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, pack.CurrencyAmount);
				return;
			}
			VirtualGood good = item as VirtualGood;
			if (good != null) {
				int old;
				Balances.TryGetValue(good.ID, out old);
				Balances[good.ID] = 1;
				if (StoreEvents.OnGoodBalanceChanged != null) StoreEvents.OnGoodBalanceChanged(good, 1, 1 - old);
			}
		}

		static VirtualItem Find(string itemId) {
			IStoreAssets assets = SoomlaStore.Assets;
			if (assets == null) {
				return null;
			}
			foreach (VirtualCurrency currency in assets.GetCurrencies()) {
				if (currency.ID == itemId) return currency;
			}
			foreach (VirtualCurrencyPack pack in assets.GetCurrencyPacks()) {
				if (pack.ID == itemId) return pack;
			}
			foreach (VirtualGood good in assets.GetGoods()) {
				if (good.ID == itemId) return good;
			}
			return null;
		}
	}
}
