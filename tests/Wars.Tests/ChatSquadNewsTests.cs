/*
 * Menu-scene tests of the chat board, squads and the news board, driven by run.Do lines of clicks,
 * typing, keys and server RPCs. run.Sent returns the arguments of the latest message of a name
 * sent to the server, or null if there was none. run.Lines and run.Printed read the printed log,
 * and run.Host.Show dumps the visible texts. Menu fills in the player data and MenuWithShip adds a
 * selected Fletcher, which the squad tests need before a squad request is accepted.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ChatSquadNewsTests
{
	/// <summary>
	/// Admiral is the player name that later fills the player's own squad slot.
	/// </summary>
	const string Player = "rpc PlayerDataUpdate 5000 20 2 Admiral 0";

	// The menu with its player data; the news board that opens with it is closed unless kept.
	static Run Menu(string prefs = null, bool keepNews = false)
	{
		var run = new Run("Menu", prefs);
		run.Do("frames 30", Player);
		if (!keepNews) run.Do("click 3 0 News");
		return run;
	}

	// The menu with Fletcher (gun loaded) in dock 0, selected.
	static Run MenuWithShip()
	{
		// Fletcher at level 3 with 1500 t, one loaded gun set in dock 0.
		var run = Menu();
		run.Do("rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1500 0", "rpc DockGunDataUpdate 0 0 0 0 0 100 1 50", "click 3 22");
		return run;
	}

	/// <summary>
	/// Counts printed lines with the prefix, so an RPC&gt; prefix counts the messages sent.
	/// </summary>
	static int Count(Run run, string printed) => run.Lines.Count(l => l.StartsWith(printed));
	// The board's eight lines, newest first (the history is kept for the whole program).
	static string Lines(Wars_ChatRoom chat) => string.Join("|", Enumerable.Range(5, 8).Select(i => chat.textUse[i].text));

	[Fact]
	public void ChatJoinsSendsShowsEachChannelAndLeaves()
	{
		var run = Menu();
		var chat = run.Find<Wars_ChatRoom>();
		run.Do("click 3 185");
		Assert.Equal(new object[] { 10, 7 }, run.Sent("PlayerJoinChatRoom"));
		// After two clicks on Chat button 1 the message still goes out on channel 0, the first
		// argument.
		run.Do("type Hello", "click 3 1 Chat", "click 3 1 Chat", "key Return");
		Assert.Equal(new object[] { 0, 10, "Hello", 7 }, run.Sent("PlayerSendChatString"));
		// Only one PlayerSendChatString is printed, so Return sends the text once.
		Assert.Equal(1, Count(run, "RPC> PlayerSendChatString"));

		// The board opens on a view that shows all three channels, newest first.
		run.Do("rpc PlayerChatString 0 Bob hello", "rpc PlayerChatString 1 Ana bonjour", "rpc PlayerChatString 2 Cid ready");
		Assert.StartsWith("Cid : ready|Ana : bonjour|Bob : hello|", Lines(chat));
		// Chat button 3 shows only channel 1 and sends on it. Tab then moves to channel 2, whose
		// view drops Ana's line.
		run.Do("click 3 3 Chat", "type Hola", "key Return");
		Assert.StartsWith("Ana : bonjour|", Lines(chat));
		Assert.DoesNotContain("Bob : hello", Lines(chat));
		Assert.Equal(new object[] { 1, 10, "Hola", 7 }, run.Sent("PlayerSendChatString"));
		run.Do("key Tab");
		Assert.StartsWith("Cid : ready|", Lines(chat));
		Assert.DoesNotContain("Ana : bonjour", Lines(chat));

		// Chat button 5 closes the board and leaves the room.
		run.Do("click 3 5 Chat");
		Assert.False(chat.chatBoard.activeSelf);
		Assert.Equal(new object[] { 10, 7 }, run.Sent("PlayerLeaveChatRoom"));
		// A message for a closed board takes the player out of the room again.
		run.Do("rpc PlayerChatString 0 Bob late");
		Assert.Equal(2, Count(run, "RPC> PlayerLeaveChatRoom"));
	}

	[Fact]
	public void WithAlwaysChatTheRoomIsJoinedAtOnceAndKeptOnClose()
	{
		// A fresh temp file keeps this prefs file apart from every other run.
		string prefs = Path.Combine(Path.GetTempPath(), "wars-test-" + System.Guid.NewGuid() + ".prefs");
		File.WriteAllText(prefs, "{\"AlwaysChat\": 1}");
		var run = Menu(prefs);
		var chat = run.Find<Wars_ChatRoom>();
		Assert.Equal(new object[] { 10, 7 }, run.Sent("PlayerJoinChatRoom"));
		run.Do("rpc PlayerChatString 0 Bob hi", "type Hi Bob", "key Return");
		Assert.StartsWith("Bob : hi|", Lines(chat));
		Assert.Equal(new object[] { 0, 10, "Hi Bob", 7 }, run.Sent("PlayerSendChatString"));
		// With AlwaysChat set, reopening and closing keeps the board up and sends no leave.
		run.Do("click 3 185", "click 3 5 Chat");
		Assert.True(chat.chatBoard.activeSelf);
		Assert.Null(run.Sent("PlayerLeaveChatRoom"));
	}

	[Fact]
	public void ALongMessageWrapsWithoutLosingOrRepeatingACharacter()
	{
		// 230 letters a to z repeating, long enough to take three board lines, read in the order
		// 7, 6, 5 to give the text back in sequence.
		string text = string.Concat(Enumerable.Range(0, 230).Select(i => (char)('a' + i % 26)));
		var run = Menu();
		var chat = run.Find<Wars_ChatRoom>();
		run.Do("click 3 185", "rpc PlayerChatString 0 Bob " + text);
		Assert.Equal("Bob : " + text, chat.textUse[7].text + chat.textUse[6].text + chat.textUse[5].text);
		// A notice has no name prefix.
		run.Do("rpc PlayerChatString 0 GM " + text);
		Assert.Equal(text, chat.textUse[7].text + chat.textUse[6].text + chat.textUse[5].text);
	}

	[Fact]
	public void AFullHistoryShowsOnlyTheChannelsMessagesAndTheArrowsScrollIt()
	{
		var run = Menu();
		var chat = run.Find<Wars_ChatRoom>();
		run.Do("click 3 185");
		// 60 messages fill channel 0's history before one arrives on channel 1.
		run.Do(Enumerable.Range(1, 60).Select(i => "rpc PlayerChatString 0 Bob m" + i).ToArray());
		run.Do("rpc PlayerChatString 1 Ana salut", "click 3 3 Chat");
		Assert.Equal("Ana : salut|||||||", Lines(chat));
		// Two UpArrows scroll back to m59 and one DownArrow returns to m60, the newest.
		run.Do("click 3 2 Chat", "key UpArrow", "key UpArrow");
		Assert.Equal("Bob : m59", chat.textUse[5].text);
		run.Do("key DownArrow");
		Assert.Equal("Bob : m60", chat.textUse[5].text);
		// A channel switch or a reopened board shows the channel's newest lines.
		run.Do("key UpArrow", "click 3 3 Chat");
		Assert.Equal("Ana : salut", chat.textUse[5].text);
		run.Do("click 3 2 Chat", "key UpArrow", "click 3 5 Chat", "click 3 185");
		Assert.Equal("Ana : salut", chat.textUse[5].text);
	}

	[Fact]
	public void LeaderCreatesASquadInvitesAndKicksAndTheBoardShowsIt()
	{
		var run = MenuWithShip();
		var menu = run.Find<Wars_MenuFunction>();
		// The create request carries the typed name and goes out after the box is answered with
		// click 1 0.
		run.Do("click 3 174", "type Wolves", "click 1 0");
		Assert.Equal(new object[] { "Wolves", 0, 0, 7 }, run.Sent("PlayerCreateSquadRequest"));
		run.Do("rpc SquadDataUpdate 12 Wolves 0 3", "rpc SquadPlayerChange 0 Admiral 0 false", "rpc SquadPlayerChange 1 Bob 1 true");
		string show = run.Host.Show();
		Assert.Contains("squadName: Squad : Wolves", show);
		Assert.Contains("squadID: ID : 12 , Battle rating : 6", show);
		Assert.Equal("Bob", menu.community.playerList[1].slotName.text);
		// The message box is closed once the squad data arrive.
		Assert.False(menu.messBoxBg.gameObject.activeSelf);

		// The invite carries the typed name, and the kick carries Bob's slot 1.
		run.Do("click 3 176", "type Carl", "click 1 0", "click 3 178");
		Assert.Equal(new object[] { "Carl", 3, 7 }, run.Sent("InvitePlayerToSquad"));
		Assert.Equal(new object[] { 1, 3, 7 }, run.Sent("SquadKickPlayer"));
		// SquadDataUpdate with -1 fields clears the squad, so the no-team board shows and Bob is
		// gone.
		run.Do("click 3 177", "rpc SquadDataUpdate -1 \"\" -1 -1");
		Assert.Equal(new object[] { 7 }, run.Sent("PlayerLeaveSquad"));
		Assert.True(menu.community.noTeamBoard.activeSelf);
		Assert.DoesNotContain("Bob", run.Host.Show());
	}

	[Fact]
	public void MemberJoinsByIdOrInvitationAndTogglesReady()
	{
		var run = MenuWithShip();
		var menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 175", "type 12", "click 1 0");
		Assert.Equal(new object[] { 12, 0, 0, 7 }, run.Sent("PlayerJoinSquad"));
		run.Do("rpc SquadInvitation Carl 5", "click 1 0");
		// The invitation box names the inviter, and answering it sends the squad id 5 from the
		// invitation.
		Assert.True(run.Printed("Box 325: Join this player's squad? / Invited by : Carl"));
		Assert.Equal(new object[] { 5, 0, 0, 7 }, run.Sent("SquadInviteResponse"));
		run.Do("rpc SquadDataUpdate 5 Sharks 2 5", "rpc SquadPlayerChange 2 Admiral 0 false", "click 3 176");
		// The ready request follows the server's latest state: true while the slot reads not
		// ready, false once the server has set it ready.
		Assert.Equal(new object[] { 0, 0, 5, 2, true, 7 }, run.Sent("PlayerSetSquadReady"));
		run.Do("rpc SquadPlayerChange 2 Admiral 0 true", "click 3 176");
		Assert.Equal(new object[] { 0, 0, 5, 2, false, 7 }, run.Sent("PlayerSetSquadReady"));
		Assert.Equal("Not ready", menu.community.invite.text);
	}

	[Fact]
	public void BadSquadRequestsAreRefusedWithTheirBoxes()
	{
		var run = Menu();
		run.Do("rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1500 0", "click 3 174", "click 1 0", "click 3 22");
		// An empty id, one with a letter and one of ten digits are each refused and each box
		// answered twice.
		foreach (string id in new[] { "", "12x", "1234567890" })
			run.Do("click 3 175", "type " + id, "click 1 0", "click 1 0");
		run.Do("click 3 174", "type Bad name", "click 1 0");
		// The first box, 327, follows the create click made before the ship is selected. Each bad
		// id then gives the pair 328 and 329, and the name with a space ends the run of boxes.
		Assert.Equal("327 328 329 328 329 328 329 326 333", string.Join(" ", run.Lines.Where(l => l.StartsWith("Box ")).Select(l => l.Substring(4, 3))));
		Assert.Null(run.Sent("PlayerJoinSquad"));
		Assert.Null(run.Sent("PlayerCreateSquadRequest"));
		Assert.DoesNotContain(run.Lines, l => l.Contains("Exception"));
	}

	[Fact]
	public void NewsBoardTurnsItsPagesOpensTheStoreAndCloses()
	{
		var run = Menu(keepNews: true);
		var news = run.Find<Wars_NewsBoard>();
		// The board opens on News1. Three clicks on button 2 reach News5 and hide page 0, and
		// button 3 goes back to News3.
		Assert.Contains("News1: Version 1.1", run.Host.Show());
		run.Do("click 3 2 News", "click 3 2 News", "click 3 2 News");
		Assert.Contains("News5: Squads", run.Host.Show());
		Assert.False(news.pageObject[0].activeSelf);
		run.Do("click 3 3 News");
		Assert.Contains("News3: Updates", run.Host.Show());
		Assert.DoesNotContain("News5", run.Host.Show());
		run.Do("click 3 1 News");
		// Button 1 prints an OpenURL for the store page, and button 0 destroys the board.
		Assert.True(run.Printed("OpenURL https://play.google.com/store/apps/details?id="));
		run.Do("click 3 0 News");
		Assert.Null(run.Find<Wars_NewsBoard>());
		Assert.DoesNotContain("News0", run.Host.Show());
	}
}
