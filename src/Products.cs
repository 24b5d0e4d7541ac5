using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Store catalogue handed to SoomlaStore.Initialize in Store.Start. Its item ids are the strings
/// Store later passes to StoreInventory.BuyItem and GetItemBalance.
/// </summary>
public class Products : IStoreAssets {

	/** Static Final Members **/

	public const string GOLD_CURRENCY_ITEM_ID = "currency_gold";
	
	/// <summary>
	/// Each *_GOOGLE_PLAY_ID goes to PurchaseWithMarket as the market product id. Each *_PRODUCT_ID
	/// must equal the item id given to its pack below, because Store buys by the *_PRODUCT_ID
	/// value.
	/// </summary>
	private const string GOLD_PACK_1_GOOGLE_PLAY_ID = "gold_pack_1";
	public const string GOLD_PACK_1_PRODUCT_ID = "gold_1000";

	private const string GOLD_PACK_2_GOOGLE_PLAY_ID = "gold_pack_2";
	public const string GOLD_PACK_2_PRODUCT_ID = "gold_10000";

	private const string GOLD_PACK_3_GOOGLE_PLAY_ID = "gold_pack_3";
	public const string GOLD_PACK_3_PRODUCT_ID = "gold_100000";



	private const string FULL_GAME_GOOGLE_PLAY_ID = "full_game";
	/// <summary>
	/// Must equal the item id of NO_ADS_LTVG. Store.testFullGameBought treats any non-zero balance
	/// of this id as the full game owned.
	/// </summary>
	public const string FULL_GAME_PRODUCT_ID = "full_game";

	/** Virtual Categories **/

	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(
		new string[] {
		}
		)
		);





	/** Virtual Currencies **/
	public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency(
		"Gold",									// name
		"", 											// description
		"currency_gold"						// item id
		);


	/** Virtual Currency Packs **/
	public static VirtualCurrencyPack GOLD_PACK_1 = new VirtualCurrencyPack(
		"1000 Gold",							// name
		"Test refund of an item",							// description
		"gold_1000",							// item id
		1000,										// number of currencies in the pack
		"currency_gold",							// the currency associated with this pack				
		new PurchaseWithMarket( 				// the way this virtual item is purchased
			GOLD_PACK_1_GOOGLE_PLAY_ID, 0.99)
		);

	public static VirtualCurrencyPack GOLD_PACK_2 = new VirtualCurrencyPack(
		"10 000 Gold",							// name
		"Test cancellation of an item",							// description
		"gold_10000",								// item id
		10000,										// number of currencies in the pack
		"currency_gold",							// the currency associated with this pack				
		new PurchaseWithMarket( 				// the way this virtual item is purchased
			GOLD_PACK_2_GOOGLE_PLAY_ID, 1.99) 	// and its price and product id in the Android Market.
		);


	public static VirtualCurrencyPack GOLD_PACK_3 = new VirtualCurrencyPack(
		"100 000 Gold",							// name
		"Test purchase of an item",							// description
		"gold_100000",							// item id
		100000,										// number of currencies in the pack
		"currency_gold",						// the currency associated with this pack				
		new PurchaseWithMarket( 				// the way this virtual item is purchased
			GOLD_PACK_3_GOOGLE_PLAY_ID, 4.99) 	// and its price and product id in the Android Market.
		);

	/** Virtual Goods **/

	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"Full Game", 							// name
		"Full game is available", 											// description
		"full_game", 							// item id
		new PurchaseWithMarket(					// the way this virtual item is purchased
			FULL_GAME_GOOGLE_PLAY_ID, 0.99)
		);


	/** IStoreAssets **/

	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{GOLD_CURRENCY};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{NO_ADS_LTVG};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Only packs listed here are handed over through IStoreAssets.
		return new VirtualCurrencyPack[]{GOLD_PACK_1, GOLD_PACK_2, GOLD_PACK_3};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
