/*
 * Opens the menu's pull-down and checks two boards reached from it. The tech tree's tab 4 swaps
 * the destroyer slot for a submarine. While settings are open, button 142 does not raise box 46.
 */
using UnityEngine;
using Xunit;

public class MenuBoardTests
{
	static Run MenuWithPullDown(string prefs = null)
	{
		var run = new Run("Menu", prefs);
		run.Do("frames 30", "rpc PlayerDataUpdate 5000 20 2 Admiral 0", "frames 60", "click 3 66", "frames 100");
		return run;
	}

	[Fact]
	public void TechTreeShowsANationsShipsWithTheirIconsAndClosingGivesTheMenuBack()
	{
		var run = MenuWithPullDown();
		run.Do("click 3 140");
		var tree = run.Find<Wars_TechTree>();
		Assert.Equal("Destroyer", tree.slots[0].slotName.text);
		Assert.NotNull(tree.slots[0].slotDisplay.guiTexture.texture);
		Assert.False(tree.slots[2].slotDisplay.activeSelf);

		run.Do("click 3 4 TechTree");
		Assert.Equal("Submarine", tree.slots[0].slotName.text);

		run.Do("click 3 0 TechTree");
		Assert.False(tree.gameObject.activeSelf);
		run.Do("click 3 142", "frames 2");
		Assert.True(run.Printed("Box 46"));
	}

	[Fact]
	public void SettingsHoldTheMenuAndAChangeIsSavedAndUsed()
	{
		// The logo run answers the tutorial box with button 1 and leaves saved defaults, which the
		// menu then loads.
		var logo = new Run("Logo");
		logo.Do("frames 900", "click 1 1");
		logo.Host.Quit();
		var run = MenuWithPullDown(logo.Prefs);
		run.Do("click 3 141");
		var settings = run.Find<Wars_Settings>();
		Assert.True(settings.useSetting);
		Assert.Equal("CamSen : 5", settings.textUse[4].text);

		run.Do("click 3 142", "frames 2");
		Assert.False(run.Printed("Box 46"));

		// One step down takes CamSen from 5 to 4, read as camSen 0.8, and fire is bound to K.
		// Closing settings writes both to the prefs file.
		run.Do("click 3 9 Settings", "click 3 30 Settings", "key K");
		var dialogue = run.Find<Wars_LanguageData>();
		Assert.Equal(0.8f, dialogue.camSen);
		Assert.Equal(KeyCode.K, dialogue.keyboardControl.fire);

		run.Do("click 3 0 Settings");
		Assert.False(settings.useSetting);
		PlayerPrefs.Open(run.Prefs);
		Assert.Equal(4, PlayerPrefs.GetInt("CamSen"));
		Assert.Equal("K", PlayerPrefs.GetString("fire"));
	}
}
