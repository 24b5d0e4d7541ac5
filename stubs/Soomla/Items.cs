// Stand-in for the Soomla store SDK (Soomla.Store): the store's item classes, holding what the store uses of what Products gives them.
using System.Collections.Generic;

namespace Soomla.Store {
	public abstract class VirtualItem {
		public string ID { get; }

		/// <summary>
		/// Only the item ID is kept; name and description are dropped, unlike Soomla, which keeps
		/// them as Name and Description.
		/// </summary>
		protected VirtualItem(string name, string description, string itemId) {
			ID = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class EquippableVG : LifetimeVG {
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class UpgradeVG : LifetimeVG {
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount { get; }
		public string CurrencyItemId { get; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory {
		public VirtualCategory(string name, List<string> goodItemIds) {
		}
	}

	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		/// <summary>
		/// The product ID and price are dropped here, unlike Soomla, which keeps them as the item's
		/// market item.
		/// </summary>
		public PurchaseWithMarket(string productId, double price) {
		}
	}
}
