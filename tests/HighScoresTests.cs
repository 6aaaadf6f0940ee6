/*
 * Boots the HighScores level over prepared PlayerPrefs and checks how the last run enters the
 * ten-row table, how the rows appear one at a time and the new row blinks, what the buttons do and
 * what quitting saves and logs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HighScoresTests : GameTest
{
	/// <summary>
	/// Rows are numbered from 1; a row counts as shown when its score's renderer is enabled.
	/// </summary>
	static bool RowShown(int row)
	{
		return Find("Score" + row).renderer.enabled;
	}

	[Fact]
	public void LastRunEntersTheTableBelowATieAndItsRowBlinks()
	{
		PreviewLabs.PlayerPrefs.SetInt("TGHighScore0Score", 50);
		PreviewLabs.PlayerPrefs.SetInt("TGHighScore1Score", 30);
		PreviewLabs.PlayerPrefs.SetInt("TGHighScore2Score", 20);
		// A last run of 30 ties the second entry; it is placed below it, third, with zeros filling
		// the ten rows.
		PreviewLabs.PlayerPrefs.SetInt("CurrentScore", 30);
		Engine.Boot("HighScores");
		Assert.Equal(new[] { "50", "30", "30", "20", "0", "0", "0", "0", "0", "0" }, Enumerable.Range(1, 10).Select(i => Find<TextMesh>("Score" + i).text));
		// Once entered, the last run's score is reset to "0" so it is not entered twice.
		Assert.Equal("0", PreviewLabs.PlayerPrefs.GetString("CurrentScore"));
		Assert.True(RowShown(1));
		Assert.False(RowShown(2));
		// Rows appear one at a time: the first at once, the second after ten frames.
		Engine.Wait(10);
		Assert.True(RowShown(2));
		Assert.False(RowShown(3));

		float alpha = Find("Score3").renderer.material.color.a;
		Engine.Wait(1);
		// The new row, the third, changes its alpha from frame to frame, while the row above it
		// stays fully opaque.
		Assert.NotEqual(alpha, Find("Score3").renderer.material.color.a);
		Assert.Equal(1, Find("Score2").renderer.material.color.a);

		Engine.Quit();
		// The table is saved on quit, so the new 30 is found at index 2.
		Assert.Equal(30, PreviewLabs.PlayerPrefs.GetInt("TGHighScore2Score"));
	}

	[Fact]
	public void RetryAndMenuShowAnInterstitialThenChangeLevel()
	{
		PreviewLabs.PlayerPrefs.SetInt("ShowReplay", 1);
		Engine.Boot("HighScores");
		Tap("RetryButton");
		Assert.Contains("interstitial shown", Output);
		Assert.Equal("HighScores", Engine.LevelName);
		// The level only changes once a tap closes the interstitial.
		Engine.Tap(0, 0);
		Assert.Equal("GamePlay", Engine.LevelName);

		Engine.Boot("HighScores");
		Tap("MenuButton");
		Engine.Tap(0, 0);
		Assert.Equal("MenuScene", Engine.LevelName);
	}

	[Fact]
	public void ShareSendsTheBestScoreAndRateOpensTheRatingPage()
	{
		PreviewLabs.PlayerPrefs.SetInt("TGHighScore0Score", 77);
		Engine.Boot("HighScores");
		Tap("ShareButton");
		Assert.Contains("Utilities: share \"I Scored :77 points", Output);
		Tap("RateButton");
		Assert.Contains("Utilities: rating page opened", Output);
	}

	[Fact]
	public void QuittingLogsTheSessionEnd()
	{
		Engine.Boot("HighScores");
		Engine.Quit();
		Assert.Contains("Utilities: session end logged", Output);
	}
}
