/*
 * Checks parts shared by the levels: the back and menu keys, which pause any level behind a rating
 * screen until a tap, the atlas reader, the settings and scores that outlast a restart, and the
 * backdrop that the menu and HighScores controllers build from recycled tiles and pooled patterns.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	[Fact]
	public void BackKeyBringsUpTheRatingScreenAndPausesEveryLevelUntilATap()
	{
		StartMenu();
		// On the menu the back key only shows the rating screen; a tap on Play dismisses it
		// without loading GamePlay.
		Engine.Key(KeyCode.Escape);
		Assert.NotNull(Find("RatingScreen"));
		Tap("PlayButton");
		Assert.Null(Find("RatingScreen"));
		Assert.Equal("MenuScene", Engine.LevelName);

		StartRun();
		Engine.Key(KeyCode.Menu);
		float paused = Find("Camera1").transform.position.x;
		Engine.Wait(5);
		Assert.Equal(paused, Find("Camera1").transform.position.x);
		Engine.Tap(480, 320);
		Assert.Null(Find("RatingScreen"));
		Assert.True(Find("Camera1").transform.position.x > paused);

		Engine.Boot("HighScores");
		// Sixty frames let the rows appear before the back key hides them.
		Engine.Wait(60);
		Engine.Key(KeyCode.Escape);
		Assert.False(Find("Score1").renderer.enabled);
		Engine.Tap(0, 0);
		Assert.True(Find("Score1").renderer.enabled);
	}

	[Fact]
	public void BackWorkReadsTheAtlasFramesAndSize()
	{
		Engine.Boot("GamePlay");
		BackWork atlas = Find<BackWork>("BackWork");
		// The rectangle and size come from the atlas text for "player"; an unknown frame or atlas
		// gives zeros instead of failing.
		Assert.Equal(new Rect(64, 128, 64, 128), atlas.GetRectFor("slide_2", "player"));
		Assert.Equal(new Vector2(256, 256), atlas.GetMetaDataFor("player"));
		Assert.Equal(new Rect(0, 0, 0, 0), atlas.GetRectFor("slide_9", "player"));
		Assert.Equal(new Rect(0, 0, 0, 0), atlas.GetRectFor("slide_2", "other"));
		Assert.Equal(Vector2.zero, atlas.GetMetaDataFor("other"));
	}

	[Fact]
	public void SoundSettingAndScoreTableLastAcrossRuns()
	{
		StartMenu();
		Tap("SoundButton");
		PreviewLabs.PlayerPrefs.SetInt("CurrentScore", 30);
		Engine.Boot("HighScores");
		// Booting HighScores writes the preferences file, which Restart reads back after quitting.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

		Restart("MenuScene");
		Assert.Equal("sound_off", Texture("SoundButton"));
		Assert.False(Find<AudioSource>("MenuController").isPlaying);
		Restart("HighScores");
		// The table was empty, so the saved run of 30 becomes the first row.
		Assert.Equal("30", Find<TextMesh>("Score1").text);
	}

	/// <summary>
	/// Both controllers are passed as dynamic, since the test reaches the same members on two
	/// unrelated classes.
	/// </summary>
	static void CheckBackdrop(dynamic controller)
	{
		GameObject[] tiles = ((ArrayList)controller.m_BackgroungList).Cast<GameObject>().ToArray();
		Assert.Equal(new float[] { 0, 16, 32 }, tiles.Select(t => t.transform.position.x));
		controller.Createpaterns();
		ArrayList pool = (ArrayList)controller.m_Obstacles[0];
		Assert.Equal(13, pool.Count);
		// After four calls three patterns are in play, 20 apart from x 25.
		for(int i = 0; i < 4; i++)
		{
			controller.UpdateObstacles();
		}
		ArrayList inPlay = controller.m_ObstaclesInGameLayer;
		Assert.Equal(new float[] { 25, 45, 65 }, inPlay.Cast<Pattern>().Select(p => p.m_PatternG0.transform.position.x));

		Camera camera = controller.m_camera;
		// With the camera at x 100, the first tile moves to 32 + 16 = 48 and one pattern update
		// drops the one at 25 and adds one at 85.
		camera.transform.position = new Vector3(100, 0, -10);
		controller.UpdateBackground();
		controller.UpdateObstacles();
		Assert.Equal(48, tiles[0].transform.position.x);
		Assert.Equal(new float[] { 45, 65, 85 }, inPlay.Cast<Pattern>().Select(p => p.m_PatternG0.transform.position.x));
		// Ten patterns remain in the pool, three fewer than the thirteen made, matching the three
		// in play.
		Assert.Equal(10, pool.Count);
	}

	[Fact]
	public void MenuAndHighScoresBackdropCallsRecycleTilesAndPoolPatterns()
	{
		StartMenu();
		MenuController menu = Find<MenuController>("MenuController");
		menu.CreateBackground();
		CheckBackdrop(menu);

		Engine.Boot("HighScores");
		CheckBackdrop(Find<HighScores>("HighScores"));
	}
}
