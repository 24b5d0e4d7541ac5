/*
 * Drives the store screen. It initializes the Soomla store with the Products catalogue and turns
 * button releases into purchases, or into direct changes to the current save slot when
 * SaveData.DevelopFunctionsON is set. It also applies bought gold or the full game to
 * _Save.saveData. Soomla is reached only on Android or in the Windows editor. Update checks the
 * full-game balance about once a second, so an owned full game takes the save out of demo mode.
 */
using UnityEngine;
using Soomla.Store;
using System;

public class Store : ButtonBar
{
    /// <summary>
    /// Holds the time of the last balance check. It starts at DateTime.MinValue, so the first
    /// Update checks at once.
    /// </summary>
    DateTime lastFresh;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Guarded by Initialized so that a repeat Start skips registering the handler and
            // initializing again. The handler is set before Initialize.
            if (!SoomlaStore.Initialized)
            {
                StoreEventHandler.SetStoreEventHandler();
                SoomlaStore.Initialize(new Products());
            }

            SoomlaStore.StartIabServiceInBg();
        }
    }


    public override void ButtonDown(string buttonName, GameObject go)
    {
        // Shrinks the pressed button to 90% as feedback; ButtonUp restores scale 1.
        go.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    public override void ButtonUp(string buttonName, GameObject go)
    {
        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (buttonName == "BuyFewGoldButton")
        {
            if (SaveData.DevelopFunctionsON == true)
            {
                _Save.saveData.CurrentEvolution.Gold += 1000;
            }
            else
            {
                StartVirtualCurrencyPackTransaction(Products.GOLD_PACK_1_PRODUCT_ID);
            }
            
            // Runs in both branches, though only the developer branch has changed the gold by this
            // point.
            MenuColumn.ShowGold();
            
        }
        else if (buttonName == "BuyMediumGoldButton")
        {
            if (SaveData.DevelopFunctionsON == true)
            {
                // Adds 50 EXP, then a tenth of the EXP value as read after that first addition.
                _Save.saveData.CurrentEvolution.addEXP(50);
                _Save.saveData.CurrentEvolution.addEXP(_Save.saveData.CurrentEvolution.EXP * 0.1f);
            }
            else
            {
                StartVirtualCurrencyPackTransaction(Products.GOLD_PACK_2_PRODUCT_ID);
            }
        }
        else if (buttonName == "BuyMuchGoldButton")
        {
            if (SaveData.DevelopFunctionsON == true)
            {
                // Adds one star to the first of stages 0 to 9 whose count is not 5, then stops. If
                // all ten are at 5, nothing changes.
                for(int i = 0; i < 10; i ++)
                {
                    if (_Save.saveData.CurrentStages.GetStageStar(i) != 5)
                    {
                        _Save.saveData.CurrentStages.AddOneStar(i);
                        break;
                    }
                }
            }
            else
            {
                StartVirtualCurrencyPackTransaction(Products.GOLD_PACK_3_PRODUCT_ID);
            }
        }
        else if (buttonName == "BuyFullGameButton")
        {
            if (_Save.saveData.isDemo == true)
            {
                if (SaveData.DevelopFunctionsON == true)
                {
                    SuccessfulTransaction_FullGame();
                }
                else
                {
                    StartVirtualGoodTransaction(Products.FULL_GAME_PRODUCT_ID);
                }
            }

            // On a Windows standalone build this unlocks the full game with no store call, whether
            // or not the save was a demo.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                SuccessfulTransaction_FullGame();
            }
        }
        
    }

    private void StartVirtualCurrencyPackTransaction(string productID)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            try
            {
                StoreInventory.BuyItem(productID);
            }
            catch (Exception ex)
            {
                // Store errors are logged and swallowed, so a failed call leaves the save
                // untouched.
                Debug.LogError("SOOMLA/UNITY " + ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// Queries the full_game balance only in demo mode. A nonzero balance unlocks the game and
    /// returns true. Outside demo mode it returns true without querying the store.
    /// </summary>
    public static bool testFullGameBought()
    {
        if (_Save.saveData.isDemo == true)
        {
            int count = StoreInventory.GetItemBalance(Products.FULL_GAME_PRODUCT_ID);

            if (count != 0)
            {
                SuccessfulTransaction_FullGame();
            }

            return count != 0;
        }
        return true;
    }

    private void StartVirtualGoodTransaction(string productID)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Checks ownership first so that an owned full game is applied instead of bought
            // again.
            if (testFullGameBought() == false)
            {
                try
                {
                    StoreInventory.BuyItem(productID);
                }
                catch (Exception ex)
                {
                    Debug.LogError("SOOMLA/UNITY " + ex.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// Adds gold to the current slot, saves, plays the CoinSound object and refreshes the displays.
    /// The scene must contain CoinSound.
    /// </summary>
    public static void SuccessfulTransaction_GoldPack(int gold)
    {
        _Save.saveData.CurrentEvolution.Gold += gold;
        _Save.Save();

        GameObject Gsound = GameObject.Find("CoinSound");
        Gsound.GetComponent<AudioSource>().Play();

        MenuColumn.ShowGold();
        Chamber.UpdateMaterials();
    }

    public static void SuccessfulTransaction_FullGame()
    {
        _Save.saveData.isDemo = false;
        _Save.Save();

        // Read after isDemo was cleared, so demo is false here: the buy button and texts are
        // hidden and the bought texts are shown, but only while MenuBigDialog state is 2.
        bool demo = _Save.saveData.isDemo;

        if (MenuBigDialog.GetState() == 2)
        {
            GameObject buyFullGameButton = GameObject.Find("BuyFullGameButton");
            GameObject buyFullGameText1 = GameObject.Find("BuyGameText1");
            GameObject buyFullGameText2 = GameObject.Find("BuyGameText2");
            GameObject boughtFullGameText1 = GameObject.Find("BoughtGameText1");
            GameObject boughtFullGameText2 = GameObject.Find("BoughtGameText2");

            buyFullGameButton.renderer.enabled = demo;
            buyFullGameText1.renderer.enabled = demo;
            buyFullGameText2.renderer.enabled = demo;
            boughtFullGameText1.renderer.enabled = !demo;
            boughtFullGameText2.renderer.enabled = !demo;
        }
        
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if ((DateTime.Now - lastFresh).TotalSeconds > 1)
            {
                lastFresh = DateTime.Now;
                testFullGameBought();
            }
        }
    }
}
