// Stand-in for the Soomla store SDK (Soomla.Store): keeps the assets and balances; the market answers every purchase unpaid unless a test set Market.PayNext.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public interface IStoreAssets {
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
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

		public static void Initialize(IStoreAssets storeAssets) {
			Assets = storeAssets;
			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
		}

		/// <summary>
		/// Billing is always reported as supported, at once, and no billing service is started.
		/// </summary>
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
			Console.WriteLine("Market: purchase of " + item.ID + (paid ? " paid" : " cancelled, unpaid"));
			return paid;
		}
	}

	public static class StoreInventory {
		internal static readonly Dictionary<string, int> Balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = (PurchasableVirtualItem)Find(itemId);
			if (StoreEvents.OnItemPurchaseStarted != null) StoreEvents.OnItemPurchaseStarted(item);
			if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(item);
			if (!Market.Answer(item)) {
				if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			// The payload is empty and the extra info holds nothing, unlike a real market
			// purchase, which carries the order's details.
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			Give(item);
			if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(item, "");
		}

		/// <summary>
		/// An ID that is not in the assets gives 0 here, where Soomla throws
		/// VirtualItemNotFoundException.
		/// </summary>
		public static int GetItemBalance(string itemId) {
			int balance;
			Balances.TryGetValue(itemId, out balance);
			return balance;
		}

		static void Give(PurchasableVirtualItem item) {
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				VirtualCurrency currency = (VirtualCurrency)Find(pack.CurrencyItemId);
				int balance;
				Balances.TryGetValue(currency.ID, out balance);
				balance += pack.CurrencyAmount;
				Balances[currency.ID] = balance;
				if (StoreEvents.OnCurrencyBalanceChanged != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, pack.CurrencyAmount);
				return;
			}
			VirtualGood good = (VirtualGood)item;
			int old;
			Balances.TryGetValue(good.ID, out old);
			Balances[good.ID] = 1;
			if (StoreEvents.OnGoodBalanceChanged != null) StoreEvents.OnGoodBalanceChanged(good, 1, 1 - old);
		}

		static VirtualItem Find(string itemId) {
			IStoreAssets assets = SoomlaStore.Assets;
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
