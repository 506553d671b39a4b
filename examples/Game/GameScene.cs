using UnityEngine;
using UnityEngine.UI;

// The "Game" scene (a world: LevelManager, EnemyManager, the player on the stage, Tackles for world 8)
// and the "Sandbox" scene (the same with EnemySpawner), and the prefabs they load from Resources.
public static class GameScene
{
	static Coin[] coins;
	static GameObject killWord, spit, axe;
	static Transform playerDeath, playerZapped;
	static Transform[] cageBits, cagePieces, armorPieces;

	public static void RegisterPrefabs ()
	{
		// Shots hurt the player and enemies; veggies also Tackles: the last one is FinalVera's cherry
		// bomb, the strong one that breaks its cage.
		int mask = LayerMask.GetMask ("Players", "Enemies");
		string[] veg = { "Tomato", "Carrot", "Eggplant", "Cherry Bomb" };
		Transform[] veggies = new Transform[veg.Length];
		for (int i = 0; i < veg.Length; i++) {
			veggies[i] = Shot (veg[i], "Projectiles", true, i == veg.Length - 1 ? 3 : 1, mask | LayerMask.GetMask ("Tackles")).transform;
		}
		GameObject shot = Shot ("Elecball", "Projectiles", false, 1, mask);
		// Tackles spits and throws axes on the layer FinalJean and FinalPierre watch. The spit only
		// stuns: a spit that hurt would end FinalJean through takeFriendlyDamage, which skips PlayerWon.
		spit = Shot ("Tackles Spit", "TacklesProjectiles", false, 0, mask);
		axe = Shot ("Tackles Axe", "TacklesProjectiles", true, 1, mask);
		cageBits = new[] { Corpse ("Tackles", "Cage Bit 0"), Corpse ("Tackles", "Cage Bit 1") };
		cagePieces = new[] { Corpse ("Tackles", "Cage Piece 0"), Corpse ("Tackles", "Cage Piece 1") };
		armorPieces = new[] { Corpse ("Tackles", "Armor Piece 0"), Corpse ("Tackles", "Armor Piece 1") };
		playerDeath = Corpse ("Death Models", "Player Death");
		playerZapped = Corpse ("Death Models", "Player Zapped");
		killWord = Host.Prefab (() => Word ("Kill Word", ""));
		GameObject pop = Res ("Coins", Host.Prefab (() => {
			GameObject g = new GameObject ("Coin Pop");
			g.AddComponent<SpriteRenderer> ().sprite = Art.Sprite ("Coin Pop");
			Expire (g, 0.25f);
			return g;
		}));
		// Ascending worth, as EnemyBehavior's greedy payout expects.
		string[] metals = { "Bronze", "Silver", "Gold" };
		int[] worths = { 10, 50, 100 };
		coins = new Coin[metals.Length];
		for (int i = 0; i < metals.Length; i++) {
			string name = metals[i] + " Coin";
			GameObject text = Res ("Coins", Host.Prefab (() => Word (name + " Text", "$" + worths[i])));
			coins[i] = Res ("Coins", Host.Prefab (() => {
				GameObject g = Body (name, new Vector2 (0.5f, 0.5f), true, "Coins");
				g.AddComponent<Rigidbody2D> ();
				Coin c = g.AddComponent<Coin> ();
				c.worth = worths[i];
				c.soundID = name + " Pickup";
				c.worthText = text;
				c.pop = pop;
				c.shineAnim = Art.Sprites (name + " Shine", 4);
				c.spinAnim = Art.Sprites (name + " Spin", 4);
				c.jumpInitVelocity = 10;
				c.playerGravity = -30;
				c.expiration = 5;
				return g;
			})).GetComponent<Coin> ();
		}
		Enemies.RegisterPrefabs (shot, veggies);
	}

	public static void Build ()
	{
		Make (false);
	}

	public static void BuildSandbox ()
	{
		Make (true);
	}

	static void Make (bool sandbox)
	{
		// Creation order is wake order: the pool and LevelManager wake before the scripts whose Awake
		// uses them, and LevelManager's Start pauses EnemyManager before EnemyManager's own Start.
		new GameObject ("Object Manager").AddComponent<ObjectManager> ();
		Scenes.AudioManagers ();

		PlayerBehavior pb = Player<PlayerBehavior> ();
		GameObject player = pb.gameObject;
		pb.deathModel = playerDeath;
		pb.deathModelAlt = playerZapped;

		Transform ui = Scenes.MainCamera (Color.black).transform;
		ui.gameObject.AddComponent<FollowPlayer> ().player = player.transform;

		// Its trigger is the stage: whatever leaves it (x beyond ±14, y below -10 or above 40; FinalPierre
		// leaps 20 high) dies, and an enemy leaving it has escaped.
		LevelManager lm = Trigger ("Level Manager").AddComponent<LevelManager> ();
		lm.player = player;
		Transform hud = new GameObject ("HUD").transform;
		lm.jeanText = Label ("Jean Text", hud);
		lm.cashText = Label ("Cash Text", hud);
		lm.worldText = Label ("World Text", hud);
		lm.comboText = Label ("Combo Text", hud);
		lm.intro = Child ("Intro", ui, 0, 1, true);
		lm.intro.AddComponent<TextMesh> ().text = "TOUCH TO START";
		lm.endingScreen = Child ("End Screen", ui, 0, 0, false, 0);
		lm.deathText = Label ("Death Text", lm.endingScreen.transform);
		lm.deathTextShadow = Label ("Death Text Shadow", lm.endingScreen.transform);
		ButtonAt ("Main Menu", lm.endingScreen.transform, 0, -2.5f);
		ButtonAt ("Facebook", lm.endingScreen.transform, -5, -2.5f);
		ButtonAt ("Twitter", lm.endingScreen.transform, 5, -2.5f);
		lm.playAgainButton = ButtonAt ("Play Again", ui, 0, -1).gameObject;
		lm.playAgainButton.SetActive (false);
		lm.white = Child ("White", ui, 0, 0, true).AddComponent<SpriteRenderer> ();
		lm.white.color = new Color (1, 1, 1, 0);
		lm.flash = Child ("Flash", ui, 0, 0, false);
		lm.flash.AddComponent<SpriteRenderer> ();
		lm.hitstar = Art.Obj ("Hitstar", Vector3.zero);
		lm.hitstar.AddComponent<SpriteRenderer> ();
		lm.hitstar.SetActive (false);
		lm.coins = coins;
		lm.killWord = killWord;
		lm.stompColor = new Color (1, 0.2f, 0.2f);
		lm.elecballColor = new Color (0.3f, 0.8f, 1);
		lm.veggieColor = new Color (0.4f, 0.9f, 0.2f);
		lm.fellColor = new Color (0.6f, 0.4f, 1);

		PauseMenu pm = new GameObject ("Pause Menu").AddComponent<PauseMenu> ();
		pm.pauseMenu = Child ("Pause Screen", ui, 0, 0, false, 0);
		// The resume button is also LevelManager's lives-gated play button.
		lm.playButton = ButtonAt ("Play", pm.pauseMenu.transform, 0, 1);
		ButtonAt ("Main Menu", pm.pauseMenu.transform, 0, -0.5f);
		pm.soundButtons = Child ("Sound Buttons", ui, 0, 0, false, 0);
		ButtonAt ("Mute SFX", pm.soundButtons.transform, -2, -2);
		ButtonAt ("Mute BGM", pm.soundButtons.transform, 2, -2);
		pm.pauseButton = ButtonAt ("Pause", ui, 7.5f, 4).gameObject;
		pm.pauseButton.SetActive (false);

		// The room's floor, the pits beside it that enemies hop over between x ±8.5 and ±11, the ledges
		// they walk in and out on, all with their top at y -4; walls far out.
		WorldFloor[] floors = { Floor ("Floor", 0, 17.5f), Floor ("Left Ledge", -14.25f, 7.5f), Floor ("Right Ledge", 14.25f, 7.5f) };
		foreach (int side in new[] { -1, 1 }) {
			Body ("Wall", new Vector2 (1, 30), false, "Walls").transform.position = new Vector3 (18.5f * side, 10, 0);
			GameObject pit = Body ("Pit", new Vector2 (1.75f, 2), true, "Hazards");
			pit.transform.position = new Vector3 (9.625f * side, -6, 0);
			pit.AddComponent<HazardBehavior> ();
		}
		Mark ("Entrance", -11);
		Mark ("RightEntrance", 11);
		Mark ("Exit", 8.5f);
		Mark ("LeftExit", -8.5f);

		GameObject target = Art.Obj ("Target", player.transform.position);
		FollowTarget ft = target.AddComponent<FollowTarget> ();
		ft.player = player.transform;
		ft.sprt = target.AddComponent<SpriteRenderer> ();
		ft.sprt.enabled = false;
		ft.anim = target.AddComponent<Animator> ();

		// World N's scenery and colours at index N (0 stands in for arcade mode).
		GameObject[] worlds = new GameObject[9], bosses = new GameObject[9];
		Color[] worldColors = new Color[9], bossColors = new Color[9];
		for (int i = 0; i < 9; i++) {
			worlds[i] = Scenery ("World " + i);
			bosses[i] = Scenery ("Boss " + i);
			worldColors[i] = new Color (0.2f + i / 12f, 0.5f, 0.9f - i / 12f);
			bossColors[i] = new Color (0.5f + i / 16f, 0.1f, 0.1f);
		}

		// Tackles waits in world 8's boss scenery, which the boss warning shows for the final fight; the
		// sandbox has it out for the Final enemies.
		GameObject tk = Body ("Tackles", new Vector2 (4, 4), false, "Tackles");
		tk.tag = "Tackles";
		tk.transform.SetParent (sandbox ? null : bosses[8].transform, false);
		tk.transform.position = new Vector3 (7.5f, -2, 0);
		Tackles tackles = tk.AddComponent<Tackles> ();
		Enemies.Fill (tackles, spit.transform, null);
		tackles.axe = axe.transform;
		tackles.cageBits = cageBits;
		tackles.cagePieces = cagePieces;
		tackles.armorPieces = armorPieces;
		tackles.HP = tackles.maxHP = 10;
		tackles.speed = 8;
		tackles.jumpInitVelocity = 20;
		tackles.playerGravity = -50;
		tackles.jumpForce = 10;

		EnemyManager em = new GameObject ("Enemy Manager").AddComponent<EnemyManager> ();
		em.spawnPoints = Spawns ();
		em.enemies = Enemies.Lists ();
		em.warningSign = Child ("Warning", ui, 0, 2, false).AddComponent<WarningText> ();
		em.warningSign.gameObject.AddComponent<TextMesh> ().text = "WARNING!";
		em.worldFloors = floors;
		em.worldObjects = worlds;
		em.bossObjects = bosses;
		em.world8PrewarObjects = Scenery ("World 8 Prewar");
		em.worldBackgroundColors = worldColors;
		em.bossBackgroundColors = bossColors;
		em.whiteFlash = lm.flash;
		em.flash = lm.flash.GetComponent<SpriteRenderer> ();

		if (sandbox) {
			EnemySpawner es = Trigger ("Enemy Spawner").AddComponent<EnemySpawner> ();
			es.spawnPoints = Spawns ();
			es.enemies = Enemies.Lists ();
			es.tackles = tk.transform;
			es.whiteFlash = lm.flash;
		}
	}

	/// <summary>A sprite with a box on a layer: the body of most things here.</summary>
	/// <summary>The player standing on the floor at x 0 (the title player too).</summary>
	public static T Player<T> () where T : PlayerBehavior
	{
		GameObject player = Body ("Player", new Vector2 (1, 2), true, "Players");
		player.tag = "Player";
		player.transform.position = new Vector3 (0, -3, 0);
		T pb = player.AddComponent<T> ();
		pb.HP = pb.maxHP = pb.damage = 1;
		pb.speed = 6;
		pb.jumpInitVelocity = 18;
		pb.playerGravity = -40;
		return pb;
	}

	public static GameObject Body (string name, Vector2 size, bool trigger, string layer)
	{
		GameObject g = new GameObject (name);
		g.layer = LayerMask.NameToLayer (layer);
		g.AddComponent<SpriteRenderer> ().sprite = Art.Sprite (name);
		Art.Box (g, size, trigger);
		return g;
	}

	/// <summary>A thrown body (DeathAnimation) served as "FOLDER/NAME": death models and cage and armour bits.</summary>
	public static Transform Corpse (string folder, string name)
	{
		return Res (folder, Host.Prefab (() => {
			GameObject g = Body (name, Vector2.one, true, "Default");
			DeathAnimation d = g.AddComponent<DeathAnimation> ();
			d.speed = 3;
			d.jumpInitVelocity = 12;
			d.playerGravity = -40;
			return g;
		})).transform;
	}

	static GameObject Shot (string name, string layer, bool veggie, int damage, int mask)
	{
		return Res ("Projectiles", Host.Prefab (() => {
			GameObject g = Body (name, new Vector2 (0.5f, 0.5f), true, layer);
			ProjectileBehavior p = veggie ? g.AddComponent<VegieBehavior> () : g.AddComponent<ProjectileBehavior> ();
			p.damage = damage;
			p.hitLayers = mask;
			return g;
		}));
	}

	static GameObject Word (string name, string text)
	{
		GameObject g = new GameObject (name);
		g.AddComponent<Text> ().text = text;
		g.AddComponent<ScoreText> ().blinkColor = Color.red;
		Expire (g, 1);
		return g;
	}

	static void Expire (GameObject g, float seconds)
	{
		Expiration e = g.AddComponent<Expiration> ();
		e.expiration = seconds;
		e.deactivateOnly = true;
	}

	static GameObject Res (string folder, GameObject g)
	{
		Host.AddResource (folder + "/" + g.name, g);
		return g;
	}

	static Vector3[] Spawns ()
	{
		return new[] { new Vector3 (-11, -3, 0), new Vector3 (11, -3, 0) };
	}

	static GameObject Trigger (string name)
	{
		GameObject g = Art.Obj (name, new Vector3 (0, 15, 0));
		g.layer = LayerMask.NameToLayer ("Ignore Raycast");
		Art.Box (g, new Vector2 (28, 50), true);
		return g;
	}

	static WorldFloor Floor (string name, float x, float width)
	{
		GameObject g = Body (name, new Vector2 (width, 1), false, "Walls");
		g.transform.position = new Vector3 (x, -4.5f, 0);
		WorldFloor f = g.AddComponent<WorldFloor> ();
		f.floorSprites = Art.Sprites (name, 9);
		return f;
	}

	static void Mark (string tag, float x)
	{
		Art.Obj (tag, new Vector3 (x, -3, 0)).tag = tag;
	}

	static GameObject Scenery (string name)
	{
		GameObject g = new GameObject (name);
		g.AddComponent<SpriteRenderer> ().sprite = Art.Sprite (name);
		g.SetActive (false);
		return g;
	}

	static Text Label (string name, Transform parent)
	{
		return Art.Obj (name, Vector3.zero, parent).AddComponent<Text> ();
	}

	/// <summary>On the camera, at z -1 in front of the stage so clicks reach it first.</summary>
	static GameObject Child (string name, Transform parent, float x, float y, bool active, float z = 9)
	{
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent, false);
		g.transform.localPosition = new Vector3 (x, y, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>A Scenes.Button on the camera.</summary>
	static Button ButtonAt (string command, Transform parent, float x, float y)
	{
		Button b = Scenes.Button (command, command.ToUpper (), 0, 0);
		b.transform.SetParent (parent, false);
		b.transform.localPosition = new Vector3 (x, y, 9);
		return b;
	}
}
