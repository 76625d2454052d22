/*
 * Runs the logo scene twice on one prefs file. The first run, after 900 frames, saves defaults
 * (CamSen 5 read as camSen 1.0, volume 0.5, W and Mouse1 bindings), starts billing and ads, and
 * asks about the tutorial; accepting loads TutorialWars. The second run reads the saved prefs and
 * goes to TitleWars without asking.
 */
using UnityEngine;
using Xunit;

public class LogoSceneTests
{
	[Fact]
	public void FirstRunSavesDefaultsAndAsksAboutTheTutorialThenASecondRunGoesToTheTitle()
	{
		var run = new Run("Logo");
		run.Do("frames 900");
		var dialogue = run.Find<Wars_LanguageData>();
		Assert.Equal(5, PlayerPrefs.GetInt("CamSen"));
		Assert.Equal(1.0f, dialogue.camSen);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(KeyCode.W, dialogue.keyboardControl.forward);
		Assert.Equal(KeyCode.Mouse1, dialogue.keyboardControl.togglePeriscope);
		Assert.True(iabWrapper.initialized);
		Assert.Contains("gold_100", iabWrapper.skus);
		Assert.NotNull(AdMobManager.instance);
		Assert.True(run.Printed("Box 67: Would you like to play the tutorial first?"));

		run.Do("click 1 0");
		Assert.Equal("TutorialWars", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("NeedTutorial"));
		run.Host.Quit();

		var second = new Run("Logo", run.Prefs);
		Assert.Equal(1.0f, second.Find<Wars_LanguageData>().camSen);
		second.Do("frames 900");
		Assert.Equal("TitleWars", Application.loadedLevelName);
		Assert.False(second.Printed("Box 67"));
	}
}
