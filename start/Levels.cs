using UnityEngine;

/// <summary>
/// Builds the game's three levels in code, in place of the editor's scenes, with just the objects that
/// their scripts look up and blank placeholder art: a texture is only a name. Prefabs are built but
/// left out of the level, until a script copies them in.
/// </summary>
public static class Levels
{
	/// <summary>
	/// The obstacles that patterns are made of: to jump over, to slide under, water, and a landing
	/// surface. The player runs at y -3, 2 high, so its feet are at -4 and its head at -2, or -2.2 while
	/// it slides.
	/// </summary>
	static readonly (string name, int type, float y, float width, float height)[] s_obstacleKinds =
	{
		("Block", 1, -3.5f, 0.6f, 1),
		("Bar", 2, -1.1f, 0.6f, 2),
		("Water", 100, -4.2f, 1.5f, 0.6f),
		("Landing", 10, -4.1f, 2, 0.4f)
	};

	public static void Register()
	{
		Engine.Levels["MenuScene"] = BuildMenu;
		Engine.Levels["GamePlay"] = BuildGamePlay;
		Engine.Levels["HighScores"] = BuildHighScores;
	}

	static void BuildMenu()
	{
		Camera camera = MakeCamera("Camera", 0, "MainCamera");
		Engine.Add(camera.gameObject);

		MenuController controller = Controller<MenuController>("MenuController");
		AudioSource music = controller.gameObject.AddComponent<AudioSource>();
		music.clip = Asset<AudioClip>("menu_music");
		music.playOnAwake = false;
		controller.m_ButtonSound = Asset<AudioClip>("button");
		controller.m_camera = camera;
		controller.m_HelpPrefab = Popup("HelpScreen");
		controller.m_ratingScreenPrefab = Popup("RatingScreen");
		controller.m_BackgroundPrefab = Background();
		controller.m_Pattern1 = Pattern(1);
		controller.m_SoundButton = Button("SoundButton", 4, -1.5f, "sound_off", "sound_on");
		ButtonState sound = controller.m_SoundButton.GetComponent<ButtonState>();
		sound.m_isToggle = true;
		controller.m_SoundOFFTexture = sound.m_texture1;
		controller.m_SoundONTexture = sound.m_texture2;
		GameObject adsBar = new GameObject("AdsBar");
		controller.m_adsBarController = adsBar.AddComponent<TGAdsBarController>();
		Engine.Add(controller.gameObject);
		Engine.Add(adsBar);

		Engine.Add(Button("PlayButton", 0, 1.5f));
		Engine.Add(Button("HelpButton", -4, -1.5f));
		Engine.Add(controller.m_SoundButton);
		Engine.Add(Button("HighScoreButton", 0, -1.5f));
		Engine.Add(Button("MoreGamesButton", 0, -4));
		Engine.Add(AdObject());
	}

	static void BuildGamePlay()
	{
		Camera camera1 = MakeCamera("Camera1", 0, "MainCamera");
		// The second camera never moves and sees only its own backdrop, so that it sees nothing that
		// the run recycles.
		Camera camera2 = MakeCamera("Camera2", 100, "Untagged");
		GameObject atlas = new GameObject("BackWork");
		BackWork backWork = atlas.AddComponent<BackWork>();
		backWork.atlasJSONs = new string[] { "player" };
		Engine.Add(atlas);

		GameObject player = Quad("Player", -4, -3, 0, 0.8f, 2, "player", camera1.transform);
		player.tag = "Player";
		player.AddComponent<CharacterController>().height = 2;
		SpriteSheet spriteSheet = player.AddComponent<SpriteSheet>();
		spriteSheet.m_backWork = backWork;
		spriteSheet.m_atlasJSON = "player";
		spriteSheet.m_runFrames = new string[] { "run_1", "run_2", "run_3", "run_4" };
		spriteSheet.m_slideFrames = new string[] { "slide_1", "slide_2", "slide_3" };

		GameController controller = Controller<GameController>("GameController");
		controller.gameObject.AddComponent<AudioSource>().clip = Asset<AudioClip>("game_music");
		controller.m_player = player;
		controller.m_camera1 = camera1;
		controller.m_camera2 = camera2;
		controller.m_CameraSpeed = 5;
		controller.jumpSpeed = 12;
		controller.gravity = 30;
		controller.m_RollingTimer = 40;
		controller.m_scoreTextMesh = Text("Score", -5, 4.3f, camera1.transform);
		controller.m_highScoreTextMesh = Text("Best", -1, 4.3f, camera1.transform);
		controller.m_pauseButton = Button("PauseButton", 6.5f, 4.3f, null, null, camera1.transform);
		controller.m_PlayerHitAudioClip = Asset<AudioClip>("hit");
		controller.m_ButtonAudioClip = Asset<AudioClip>("button");
		controller.m_JumpAudioClip = Asset<AudioClip>("jump");
		controller.m_landAudioClip = Asset<AudioClip>("land");
		controller.m_SlideAudioClip = Asset<AudioClip>("slide");
		controller.m_watersplashAudioClip = Asset<AudioClip>("water_splash");
		controller.m_HelpPrefabObject = Popup("HelpScreen");
		controller.m_pauseScreenPrefab = Popup("PauseScreen");
		controller.m_ratingScreenPrefab = Popup("RatingScreen");
		controller.m_BackgroundPrefab = Background();
		controller.m_PatternPrefabs = new GameObject[20];
		for(int i = 0; i < controller.m_PatternPrefabs.Length; i++)
		{
			controller.m_PatternPrefabs[i] = Pattern(i + 1);
		}
		Engine.Add(camera1.gameObject);
		Engine.Add(camera2.gameObject);
		Engine.Add(Quad("Sky", 0, 100, 10, 15, 10, "sky"));
		Engine.Add(controller.gameObject);
	}

	static void BuildHighScores()
	{
		Camera camera = MakeCamera("Camera", 0, "MainCamera");
		Engine.Add(camera.gameObject);

		HighScores controller = Controller<HighScores>("HighScores");
		for(int i = 0; i < 10; i++)
		{
			controller.m_names[i] = Text("Name" + (i + 1), -2, 3.4f - 0.65f * i, null);
			controller.m_scores[i] = Text("Score" + (i + 1), 2, 3.4f - 0.65f * i, null);
			Engine.Add(controller.m_names[i].gameObject);
			Engine.Add(controller.m_scores[i].gameObject);
		}
		controller.m_title = Text("Title", 0, 4.4f, null);
		controller.m_title.text = "High Scores";
		controller.m_buttonAudioClip = Asset<AudioClip>("button");
		controller.m_camera = camera;
		controller.m_ratingScreenPrefab = Popup("RatingScreen");
		controller.m_BackgroundPrefab = Background();
		controller.m_Pattern1 = Pattern(1);
		Engine.Add(controller.m_title.gameObject);
		Engine.Add(controller.gameObject);

		Engine.Add(Button("RetryButton", -2.5f, -4));
		Engine.Add(Button("MenuButton", 0, -4));
		Engine.Add(Button("ShareButton", -6, -4));
		Engine.Add(Button("RateButton", 6, -4));
		Engine.Add(AdObject());
	}

	static T Asset<T>(string name) where T : Object, new()
	{
		T asset = new T();
		asset.name = name;
		return asset;
	}

	/// <summary>
	/// The level's script on an object tagged GameController, where the popups and obstacles find it.
	/// </summary>
	static T Controller<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject controller = new GameObject(name);
		controller.tag = "GameController";
		return controller.AddComponent<T>();
	}

	static Camera MakeCamera(string name, float y, string tag)
	{
		GameObject camera = new GameObject(name);
		camera.tag = tag;
		camera.transform.position = new Vector3(0, y, -10);
		return camera.AddComponent<Camera>();
	}

	/// <summary>
	/// A box with a renderer showing the named texture, made a child of parent when one is given.
	/// </summary>
	static GameObject Quad(string name, float x, float y, float z, float width, float height, string texture, Transform parent = null)
	{
		GameObject quad = new GameObject(name);
		quad.transform.position = new Vector3(x, y, z);
		quad.transform.localScale = new Vector3(width, height, 1);
		quad.transform.parent = parent;
		Renderer renderer = quad.AddComponent<Renderer>();
		if(texture != null)
		{
			renderer.sharedMaterial.mainTexture = Asset<Texture2D>(texture);
		}
		return quad;
	}

	static TextMesh Text(string name, float x, float y, Transform parent)
	{
		return Quad(name, x, y, 0, 3, 0.5f, null, parent).AddComponent<TextMesh>();
	}

	/// <summary>
	/// A button whose textures are its name, and its name with "_pressed", unless others are given.
	/// </summary>
	static GameObject Button(string name, float x, float y, string normal = null, string pressed = null, Transform parent = null)
	{
		GameObject button = Quad(name, x, y, 0, 2, 1, null, parent);
		button.tag = "Button";
		button.AddComponent<BoxCollider>();
		ButtonState state = button.AddComponent<ButtonState>();
		state.m_texture1 = Asset<Texture2D>(normal ?? name);
		state.m_texture2 = Asset<Texture2D>(pressed ?? name + "_pressed");
		return button;
	}

	/// <summary>
	/// A screen over the whole view, in front of the buttons, that a tap dismisses.
	/// </summary>
	static GameObject Popup(string name)
	{
		GameObject popup = Quad(name, 0, 0, -5, 15, 10, name);
		popup.AddComponent<BoxCollider>();
		popup.AddComponent<PopupScreen>();
		return popup;
	}

	static GameObject Background()
	{
		return Quad("Background", 0, 0, 10, 16, 10, "background");
	}

	/// <summary>
	/// Pattern prefab number type, 1 to 20: a root with the gap that goes before it, and one to three
	/// obstacles 5 apart, taken in turn from the four kinds; the last one frees the pattern.
	/// </summary>
	static GameObject Pattern(int type)
	{
		GameObject root = new GameObject("Pattern" + type);
		root.AddComponent<Obstacle>().m_Distance = 8 + type % 3 * 2;
		int count = 1 + type % 3;
		for(int k = 0; k < count; k++)
		{
			var kind = s_obstacleKinds[(type - 1 + k) % s_obstacleKinds.Length];
			GameObject child = Quad(kind.name, 5 * k, kind.y, 0, kind.width, kind.height, kind.name.ToLower(), root.transform);
			child.AddComponent<BoxCollider>().isTrigger = true;
			Obstacle obstacle = child.AddComponent<Obstacle>();
			obstacle.m_ObstacleType = kind.type;
			obstacle.m_BLandingSurface = kind.type == 10;
			obstacle.m_BLastChild = k == count - 1;
		}
		return root;
	}

	static GameObject AdObject()
	{
		GameObject ads = new GameObject("TGCustomAds");
		ads.tag = "TGCustomAds";
		ads.AddComponent<TGCustomAds>();
		return ads;
	}
}
