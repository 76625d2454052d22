/*
 * Menu-scene tests of the server link: logout, reconnection after a lost connection, and a refused
 * reconnection. The menu keeps the latest token: the first reconnect sends login7, the server
 * answers pass2, and the next reconnect sends pass2.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuConnectionTests
{
	static Run Menu()
	{
		var run = new Run("Menu");
		run.Do("frames 30", "rpc PlayerDataUpdate 5000 20 2 Admiral 0", "frames 60");
		return run;
	}

	[Fact]
	public void LogoutClosesTheConnectionAndGoesBackToTheTitle()
	{
		var run = Menu();
		run.Do("click 3 66", "frames 100", "click 3 142", "click 1 0");
		Assert.Equal(new object[] { 7 }, run.Sent("CloseConnectionToServer"));
		Assert.True(run.Printed("Box 181"));
		Wars_LanguageData d = run.Find<Wars_LanguageData>();
		run.Do("frames 200");
		Assert.True(run.Printed("LoadLevel TitleWars"));
		Assert.Equal((0, false), (d.task, d.disConnection));
		// Logout goes to the title with task 0 and disConnection unset.
		Assert.False(AdMobManager.instance.shown);
	}

	[Fact]
	public void ReconnectsAfterALostConnectionWithTheLatestTokenAndTakesTheServerClock()
	{
		var run = Menu();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("disconnect", "frames 2");
		Assert.True(run.Printed("Box 180"));
		Assert.Equal(NetworkPeerType.Client, Network.peerType);
		run.Do("rpc LoginDataRequest");
		Assert.Equal(new object[] { "login7", 7 }, run.Sent("ReconnectToServer"));
		run.Do("rpc ConnectionReconnected pass2");
		Assert.Empty(menu.messageBuffer);
		Assert.False(menu.messBoxBg.gameObject.activeSelf);

		run.Do("disconnect", "frames 2", "rpc LoginDataRequest");
		Assert.Equal(new object[] { "pass2", 7 }, run.Sent("ReconnectToServer"));

		// The server is an hour ahead of this device.
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// With the server an hour ahead, epochStart moves by 3600 s; the range allows for seconds
		// passing.
		run.Do("rpc UpdateAndCheckTime " + ((int)(DateTime.UtcNow - epoch).TotalSeconds + 3600));
		Assert.InRange((run.Find<Wars_LanguageData>().epochStart - epoch).TotalSeconds, 3598, 3601);
	}

	[Fact]
	public void AServerThatRefusesTheReconnectionSendsThePlayerBackToTheTitle()
	{
		var run = Menu();
		// With the network set to refuse, no reconnect is sent, the title loads after 300 frames
		// and disConnection stays set.
		run.Do("network refuse", "disconnect", "frames 300");
		Assert.True(run.Printed("Box 180"));
		Assert.Null(run.Sent("ReconnectToServer"));
		Assert.True(run.Printed("LoadLevel TitleWars"));
		Assert.True(run.Find<Wars_LanguageData>().disConnection);
	}
}
