using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GamePlayTests : GameTest
{
	/// <summary>
	/// The camera's x is the measure of how far the run has gone, since it only moves while the run
	/// is on.
	/// </summary>
	static float CameraX { get { return Find("Camera1").transform.position.x; } }

	/// <summary>
	/// Records the player's texture offset after each single frame, so a list of 20 shows which
	/// atlas frames the sprite sheet stepped through.
	/// </summary>
	static List<Vector2> PlayerOffsets(int frames)
	{
		List<Vector2> offsets = new List<Vector2>();
		for(int i = 0; i < frames; i++)
		{
			Engine.Wait(1);
			offsets.Add(Find("Player").renderer.sharedMaterial.mainTextureOffset);
		}
		return offsets;
	}

	[Fact]
	public void StartsPausedBehindHelpWithTheBestScoreAndATapStartsTheRun()
	{
		// The first entry of the saved table is the best score, so 42 stored here before the boot
		// must appear as the Best label.
		PreviewLabs.PlayerPrefs.SetInt("TGHighScore0Score", 42);
		Engine.Boot("GamePlay");
		Engine.Wait(5);
		Assert.NotNull(Find("HelpScreen"));
		Assert.Equal(0, CameraX);
		Assert.False(Find("Score").renderer.enabled);
		Assert.Equal("Best: 42", Find<TextMesh>("Best").text);

		// The screen centre (480, 320) dismisses the help screen, which is what unpauses the run
		// and shows the HUD.
		Engine.Tap(480, 320);
		Assert.Null(Find("HelpScreen"));
		Assert.True(Find("Score").renderer.enabled);
		Assert.True(Find("Best").renderer.enabled);
		Assert.True(Find("PauseButton").renderer.enabled);
	}

	[Fact]
	public void CameraScrollsAndScoreCountsOnePointEveryTenFrames()
	{
		StartRun();
		float start = CameraX;
		Engine.Wait(59);
		// At 60 frames a second and five units a second, 59 frames move the camera 5 × 59 / 60 ≈
		// 4.917, compared to three decimals.
		Assert.Equal(start + 5 * 59 / 60f, CameraX, 3);
		Assert.Equal("Score: 6", Find<TextMesh>("Score").text);
	}

	[Fact]
	public void TapOnTheRightHalfJumpsOnlyFromTheGround()
	{
		StartRun();
		// x 900 lies in the right half of the 960-wide screen, the jump side.
		Engine.Tap(900, 320);
		Engine.Wait(10);
		Assert.True(Find("Player").transform.position.y > -2.5f);
		// A second tap while airborne must not jump again: splitting the output on the sound and
		// skipping the text before the first match leaves one piece per match, so exactly one
		// piece means one jump.
		Engine.Tap(900, 320);
		Assert.Single(Output.Split("Sound: jump")[1..]);
		Engine.Wait(40);
		Assert.True(Find<CharacterController>("Player").isGrounded);
	}

	[Fact]
	public void TapOnTheLeftHalfSlidesForTheRollingTimerOrUntilTheRelease()
	{
		StartRun();
		CharacterController player = Find<CharacterController>("Player");
		// x 100 lies in the left half, the slide side; sliding lowers the controller's height from
		// 2 to 1.6.
		Engine.Down(100, 320);
		Assert.Equal(1.6f, player.height, 3);
		Assert.Contains("Sound: slide", Output);
		// The slide holds 38 more frames and ends on the 39th, when the height returns to 2.
		Engine.Wait(38);
		Assert.Equal(1.6f, player.height, 3);
		Engine.Wait(1);
		Assert.Equal(2, player.height);

		// A release right after the press ends the slide at once, before the timer.
		Engine.Down(100, 320);
		Engine.Up(100, 320);
		Assert.Equal(2, player.height);
	}

	[Fact]
	public void PauseButtonPausesUntilATapAndComesBackReleased()
	{
		StartRun();
		Tap("PauseButton");
		float paused = CameraX;
		Engine.Wait(10);
		Assert.Equal(paused, CameraX);
		Assert.NotNull(Find("PauseScreen"));
		// After the tap the button shows its plain image again, not the pressed one.
		Assert.Equal("PauseButton", Texture("PauseButton"));

		Tap("PauseButton");
		Assert.Null(Find("PauseScreen"));
		Engine.Wait(10);
		Assert.True(CameraX > paused);
	}

	[Fact]
	public void BackgroundsAndPatternsAreRecycledAndPatternsFollowTheSequenceToItsEnd()
	{
		// Repeated, since a random pick could match the last entry by chance.
		for(int run = 0; run < 3; run++)
		{
			Engine.Boot("GamePlay");
			GameController game = Find<GameController>("GameController");
			// The three tiles start 16 apart, so a recycled tile goes to the last x plus 16.
			GameObject[] tiles = game.m_BackgroungList.Cast<GameObject>().ToArray();
			Assert.Equal(new float[] { 0, 16, 32 }, tiles.Select(t => t.transform.position.x));
			// With the camera far ahead every tile is behind it, yet one call moves only the first
			// tile, to 32 + 16 = 48.
			Find("Camera1").transform.position = new Vector3(100000, 0, -10);
			game.UpdateBackground();
			Assert.Equal(48, tiles[0].transform.position.x);

			int[] sequence = (int[])typeof(GameController).GetField("m_paternSequence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
			// The patterns already in play at boot count as the first entries of the sequence.
			List<int> placed = game.m_ObstaclesInGameLayer.Cast<Pattern>().Select(p => p.m_ObstacleType).ToList();
			while(placed.Count < sequence.Length)
			{
				Pattern oldest = (Pattern)game.m_ObstaclesInGameLayer[0];
				Pattern previous = (Pattern)game.m_ObstaclesInGameLayer[game.m_ObstaclesInGameLayer.Count - 1];
				game.UpdateObstacles();
				Pattern added = (Pattern)game.m_ObstaclesInGameLayer[game.m_ObstaclesInGameLayer.Count - 1];
				float lastChildX = previous.m_PatternG0.GetComponentsInChildren<Obstacle>().Single(o => o.m_BLastChild).transform.position.x;
				Assert.False(oldest.m_PatternG0.activeInHierarchy);
				// Each new pattern is placed its own Obstacle distance beyond the previous
				// pattern's last-child obstacle, and the oldest pattern is deactivated.
				Assert.Equal(lastChildX + added.m_PatternG0.GetComponent<Obstacle>().m_Distance, added.m_PatternG0.transform.position.x);
				placed.Add(added.m_ObstacleType);
			}
			Assert.Equal(sequence, placed);
		}
	}

	[Fact]
	public void HittingAnObstacleEndsTheRunWithItsScore()
	{
		StartRun();
		FramesUntil(() => Output.Contains("Sound: hit"));
		Assert.False(Find<SpriteSheet>("Player").enableAnimation);
		string score = Find<TextMesh>("Score").text;

		// A hit ends the run 18 frames after the hit sound, saving the shown score as CurrentScore
		// and asking HighScores to offer a replay.
		Assert.Equal(18, FramesUntil(() => Engine.LevelName == "HighScores"));
		Assert.Equal(score, "Score: " + PreviewLabs.PlayerPrefs.GetString("CurrentScore"));
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("ShowReplay"));
	}

	[Fact]
	public void WaterHidesThePlayerForLongerAndALandingSurfaceRestartsTheAnimation()
	{
		StartRun();
		GameObject player = Find("Player");
		// Putting the water on the player forces the splash without waiting for one to come along.
		Find("Water").transform.position = player.transform.position;
		Engine.Wait(1);
		Assert.Contains("Sound: water_splash", Output);
		Assert.False(player.renderer.enabled);
		// A fall into water takes 72 frames to end the run, against 18 after a hit.
		Assert.Equal(72, FramesUntil(() => Engine.LevelName == "HighScores"));

		StartRun();
		Engine.Tap(900, 320);
		Assert.False(Find<SpriteSheet>("Player").enableAnimation);
		// A landing surface met while still in the air restarts the animation that the jump
		// stopped.
		Find("Landing").transform.position = Find("Player").transform.position;
		Engine.Wait(1);
		Assert.True(Find<SpriteSheet>("Player").enableAnimation);
		Assert.False(Find<CharacterController>("Player").isGrounded);
	}

	[Fact]
	public void PlayerRunsAndSlidesThroughAtlasFramesAndFreezesInTheAirAndAfterAHit()
	{
		StartRun();
		List<Vector2> running = PlayerOffsets(20);
		Assert.True(running.Distinct().Count() > 1);
		Assert.All(running, offset => Assert.Equal(0.5f, offset.y));
		// A scale of (0.25, 0.5) shows a quarter of the atlas width and half its height, so
		// running frames sit in the top row at y offset 0.5.
		Assert.Equal(new Vector2(0.25f, 0.5f), Find("Player").renderer.sharedMaterial.mainTextureScale);

		Engine.Down(100, 320);
		// The slide ends on offset (0.5, 0), the third column of the bottom row.
		Assert.Equal(new Vector2(0.5f, 0), PlayerOffsets(20).Last());
		Engine.Up(100, 320);

		Engine.Tap(900, 320);
		// In the air, and again after a hit, the offset stays the same for every frame.
		Assert.Single(PlayerOffsets(20).Distinct());
		FramesUntil(() => Output.Contains("Sound: hit"));
		Assert.Single(PlayerOffsets(10).Distinct());
	}
}
