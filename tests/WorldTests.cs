/*
 * Plays whole worlds, bosses and their shots, world 8 with Tackles and the ending, and the Sandbox
 * scene, frame by frame through Play and Host. The local Until wraps Play.Until and each frame
 * kills every living enemy not typed Boss or Final, so waves pass quickly and only the bosses
 * under test remain. StartWorld starts the Game scene at a world with an invincible player past
 * the intro. Fire and Drop take shots from the pool and send them the messages a shooter would,
 * while Floor and Count read the active objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8 (worlds), 9 (bosses and shots), 10 (world 8 and the ending) and 14 (the sandbox).
public class WorldTests
{
	// Runs frames until the condition holds, ending each wave enemy (not Boss or Final) as it comes.
	static bool Until (Func<bool> condition, float seconds)
	{
		// Kills are given before the condition is tested each frame, and enemies already dead are
		// skipped so none is killed twice.
		return Play.Until (() => {
			foreach (EnemyBehavior e in Play.All<EnemyBehavior> ()) {
				if (e.enemyType != "Boss" && e.enemyType != "Final" && !e.GetComponent<Character> ().dead) {
					e.GetComponent<Character> ().KillMe ();
				}
			}
			return condition ();
		}, seconds);
	}

	static void StartWorld (int world, params (string, int)[] prefs)
	{
		// StartingWorld is set after the caller's prefs, so a caller cannot override the world.
		Play.Start ("Game", prefs.Append (("StartingWorld", world)).ToArray ());
		// Invincible before the intro, so enemies reaching the player do not end the run.
		Play.Find<PlayerBehavior> ().isInvincible = true;
		Play.PassIntro ();
	}

	static string Floor ()
	{
		// The Floor sprite's name, e.g. "Floor 2" in world 2 or "Floor 0" in arcade mode.
		return Play.Named ("Floor").GetComponent<SpriteRenderer> ().sprite.name;
	}

	[Fact]
	public void WavesEndInWarningMusicFlickerAndBossWhoseDeathOpensTheNextWorld ()
	{
		StartWorld (1);
		EnemyManager em = EnemyManager.instance;
		// Up to 40 s of waves, each enemy killed as it comes, until the Warning appears.
		Assert.True (Until (() => Play.Named ("Warning") != null, 40));
		Assert.Equal ("WORLD\n1-BOSS", LevelManager.instance.worldText.text);
		var colours = new HashSet<Color> ();
		// Every background colour seen until a Hardcore Jean arrives is gathered; world 1's boss
		// colour must be among them, showing the flicker.
		Assert.True (Play.Until (() => {
			colours.Add (Camera.main.backgroundColor);
			return Play.Find<HardcoreJean> () != null;
		}, 10));
		Assert.Contains (em.bossBackgroundColors[1], colours);
		Assert.Null (Play.Named ("Warning"));
		// Only music tracks are kept, in play order; the first Base 2 must come before the last
		// Base 1, and ARP 0 must appear.
		List<string> music = Host.Sounds.Where (s => s.StartsWith ("Base") || s.StartsWith ("ARP")).ToList ();
		Assert.True (music.IndexOf ("Base 2") < music.LastIndexOf ("Base 1"), string.Join (",", music));
		Assert.Contains ("ARP 0", music);

		// The boss is killed directly because Until spares it; world 2 must then open with counter
		// 2, Floor 2, world 2's background and WorldsUnlocked 2.
		Play.Find<HardcoreJean> ().KillMe ();
		Assert.True (Until (() => LevelManager.instance.worldText.text == "WORLD\n2-1", 10));
		Assert.Equal (2, em.enemyCounter);
		Assert.Equal ("Floor 2", Floor ());
		Assert.Equal (em.worldBackgroundColors[2], Camera.main.backgroundColor);
		Assert.Equal (2, PlayerPrefs.GetInt ("WorldsUnlocked"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void World7BossesComeInPairsAndPastWorld8IsArcade ()
	{
		StartWorld (7);
		Assert.Equal ("WORLD\n7", LevelManager.instance.worldText.text);
		// In world 7 a Hardcore Jean and a Hardcore Pierre must both be active at once within 15
		// s.
		Assert.True (Until (() => Play.Find<HardcoreJean> () && Play.Find<HardcorePierre> (), 15));

		// World 9 lies past world 8, so the HUD shows arcade mode with floor and background 0.
		StartWorld (9);
		Assert.Equal ("ARCADE\n MODE", LevelManager.instance.worldText.text);
		Assert.Equal ("Floor 0", Floor ());
		Assert.Equal (EnemyManager.instance.worldBackgroundColors[0], Camera.main.backgroundColor);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HardcoreShotFliesAndKillsThePlayerWithFireballTexts ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		// The player is not made invincible here; the shot's x is sampled each frame until the
		// player dies.
		ObjectManager.instance.Spawn3D ("Hardcore Jean", new Vector3 (-11, -3, 0));
		var xs = new List<float> ();
		Assert.True (Play.Until (() => {
			ProjectileBehavior shot = Play.Find<ProjectileBehavior> ();
			if (shot) {
				xs.Add (shot.transform.position.x);
			}
			return !LevelManager.instance.playerIsAlive;
		}, 10));
		// More than 10 samples and over 5 units of rightward travel show the shot crossed toward
		// the player.
		Assert.True (xs.Count > 10 && xs.Last () > xs.First () + 5);
		Assert.Contains (LevelManager.instance.deathText.text, LevelManager.instance.elecballStringPool);
		Assert.Equal (LevelManager.instance.elecballColor, LevelManager.instance.deathText.color);
		Assert.Contains ("Elecball Death", Host.Sounds);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void VeggieHeldUntilThrownArcsToTheFloorAndKillsWithVeggieTexts ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Transform john = ObjectManager.instance.Spawn3D ("Hardcore John", new Vector3 (-11, -3, 0)).transform;
		VegieBehavior veg = null;
		Assert.True (Play.Until (() => (veg = Play.Find<VegieBehavior> ()) != null, 10));
		// The veggie must first appear as John's child at local (-0.5, 1, 0).
		Assert.Equal (john, veg.transform.parent);
		Assert.Equal (new Vector3 (-0.5f, 1, 0), veg.transform.localPosition);
		float y0 = veg.transform.position.y, top = y0, last = y0;
		Assert.True (Play.Until (() => {
			// Every frame until the throw, it stays at that held spot.
			Assert.True (veg.wasThrown || veg.transform.localPosition == new Vector3 (-0.5f, 1, 0));
			if (veg.gameObject.activeSelf) {
				last = veg.transform.position.y;
				top = Mathf.Max (top, last);
			}
			return veg.wasThrown && !veg.gameObject.activeSelf;
		}, 10));
		// After the throw it must rise over a unit above its held height and be last seen between
		// -4.2 and -3.5.
		Assert.True (top > y0 + 1 && last < -3.5f && last > -4.2f, top + " " + last);

		// A fresh game with a Hardcore Vera on the right checks the veggie death texts and colour.
		Play.Start ("Game", ("StartingWorld", 1));
		ObjectManager.instance.Spawn3D ("Hardcore Vera", new Vector3 (11, -3, 0));
		Assert.True (Play.Until (() => !LevelManager.instance.playerIsAlive, 20));
		Assert.Contains (LevelManager.instance.deathText.text, LevelManager.instance.veggieStringPool);
		Assert.Equal (LevelManager.instance.veggieColor, LevelManager.instance.deathText.color);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ShotFromAnotherSourceKillsAnEnemyForThePlayersCash ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Play.PassIntro ();
		// The Jean at x 2 is hit by a shot fired leftward from x 7.
		Jean jean = ObjectManager.instance.Spawn3D ("Jean", new Vector3 (2, -3, 0)).GetComponent<Jean> ();
		// As Tackles fires its spit, with the electric ball's damage.
		GameObject shot = Fire ("Elecball", new Vector2 (7, -3), "Tackles Projectile", false);
		Assert.True (Play.Until (() => jean.dead, 2));
		// The hit spends the shot, and nothing is paid yet: cash comes only when the coin is
		// collected.
		Assert.False (shot.activeSelf);
		Assert.Equal ("CASH\n$0", LevelManager.instance.cashText.text);
		// The coin lands, then the player walks to it.
		Host.Run (1.5f);
		Host.KeyDown (KeyCode.RightArrow);
		Assert.True (Play.Until (() => LevelManager.instance.cashText.text == "CASH\n$100", 1));
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData ("Hardcore Lyco")]
	[InlineData ("Final Lyco")]
	public void LycoShotsFlyTheWayItFaces (string name)
	{
		StartWorld (1);
		Character lyco = ObjectManager.instance.Spawn3D (name, new Vector3 (-11, -3, 0)).GetComponent<Character> ();
		// Maps each live shot to its x when first seen and to the way Lyco faced then.
		var shots = new Dictionary<ProjectileBehavior, (float x, bool right)> ();
		// 720 frames, 12 s at 60 a second.
		for (int f = 0; f < 720; f++) {
			Host.Step ();
			// A shot back in the pool is new when it is fired again.
			foreach (ProjectileBehavior done in shots.Keys.Where (k => !k.gameObject.activeSelf).ToList ()) {
				shots.Remove (done);
			}
			foreach (ProjectileBehavior shot in Play.All<ProjectileBehavior> ()) {
				if (!shots.ContainsKey (shot)) {
					shots [shot] = (shot.transform.position.x, lyco.facingRight);
				} else if (Mathf.Abs (shot.transform.position.x - shots [shot].x) > 1) {
					// Once a shot has moved more than a unit, its direction must match Lyco's
					// facing when it appeared.
					Assert.Equal (shots [shot].right, shot.transform.position.x > shots [shot].x);
				}
			}
		}
		Assert.NotEmpty (shots);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PooledHardcoreJeanEntersAgainAndHardcorePierceLeavesWhenThePlayerDies ()
	{
		StartWorld (1);
		HardcoreJean jean = ObjectManager.instance.Spawn3D ("Hardcore Jean", new Vector3 (-11, -3, 0)).GetComponent<HardcoreJean> ();
		// jeanState is private, so reflection reads it by name and compares its value as text.
		System.Reflection.FieldInfo state = typeof (HardcoreJean).GetField ("jeanState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.True (Play.Until (() => state.GetValue (jean).ToString () == "Balling", 5));
		jean.KillMe ();
		Host.Run (1);
		// The killed Jean is inactive in the pool, so spawning the name again returns that object,
		// and its state must restart at Entering.
		Assert.Same (jean.gameObject, ObjectManager.instance.Spawn3D ("Hardcore Jean", new Vector3 (-11, -3, 0)));
		Assert.Equal ("Entering", state.GetValue (jean).ToString ());

		GameObject pierce = ObjectManager.instance.Spawn3D ("Hardcore Pierce", new Vector3 (11, -3, 0));
		Host.Run (2);
		// The player is made vulnerable and hit once; Hardcore Pierce must then go inactive within
		// 5 s.
		Play.Find<PlayerBehavior> ().isInvincible = false;
		Play.Find<PlayerBehavior> ().takeDamage (1);
		Assert.True (Play.Until (() => !pierce.activeSelf, 5));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FinalJeanFlashesOncePerInterval ()
	{
		StartWorld (1);
		SpriteRenderer jean = ObjectManager.instance.Spawn3D ("Final Jean", new Vector3 (-11, -3, 0)).GetComponent<SpriteRenderer> ();
		// One second to settle, then colour changes are counted over the next 60 frames, needing 6
		// to 10.
		Host.Run (1);
		Color last = jean.color;
		int changes = 0;
		for (int f = 0; f < 60; f++) {
			Host.Step ();
			changes += jean.color != last ? 1 : 0;
			last = jean.color;
		}
		Assert.InRange (changes, 6, 10);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FinalJohnUppercutsTacklesByTacklesDistance ()
	{
		// The Sandbox scene supplies Tackles.instance for this test.
		Play.Start ("Sandbox", ("StartingWorld", 1));
		Play.PassIntro ();
		Play.Find<PlayerBehavior> ().isInvincible = true;
		// The player is moved far left to x -8, so its distance to Tackles differs sharply from
		// John's.
		Play.Find<PlayerBehavior> ().transform.position = new Vector3 (-8, -3, 0);
		Transform john = ObjectManager.instance.Spawn3D ("Final John", new Vector3 (0, -2.5f, 0)).transform;
		Host.Run (2);
		// Tackles is placed 1 unit right of and 3.5 above John.
		Tackles.instance.transform.position = john.position + new Vector3 (1, 3.5f, 0);
		Host.Step ();
		// Sent by its distance to John, about 1; the player's would be about 18.
		Assert.InRange (Tackles.instance.speed, 0.1f, 2);
		Assert.Empty (Host.Errors);
	}

	// A shot from the pool, sent what its shooter sends it.
	static GameObject Fire (string name, Vector2 at, string srcTag, bool right)
	{
		// Adds a pool entry for the name before spawning, so a name with no pool yet can be fired.
		ObjectManager.instance.AddNewObject (name, "Projectiles", 1, "Projectiles");
		GameObject g = ObjectManager.instance.Spawn2D (name, at);
		// SetSrcTag and setGoRight go by message, so they reach whichever component on the shot
		// handles them.
		g.SendMessage ("SetSrcTag", srcTag);
		g.SendMessage ("setGoRight", right);
		return g;
	}

	// A veggie dropped onto Tackles from above.
	static void Drop (string veggie)
	{
		// Fired at (7.5, 1) with the Enemy tag; with speed 0 the throw carries it onto Tackles,
		// and the helper waits up to 3 s for it to go inactive.
		GameObject v = Fire (veggie, new Vector2 (7.5f, 1), "Enemy", true);
		v.SendMessage ("SetSpeed", 0f);
		v.SendMessage ("Throw");
		Assert.True (Play.Until (() => !v.activeSelf, 3));
	}

	[Fact]
	public void TacklesCageBreaksOnTheThirdCherryBomb ()
	{
		// With World8IntroDeath at 0, Tackles comes straight away instead of the intro bosses.
		StartWorld (8, ("World8IntroDeath", 0));
		Assert.True (Play.Until (() => Play.Find<Tackles> () && Tackles.instance.tacklesState == Tackles.AIState.Caged, 20));
		// A tomato leaves the cage whole; the first Cherry Bomb knocks off a bit, the second still
		// leaves it Caged, and the third frees Tackles into Tantrum and records Uncaged.
		Drop ("Tomato");
		Drop ("Cherry Bomb");
		Assert.NotNull (Play.Named ("Cage Bit 0(Clone)"));
		Drop ("Cherry Bomb");
		Assert.Equal (Tackles.AIState.Caged, Tackles.instance.tacklesState);
		Assert.Null (Play.Named ("Cage Piece 0(Clone)"));
		Drop ("Cherry Bomb");
		Assert.Equal (Tackles.AIState.Tantrum, Tackles.instance.tacklesState);
		Assert.NotNull (Play.Named ("Cage Piece 0(Clone)"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Uncaged"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void World8IntroBringsFiveBossesAndADeathThereBringsTacklesOnPlayAgain ()
	{
		StartWorld (8);
		var seen = new HashSet<string> ();
		Assert.True (Play.Until (() => {
			foreach (EnemyBehavior e in Play.All<EnemyBehavior> ()) {
				seen.Add (e.enemyID);
			}
			return seen.Count == 5;
		}, 20));
		// Enemy IDs are gathered across frames until five distinct ones appear; sorted, they must
		// be exactly the five bosses, with no Tackles.
		Assert.Equal (new[] { "JEAN_BOSS", "JOHN_BOSS", "LYCO_BOSS", "PIERRE_BOSS", "VERA_BOSS" }, seen.OrderBy (n => n));
		Assert.Null (Play.Find<Tackles> ());
		Play.Find<PlayerBehavior> ().isInvincible = false;
		// With invincibility off, the bosses kill the player; GetInt's default of 1 would expose a
		// missing World8IntroDeath key.
		Assert.True (Play.Until (() => Play.Named ("Play Again") != null, 30));
		Assert.Equal (0, PlayerPrefs.GetInt ("World8IntroDeath", 1));
		Play.Click ("Play Again");
		Host.Step ();
		// The replay is still world 8, and Tackles must enter in Intro, then become Caged.
		Assert.Equal (8, EnemyManager.instance.enemyCounter);
		Play.PassIntro ();
		Assert.True (Play.Until (() => Play.Find<Tackles> (), 10));
		Assert.Equal (Tackles.AIState.Intro, Tackles.instance.tacklesState);
		Assert.True (Play.Until (() => Tackles.instance.tacklesState == Tackles.AIState.Caged, 10));
		Assert.Empty (Host.Errors);
	}

	// The final bosses come one by one, each handed to Tackles; the test ends each but Pierre (until
	// its slam has broken Tackles) and Jean. Tackles' spit stuns Jean, the player touches it, and the
	// win rolls the Ending.
	[Fact]
	public void World8FinalBossesBesideTacklesAndAStunnedFinalJeanTouchedWins ()
	{
		StartWorld (8, ("World8IntroDeath", 0));
		var handed = new List<string> ();
		float since = 0;
		FinalJean jean = null;
		// Each frame notes a newly handed boss and the time; after 2 s it is killed unless it is
		// Final Jean, or Final Pierre before Tackles is Broken.
		Assert.True (Play.Until (() => {
			GameObject boss = Tackles.instance ? Tackles.instance.currentEnemy : null;
			if (boss && handed.LastOrDefault () != boss.name) {
				handed.Add (boss.name);
				since = Host.realTime;
			}
			if (boss && boss.activeSelf && Host.realTime > since + 2 && !boss.GetComponent<FinalJean> ()
				&& (!boss.GetComponent<FinalPierre> () || Tackles.instance.tacklesState == Tackles.AIState.Broken)) {
				boss.GetComponent<Character> ().KillMe ();
			}
			jean = Play.Find<FinalJean> ();
			// Stops once Final Jean exists and is stunned.
			return jean && jean.stunned;
		}, 120));
		Assert.Equal (new[] { "Final Vera", "Final Lyco", "Final John", "Final Pierre", "Final Jean" }, handed.Select (n => n.Replace ("(Clone)", "")));
		Assert.Equal (Tackles.AIState.Broken, Tackles.instance.tacklesState);
		Assert.Contains ("I got hit.", Host.Logs);
		Assert.Contains ("Tackles Spit", Host.Sounds);

		// The stun lasts half a second: the player is put on it.
		LevelManager.instance.player.transform.position = jean.transform.position;
		// Moving the player onto the stunned Jean must kill it within 0.2 s.
		Assert.True (Play.Until (() => jean.dead, 0.2f));
		int score = 0;
		float fade = 0;
		// Score and fade alpha are kept from the last frame that still had a LevelManager; the
		// fade must then have reached full white.
		Assert.True (Play.Until (() => {
			if (LevelManager.instance) {
				score = LevelManager.instance.score;
				fade = LevelManager.instance.white.color.a;
			}
			return Host.SceneName == "Ending";
		}, 10));
		Assert.Equal (1f, fade);
		Host.Step ();
		// The Ending shows the negated score, e.g. a score of 500 must read "FINAL SCORE: -500".
		Assert.Equal ("FINAL SCORE: " + -score, Play.Named ("Final Score").GetComponent<TextMesh> ().text);
		Assert.Equal (9, PlayerPrefs.GetInt ("WorldsUnlocked"));
		// Tackles, rolling, still sends takeDamage to the dead (pooled, inactive) boss it was handed.
		Assert.Empty (Host.Errors.Where (e => e != "SendMessage takeDamage has no receiver!"));
	}

	[Fact]
	public void SandboxKeysSpawnEveryVariantAndEscapeReloads ()
	{
		Play.Start ("Sandbox", ("StartingWorld", 1));
		// Each key is paired with the type its spawn must add; U maps to SmallLyco, as R does.
		var keys = new (KeyCode, Type)[] {
			(KeyCode.Alpha1, typeof (Jean)), (KeyCode.Alpha2, typeof (BigJean)), (KeyCode.Alpha3, typeof (HardcoreJean)),
			(KeyCode.Alpha4, typeof (Pierre)), (KeyCode.Alpha5, typeof (BigPierre)), (KeyCode.Alpha6, typeof (HardcorePierre)),
			(KeyCode.Alpha7, typeof (SmallWajean)), (KeyCode.Alpha8, typeof (BigWajean)), (KeyCode.Alpha9, typeof (HardcoreJohn)),
			(KeyCode.Q, typeof (SmallVera)), (KeyCode.W, typeof (BigVera)), (KeyCode.E, typeof (HardcoreVera)),
			(KeyCode.R, typeof (SmallLyco)), (KeyCode.T, typeof (BigLyco)), (KeyCode.Y, typeof (HardcoreLyco)), (KeyCode.U, typeof (SmallLyco)),
			(KeyCode.I, typeof (MiniPierce)), (KeyCode.O, typeof (BigPierce)), (KeyCode.P, typeof (HardcorePierce)),
			(KeyCode.A, typeof (FinalVera)), (KeyCode.S, typeof (FinalLyco)), (KeyCode.D, typeof (FinalJohn)),
			(KeyCode.F, typeof (FinalPierre)), (KeyCode.G, typeof (FinalJean)),
		};
		foreach (var (key, type) in keys) {
			// A key passes only if exactly one more active object carries the type afterwards.
			int before = Count (type);
			Host.KeyDown (key);
			Host.Step ();
			Host.KeyUp (key);
			Host.Step ();
			Assert.True (Count (type) == before + 1, key + " " + type.Name);
		}
		// The spawner's count must equal the 24 keys pressed.
		Assert.Equal (keys.Length, EnemySpawner.instance.enemyCount);
		Host.KeyDown (KeyCode.Escape);
		Host.Step ();
		Host.Step ();
		// Escape with two frames reloads Sandbox, after which no enemy is active.
		Assert.Equal (new[] { "Sandbox", "Sandbox" }, Host.Scenes);
		Assert.Equal (0, Count (typeof (EnemyBehavior)));
		Assert.Empty (Host.Errors);
	}

	static int Count (Type type)
	{
		// GetComponent by Type also matches derived types, so passing a base type counts objects
		// carrying any subclass.
		return Host.Objects.Count (o => o.activeInHierarchy && o.GetComponent (type) != null);
	}
}
