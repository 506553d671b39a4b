using UnityEngine;

// The build's scenes in Unity's order, each made in code with the values an inspector would hold. "Game" and
// "Sandbox" are GameScene's; the small ones are here.
public static class Scenes
{
	static readonly string[] sounds = {
		"Jump", "Stomp", "Kill", "Fall", "Fall Death", "Elecball Death", "Spin", "Beeps", "Drop", "First Kick",
		"Inter Kick", "Last Kick", "High Jump", "Jab", "Punch", "Short Roar", "Mid Roar", "Long Roar",
		"Tackles Jump", "Tackles Land", "Tackles Spit", "Bronze Coin Pickup", "Silver Coin Pickup", "Gold Coin Pickup"
	};

	/// <summary>Data keeps one score per scene but the first (LevelManager stores at loadedLevel - 1).</summary>
	public static void Register ()
	{
		Host.AddScene ("Splash", Splash);
		Host.AddScene ("Main Menu", MainMenu);
		Host.AddScene ("Game", GameScene.Build);
		Host.AddScene ("High Scores", HighScores);
		Host.AddScene ("Ending", BuildEnding);
		Host.AddScene ("Ending Demo", BuildEndingDemo);
		Host.AddScene ("Sandbox", GameScene.BuildSandbox);
		GameScene.RegisterPrefabs ();
	}

	/// <summary>The music (a layer for the base, the arpeggio and each enemy; the base playing) and the sound
	/// effects (a clip for every id the game plays).</summary>
	public static NewBGMManager AudioManagers ()
	{
		NewBGMManager bgm = new GameObject ("BGM Manager").AddComponent<NewBGMManager> ();
		string[] layers = { "Base", "ARP", "Jean", "Pierre", "John", "Pierce", "Lyco", "Vera" };
		bgm.musicLayers = new MusicList[layers.Length];
		for (int i = 0; i < layers.Length; i++) {
			MusicList m = bgm.musicLayers [i] = new MusicList ();
			m.enemyName = layers [i];
			// Base: 0 world, 1 boss, 2 warning, 3 ending; ARP: one per world; enemies: Small .. Final.
			m.track = new AudioClip[i == 0 ? 4 : i == 1 ? 10 : 5];
			for (int t = 0; t < m.track.Length; t++) {
				m.track [t] = Art.Clip (layers [i] + " " + t, 32);
			}
			m.source = Art.Obj (layers [i] + " Layer", Vector3.zero, bgm.transform).AddComponent<AudioSource> ();
			m.source.loop = true;
		}
		bgm.musicLayers [0].source.clip = bgm.musicLayers [0].track [0];

		SFXManager sfx = new GameObject ("SFX Manager").AddComponent<SFXManager> ();
		sfx.source = sfx.gameObject.AddComponent<AudioSource> ();
		sfx.clips = new AudioClip[sounds.Length];
		for (int i = 0; i < sounds.Length; i++) {
			sfx.clips [i] = Art.Clip (sounds [i], 0.5f);
		}
		return bgm;
	}

	/// <summary>The camera tagged MainCamera at (0, 0, -10), orthographic size 5.</summary>
	public static Camera MainCamera (Color background)
	{
		GameObject g = Art.Obj ("Main Camera", new Vector3 (0, 0, -10));
		g.tag = "MainCamera";
		Camera cam = g.AddComponent<Camera> ();
		cam.orthographicSize = 5;
		cam.backgroundColor = background;
		return cam;
	}

	/// <summary>A text on the screen (TextMesh), in front of the stage.</summary>
	public static TextMesh Label (string name, string text, float x, float y, Transform parent = null)
	{
		TextMesh t = Art.Obj (name, new Vector3 (x, y, -1), parent).AddComponent<TextMesh> ();
		t.text = text;
		return t;
	}

	/// <summary>A clickable Button named by its command, with its label and hover, active and disabled looks.</summary>
	public static Button Button (string command, string label, float x, float y, float width = 3)
	{
		GameObject g = Art.Obj (command, new Vector3 (x, y, -1));
		g.layer = LayerMask.NameToLayer ("UI");
		g.AddComponent<SpriteRenderer> ();
		Art.Box (g, new Vector2 (width, 0.9f), false);
		Button b = g.AddComponent<Button> ();
		b.command = command;
		b.activeSprite = Art.Sprite (command + " Button");
		b.hoverSprite = Art.Sprite (command + " Button Hover");
		b.inactiveSprite = Art.Sprite (command + " Button Off");
		b.buttonText = Label ("Text", label, x, y, g.transform);
		b.activeColor = Color.white;
		b.activeColor2 = Color.yellow;
		b.hoverColor = Color.yellow;
		b.inactiveColor = new Color (0.4f, 0.4f, 0.4f);
		return b;
	}

	static SpriteRenderer Picture (string name, float x, float y, bool active = true, Transform parent = null)
	{
		GameObject g = Art.Obj (name, new Vector3 (x, y, 0), parent);
		g.SetActive (active);
		SpriteRenderer r = g.AddComponent<SpriteRenderer> ();
		r.sprite = Art.Sprite (name);
		return r;
	}

	/// <summary>The logo splash: the logo flash (FlashOffset) and the white cover (Fade); either loads the menu.</summary>
	static void Splash ()
	{
		MainCamera (Color.black);
		SpriteRenderer logo = Picture ("Logo", 0, 0);
		logo.gameObject.AddComponent<FlashOffset> ().spriteFading = Art.Sprites ("Logo Flash", 8);
		SpriteRenderer cover = Picture ("White", 0, 0);
		Fade fade = cover.gameObject.AddComponent<Fade> ();
		fade.logo1 = Picture ("Logo 1", 0, 0, true, cover.transform).gameObject;
		fade.logo2 = Picture ("Logo 2", 0, 0, false, cover.transform).gameObject;
	}

	static void MainMenu ()
	{
		MainCamera (new Color (0.2f, 0.55f, 0.9f));
		new GameObject ("Player Prefs").AddComponent<PlayerPrefInitializer> ();
		new GameObject ("Data").AddComponent<Data> ();
		NewBGMManager bgm = AudioManagers ();

		// The music switch sends "Mute BGM" and shows the saved state.
		GameObject sw = Art.Obj ("Mute BGM", new Vector3 (5, -0.5f, -1));
		sw.layer = LayerMask.NameToLayer ("UI");
		sw.AddComponent<SpriteRenderer> ();
		Art.Box (sw, new Vector2 (3, 0.9f), false);
		bgm.BGMSwitch = sw.AddComponent<Switch> ();
		bgm.BGMSwitch.command = "Mute BGM";
		bgm.BGMSwitch.onSprite = Art.Sprite ("Music On");
		bgm.BGMSwitch.offSprite = Art.Sprite ("Music Off");
		Label ("Text", "MUSIC", 5, -0.5f, sw.transform);

		TitleScreen title = new GameObject ("Title Screen").AddComponent<TitleScreen> ();
		Button ("Play", "PLAY", 0, 2.4f).animateText = true;
		title.worldButtons = new Button[9];
		for (int i = 0; i < 9; i++) {
			title.worldButtons [i] = Button ("World " + (i + 1), i == 8 ? "A" : "" + (i + 1), -6 + 1.5f * i, 1, 1.2f);
		}
		Button ("High Scores", "HIGH SCORES", -5, -0.5f);
		Button ("Mute SFX", "SOUND", 0, -0.5f);

		// The stage: floor top at y -4, walls at the stage bounds x ±14; title enemies enter at the
		// left and run right past the exit at 8.5 to their end at 11.
		GameScene.Body ("Floor", new Vector2 (30, 1), false, "Walls").transform.position = new Vector3 (0, -4.5f, 0);
		foreach (int side in new[] { -1, 1 }) {
			GameScene.Body ("Wall", new Vector2 (1, 20), false, "Walls").transform.position = new Vector3 (14.5f * side, 5, 0);
		}
		Art.Obj ("Entrance", new Vector3 (-11, -3, 0)).tag = "Entrance";
		Art.Obj ("Exit", new Vector3 (8.5f, -3, 0)).tag = "Exit";

		title.titlePlayer = GameScene.Player<TitlePlayerBehavior> ().gameObject;

		TitleEnemyManager tem = new GameObject ("Title Enemy Manager").AddComponent<TitleEnemyManager> ();
		tem.enemies = new[] { TitleJean () };
		tem.spawnPoint = new Vector3 (-11, -3, 0);
	}

	/// <summary>The title's runner: Jean's look, no death model (there is no LevelManager to fling it from).</summary>
	static Transform TitleJean ()
	{
		return Host.Prefab (() => {
			GameObject g = GameScene.Body ("Title Jean", new Vector2 (1, 2), false, "Enemies");
			g.tag = "Enemy";
			TitleJean j = g.AddComponent<TitleJean> ();
			j.spriteIdle = Art.Sprites ("Jean Idle", 1);
			j.spriteRunning = Art.Sprites ("Jean Run", 4);
			j.spriteFalling = Art.Sprites ("Jean Fall", 1);
			j.HP = j.maxHP = j.damage = 1;
			j.speed = 4;
			j.jumpInitVelocity = 14;
			j.playerGravity = -40;
			EnemyBehavior e = g.GetComponent<EnemyBehavior> ();
			e.enemyID = "JEAN_TITLE";
			e.score = 100;
			return g;
		}).transform;
	}

	static void HighScores ()
	{
		MainCamera (Color.black);
		new GameObject ("Data").AddComponent<Data> ();
		GameObject screen = new GameObject ("High Score Screen");
		screen.AddComponent<HighScoreScreen> ();
		// The GUI layout scaler and the "Share Score" button (centre of the screen) beside the list.
		screen.AddComponent<GUIScaler> ();
		screen.AddComponent<FacebookShare> ();
	}

	/// <summary>The worlds roll by behind the player (Ending), then the final score; any button goes back.</summary>
	static void BuildEnding ()
	{
		MainCamera (Color.black);
		AudioManagers ();
		Ending ending = new GameObject ("Ending").AddComponent<Ending> ();
		ending.timePerWorld = 1;
		ending.worldObjects = new GameObject[9];
		ending.bossObjects = new GameObject[9];
		ending.worldBackgroundColors = new Color[9];
		ending.bossBackgroundColors = new Color[9];
		for (int i = 0; i < 9; i++) {
			ending.worldObjects [i] = Picture ("World " + i, 0, 0, false).gameObject;
			ending.bossObjects [i] = Picture ("Boss " + i, 0, 0, false).gameObject;
			ending.worldBackgroundColors [i] = new Color (0.2f + i / 12f, 0.5f, 0.9f - i / 12f);
			ending.bossBackgroundColors [i] = new Color (0.5f + i / 16f, 0.1f, 0.1f);
		}
		ending.world8PrewarObjects = Picture ("World 8 Prewar", 0, 0, false).gameObject;
		WorldFloor floor = Picture ("Floor", 0, -4.5f).gameObject.AddComponent<WorldFloor> ();
		floor.floorSprites = Art.Sprites ("Floor", 9);
		ending.worldFloors = new[] { floor };
		ending.player = Picture ("Player", 0, -3).gameObject;
		Ends (ending.gameObject, out ending.whiteFlash, out ending.flash, out ending.finalScore, out ending.white);
	}

	static void BuildEndingDemo ()
	{
		MainCamera (Color.black);
		EndingDemo demo = new GameObject ("Ending Demo").AddComponent<EndingDemo> ();
		demo.player = Picture ("Player", 0, -3).gameObject;
		Ends (demo.gameObject, out demo.whiteFlash, out demo.flash, out demo.finalScore, out demo.white);
		demo.finalScore.text = "THANKS FOR PLAYING";
	}

	/// <summary>What both endings share: the flash, the final score, the white cover and a button back.</summary>
	static void Ends (GameObject owner, out GameObject whiteFlash, out SpriteRenderer flash, out TextMesh finalScore, out SpriteRenderer white)
	{
		flash = Picture ("Flash", 0, 0, false, owner.transform);
		whiteFlash = flash.gameObject;
		finalScore = Label ("Final Score", "", 0, 2);
		white = Picture ("White", 0, 0, true, owner.transform);
		Button ("Main Menu", "MAIN MENU", 0, -1);
	}
}
