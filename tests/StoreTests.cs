/*
 * Each test runs the menu's store page, with gold packs and the full game, against the market. A
 * finally block resets Market, so a PayNext set by one test cannot pay for a purchase in the next
 * one. The checks cover the saved data, the shown text and the buttons after each purchase.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

// The store page through the billing stand-in: the market answers unpaid unless the test makes it pay.
public class StoreTests
{
	[Fact]
	public void UnpaidGoldPackGrantsNothing()
	{
		try
		{
			Play.NewPlayer("MenuScene");
			Play.Do("wait 0.5", "click ShopButton", "click BuyFewGoldButton", "wait 0.5");

			Assert.Contains("cancelled, unpaid", Play.Log.ToString());
			// A new player starts with no gold, and the refused payment leaves it that way.
			Assert.Equal(0f, _Save.saveData.CurrentEvolution.Gold);
			Assert.Equal("0", Play.Text("GoldText"));
			Assert.Equal(MenuBigDialog.STORE, MenuBigDialog.GetState());
			Assert.True(Host.FindPath("BuyFullGameButton").GetComponent<Renderer>().enabled);
			Assert.DoesNotContain("Exception", Play.Log.ToString());
		}
		finally
		{
			Market.Reset();
		}
	}

	[Fact]
	public void PaidGoldPackGrantsItOnceAfterTwoMenuVisitsAndSavesIt()
	{
		try
		{
			Play.NewPlayer("MenuScene");
			// The menu boots a second time on the same save. The gold check of 1000, not 2000,
			// shows the pack is granted only once.
			Play.Again("MenuScene");
			Play.Do("wait 0.5", "click ShopButton");
			// Payment is turned on after the shop opens, just before the buy click.
			Market.PayNext = true;
			Play.Do("click BuyFewGoldButton", "wait 0.5");

			Assert.Equal(1000f, _Save.saveData.CurrentEvolution.Gold);
			Assert.Equal("1 000", Play.Text("GoldText"));
			// A fresh SaveData loaded from disk shows the purchase was saved and not only kept in
			// memory.
			SaveData loaded = new SaveData();
			loaded.Load();
			Assert.Equal(1000f, loaded.CurrentEvolution.Gold);
			Assert.DoesNotContain("Exception", Play.Log.ToString());
		}
		finally
		{
			Market.Reset();
		}
	}

	[Fact]
	public void PaidFullGameEndsTheDemoAndStageFourStarts()
	{
		try
		{
			Play.NewPlayer("MenuScene");
			// Stage 4 needs 10 stars: five on each of the first two stages.
			for (int i = 0; i < 5; i++)
			{
				_Save.saveData.CurrentStages.AddOneStar(0);
				_Save.saveData.CurrentStages.AddOneStar(1);
			}
			// Three right arrows move the cube from index 0 to index 3, which is stage 4.
			Play.Do("wait 0.5", "click ArrowRight", "wait 1", "click ArrowRight", "wait 1", "click ArrowRight", "wait 1");
			Assert.Equal(3, LevelSelectCube.I());

			// In the demo, stage 4 opens the store page instead.
			Play.Do("click SelectGameButton", "wait 1");
			Assert.Equal("MenuScene", Application.loadedLevelName);
			Assert.Equal(MenuBigDialog.STORE, MenuBigDialog.GetState());

			Market.PayNext = true;
			Play.Do("click BuyFullGameButton", "wait 0.5");
			Assert.False(_Save.saveData.isDemo);
			Assert.False(Host.FindPath("BuyFullGameButton").GetComponent<Renderer>().enabled);
			Assert.True(GameObject.Find("BoughtGameText1").GetComponent<Renderer>().enabled);
			SaveData loaded = new SaveData();
			loaded.Load();
			Assert.False(loaded.isDemo);

			Play.Do("click SelectGameButton", "wait 2");
			Assert.Equal("GameScene", Application.loadedLevelName);
			// The stage index is zero-based: 3 is stage 4.
			Assert.Equal(3, _Save.saveData.CurrentStages.currentStage);
			Assert.DoesNotContain("Exception", Play.Log.ToString());
		}
		finally
		{
			Market.Reset();
		}
	}
}
