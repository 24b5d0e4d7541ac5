/// <summary>
/// Store event handler.
/// </summary>

using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// Static handlers for Soomla StoreEvents; only the purchase, currency-balance and good-balance
/// handlers do any work.
/// </summary>
public class StoreEventHandler{

	
	/// <summary>
	/// Store.Start calls this once, before the store is first initialised: each call adds every
	/// handler again.
	/// </summary>
	public static void SetStoreEventHandler () {

		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

	}

	public static void onUnexpectedStoreError (int errorCode){

		

	}

	public static void onMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
	}
	
	private static void onMarketRefund (PurchasableVirtualItem obj){
		}
	
	/// <summary>
	/// Reacts only to the item with ID "full_game"; every other purchased item is ignored here.
	/// </summary>
	public static void onItemPurchased (PurchasableVirtualItem pvi){
	
		if (pvi.ID=="full_game"){
			// onGoodBalanceChanged also calls this method for the same "full_game" ID.
			Store.SuccessfulTransaction_FullGame ();

		}
		
	}
	
	public static void onItemPurchased (PurchasableVirtualItem pvi, string payload){
	}
	
	public static void onGoodEquipped (EquippableVG good){
	}
	
	public static void onGoodUnequipped (EquippableVG good){
	}
	
	public static void onGoodUpgrade (VirtualGood good, UpgradeVG currentUpgrade){
	}
	
	public static void onBillingSupported (){
	}

	public static void onBillingNotSupported (){

	}
	
	public static void onMarketPurchaseStarted (PurchasableVirtualItem pvi){
	}
	public static void onItemPurchaseStarted (PurchasableVirtualItem pvi){
	}
	public static void onMarketPurchaseCancelled (PurchasableVirtualItem pvi){

	}
	
	public static void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency, int balance, int amountAdded){

		// Logs the currency ID and the amount added before any game state changes.
		MessageText.Write("onCurrencyBalanceChanged "+virtualCurrency.ID+"  "+amountAdded );
		if (virtualCurrency.ID=="currency_gold"){
			
			// Passes amountAdded, not balance, so the store receives only the change; for example,
			// a balance going from 100 to 150 passes 50.
			Store.SuccessfulTransaction_GoldPack (amountAdded);

		}




	}
	
	public static void onGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) {

		// Requires an increase of exactly one; a decrease, or an addition of any other amount,
		// leaves the full game untouched.
		if (good.ID=="full_game" && amountAdded ==1){
			Store.SuccessfulTransaction_FullGame ();
		}
		
	}
	
	public static void onRestoreTransactionsStarted (){
	}
	public static void onRestoreTransactionsFinished (bool success){
	}
	public static void onSoomlaStoreInitialized (){
	}


	/// <summary>
	/// These instance methods are not added to any store event in SetStoreEventHandler.
	/// </summary>
	public void onIabServiceStarted ()
	{
	}
	
	public void onIabServiceStopped ()
	{
	}

}
