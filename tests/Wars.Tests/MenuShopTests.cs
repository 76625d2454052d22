/*
 * Drives the menu's shop through a Run, which feeds text commands to the host, records printed
 * lines and returns the last arguments sent for each server call. Each test opens the shop with
 * Shop, then mixes clicks, typing and injected server rpcs, and checks the order of printed boxes,
 * the rpc arguments, the menu's message buffer and the stored "jsonCode" preference. GameServer,
 * PlayerPrefs and iabWrapper are shared static state, so the tests run one at a time under Run's
 * assembly setting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuShopTests
{
	// The menu with a player, one ship in dock 0 and dock 1 free; the shop is opened with B67.
	static Run Shop(string prefs = null)
	{
		var run = new Run("Menu", prefs);
		run.Do("frames 30", "rpc PlayerDataUpdate 5000 200 2 Admiral 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1500 0", "frames 60", "click 3 67");
		return run;
	}

	/// <summary>
	/// Keeps the number between "Box " and the first colon of each printed line, in print order, so
	/// "Box 239: ..." yields 239 and the asserts check the whole sequence of boxes.
	/// </summary>
	static int[] Boxes(Run run) => run.Lines.Where(l => l.StartsWith("Box ")).Select(l => int.Parse(l.Substring(4, l.IndexOf(':') - 4))).ToArray();

	[Fact]
	public void GoldIsUnpaidInRunsAndBoughtWithTheTokenOnlyWhenATestPaysIt()
	{
		var run = Shop();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		// Until a payment is marked, confirming the purchase only asks the server whether it may
		// go ahead.
		run.Do("click 3 113", "click 3 113", "click 1 0");
		Assert.Equal(new object[] { 7 }, run.Sent("PlayerAskingPurchase"));
		// Even after the server agrees, the unpaid purchase ends in boxes 129, 130 and 59 and no
		// buy request.
		run.Do("rpc ServerPurchaseResponse true", "click 1 0");
		Assert.Equal(new[] { 129, 130, 59 }, Boxes(run));
		Assert.Null(run.Sent("PlayerRequestBuy"));

		// From here the wrapper reports "gold_550" as paid, so the same flow goes on to send a buy
		// request carrying the stored token.
		iabWrapper.MarkPaid("gold_550");
		run.Do("click 3 114", "click 1 0", "rpc ServerPurchaseResponse true");
		object[] buy = run.Sent("PlayerRequestBuy");
		// The token in the request must be the one saved under "jsonCode", so it survives until
		// the server confirms.
		Assert.Equal(new object[] { 1, 1, PlayerPrefs.GetString("jsonCode"), 1, 7 }, buy);
		Assert.StartsWith("token", (string)buy[2]);
		Assert.False(menu.shop.mainPanel.activeSelf);

		// The finish rpc and a player update showing the new gold empty "jsonCode" and leave no
		// queued message.
		run.Do("rpc PlayerPurchaseFinished", "rpc PlayerDataUpdate 5000 750 2 Admiral 0");
		Assert.Empty(menu.messageBuffer);
		Assert.Equal("", PlayerPrefs.GetString("jsonCode"));
		Assert.Contains("money 5000, gold 750", run.Host.Show());
	}

	[Fact]
	public void AStoredTokenIsSentAgainAfterARestartUntilTheServerConfirmsIt()
	{
		var first = Shop();
		iabWrapper.MarkPaid("gold_100");
		first.Do("click 3 113", "click 3 113", "click 1 0", "rpc ServerPurchaseResponse true");
		// The token is taken from the first run before quitting so the second run can be checked
		// against it.
		string token = (string)first.Sent("PlayerRequestBuy")[2];
		first.Host.Quit();

		// Reusing the first run's preferences file keeps the unconfirmed token across the restart.
		var run = Shop(first.Prefs);
		run.Do("click 3 186");
		Assert.Equal(new object[] { 1, 0, token, 1, 7 }, run.Sent("PlayerRequestBuy"));
		run.Do("rpc PurchaseStateFinished", "click 1 0");
		Assert.Equal(new[] { 130, 132 }, Boxes(run));
		Assert.Empty(run.Find<Wars_MenuFunction>().messageBuffer);
		Assert.Equal("", PlayerPrefs.GetString("jsonCode"));
	}

	[Fact]
	public void TheResumeBox374GoesOnceAnsweredAndDoesNotComeBackAfterThePurchase()
	{
		// A preferences file written before start holds a pending token "tok", so the next
		// purchase sends it with 0 first.
		string prefs = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(prefs, "{\"jsonCode\":\"tok\",\"LastPurchase\":1}");
		var run = Shop(prefs);
		run.Do("click 3 113", "click 3 113", "click 1 0");
		Assert.Equal(new object[] { 0, 1, "tok", 1, 7 }, run.Sent("PlayerRequestBuy"));
		run.Do("rpc PlayerPurchaseFinished");
		Assert.Equal(new[] { 374, 130 }, Boxes(run));
		Assert.Empty(run.Find<Wars_MenuFunction>().messageBuffer);
	}

	[Fact]
	public void OtherItemsAreBoughtAfterBox129OrANameForTheShip()
	{
		var run = Shop();
		// A non-gold item needs no payment, so the request goes out with an empty token.
		run.Do("click 3 114", "click 3 113", "click 1 0");
		Assert.Equal(new object[] { 2, 0, "", 1, 7 }, run.Sent("PlayerRequestBuy"));
		run.Do("rpc PlayerDataUpdate 5000 195 2 Admiral 0");
		Assert.Contains("money 5000, gold 195", run.Host.Show());

		// Typing an owned name ("Fletcher") shows box 55 and asks again; only "Laffey" reaches the
		// request.
		run.Do("click 3 67", "click 3 115", "click 3 114", "type Fletcher", "click 1 0", "click 1 0", "type Laffey", "click 1 0");
		Assert.Equal(new object[] { 3, 1, "Laffey", 1, 7 }, run.Sent("PlayerRequestBuy"));
		run.Do("rpc PlayerDataUpdate 5000 115 2 Admiral 0");
		Assert.Equal(new[] { 129, 128, 127, 55, 127, 128 }, Boxes(run));
		Assert.Empty(run.Find<Wars_MenuFunction>().messageBuffer);
	}
}
