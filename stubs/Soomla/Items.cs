// Stand-in for the Soomla store SDK (Soomla, Soomla.Store): the store's item classes, holding what Products gives them.
using System.Collections.Generic;

namespace Soomla {
	public abstract class SoomlaEntity<T> {
		public string Name { get; }
		public string Description { get; }
		public string ID { get; }

		protected SoomlaEntity(string name, string description, string id) {
			Name = name;
			Description = description;
			ID = id;
		}
	}
}

namespace Soomla.Store {
	public abstract class VirtualItem : Soomla.SoomlaEntity<VirtualItem> {
		protected VirtualItem(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType { get; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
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
		public string Name { get; }
		public List<string> GoodItemIds { get; }

		public VirtualCategory(string name, List<string> goodItemIds) {
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public string ProductId { get; }
		public double Price { get; }

		public PurchaseWithMarket(string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}
}
