/*
 * Starts the menu level and checks its music and sound toggle, the help screen, the interstitial
 * that holds back input, and the button images and level changes that taps on the buttons bring.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartPlaysMusicOnlyWithSoundOnAndAsksForThePlusOneButton()
	{
		StartMenu();
		Assert.True(Find<AudioSource>("MenuController").isPlaying);
		Assert.Equal("sound_on", Texture("SoundButton"));
		Assert.Contains("Utilities: +1 button shown", Output);

		// The setting is saved, so after Restart quits and boots again the menu starts without
		// music.
		SoundManager.SetSoundEnabled(false);
		Restart("MenuScene");
		Assert.False(Find<AudioSource>("MenuController").isPlaying);
		Assert.Equal("sound_off", Texture("SoundButton"));
	}

	[Fact]
	public void PlayButtonLoadsGamePlay()
	{
		StartMenu();
		Tap("PlayButton");
		Assert.Equal("GamePlay", Engine.LevelName);
	}

	[Fact]
	public void HelpComesInFrontAndItsDismissingTapPressesNoButton()
	{
		StartMenu();
		Tap("HelpButton");
		// The help screen sits at z -5, in front of the buttons, so the raycast finds it first.
		Assert.Equal(-5, Find("HelpScreen").transform.position.z);

		// While help is up, a tap on Play only dismisses the help screen; only the next tap
		// reaches the button.
		Tap("PlayButton");
		Assert.Null(Find("HelpScreen"));
		Assert.Equal("MenuScene", Engine.LevelName);
		Tap("PlayButton");
		Assert.Equal("GamePlay", Engine.LevelName);
	}

	[Fact]
	public void SoundButtonTurnsSoundAndMusicOffAndOn()
	{
		StartMenu();
		Tap("SoundButton");
		Assert.False(SoundManager.IsSoundEnabled());
		Assert.False(Find<AudioSource>("MenuController").isPlaying);
		Assert.Equal("sound_off", Texture("SoundButton"));

		Tap("SoundButton");
		Assert.True(SoundManager.IsSoundEnabled());
		Assert.True(Find<AudioSource>("MenuController").isPlaying);
		Assert.Equal("sound_on", Texture("SoundButton"));
	}

	[Fact]
	public void HighScoreButtonOpensTheTableWithoutRetry()
	{
		PreviewLabs.PlayerPrefs.SetInt("ShowReplay", 1);
		StartMenu();
		Tap("HighScoreButton");
		Assert.Equal("HighScores", Engine.LevelName);
		// The default of 1 is given so that a saved 0 can be told apart from a missing key.
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("ShowReplay", 1));

		Engine.Wait(1);
		Assert.Equal("1", Find<TextMesh>("Name1").text);
		Assert.Equal(100, Find("RetryButton").transform.position.x);
		// Opened from the menu, the table moves Retry far aside to x 100 and puts Menu at 2.5.
		Assert.Equal(2.5f, Find("MenuButton").transform.position.x);
	}

	[Fact]
	public void OtherButtonsGoToTheAdsBar()
	{
		StartMenu();
		Tap("MoreGamesButton");
		Assert.Contains("TGAdsBarController: tapped MoreGamesButton", Output);
	}

	[Fact]
	public void OneInterstitialPerMenuLoadAndInputWaitsUntilItCloses()
	{
		// Booted without StartMenu, the interstitial is still up, so this first tap on Play only
		// closes it.
		Engine.Boot("MenuScene");
		Tap("PlayButton");
		Assert.Equal("MenuScene", Engine.LevelName);
		Assert.Contains("interstitial closed", Output);

		// A second ads-available message within the same menu load shows no second interstitial.
		Find("MenuController").SendMessage("OnCustomFullScreenAdsAvailableFromTGCustomAds");
		Assert.Single(Regex.Matches(Output, "interstitial shown"));
		Tap("PlayButton");
		Assert.Equal("GamePlay", Engine.LevelName);
	}

	[Fact]
	public void ButtonsShowThePressedImageWhilePressedAndTogglesKeepTheirs()
	{
		StartMenu();
		Vector3 play = ScreenPoint("PlayButton");
		Engine.Down(play.x, play.y);
		Assert.Equal("PlayButton_pressed", Texture("PlayButton"));
		// The press ends away from the button, so the plain image returns and no level change
		// follows.
		Engine.Up(0, 0);
		Assert.Equal("PlayButton", Texture("PlayButton"));
		Assert.Equal("MenuScene", Engine.LevelName);

		Vector3 sound = ScreenPoint("SoundButton");
		Engine.Down(sound.x, sound.y);
		// A toggle keeps its on or off image while held instead of switching to a pressed one.
		Assert.Equal("sound_on", Texture("SoundButton"));
	}
}
