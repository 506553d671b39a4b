/*
 * Drives the Game and Main Menu scenes frame by frame through the Host and Play helpers, then
 * checks HUD text, movement, kills, coins, deaths, pausing, the pool and the camera against
 * expected numbers. Every test begins with Play.Start, which resets the host and its PlayerPrefs
 * file before loading a scene. The Lm and P shortcuts therefore always reach the managers of the
 * scene just loaded. Input is given as key or touch down, some stepped frames, then up. Most tests
 * end by asserting that the host logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 3 (HUD), 4 (player), 5 (kills), 6 (death), 7 (pause), 15 (camera), the pool and knockback,
// all in the Game scene as the start program builds it.
public class PlayTests
{
	/// <summary>
	/// A property, so each use reads the LevelManager instance of whichever scene Play.Start loaded
	/// last.
	/// </summary>
	static LevelManager Lm { get { return LevelManager.instance; } }
	/// <summary>
	/// Position checks compare x to 3 decimals and treat y == -3 as standing on the floor.
	/// </summary>
	static Transform P { get { return Lm.player.transform; } }

	/// <summary>
	/// Spawns from the ObjectManager pool at z 0, so the object returned may be a reused copy
	/// rather than a new one.
	/// </summary>
	static GameObject Spawn (string name, float x, float y)
	{
		return ObjectManager.instance.Spawn3D (name, new Vector3 (x, y, 0));
	}

	/// <summary>
	/// Holds the key for exactly one stepped frame and releases it on the next, so a handler
	/// reacting to key-down sees it once, e.g. one Escape toggles pause once.
	/// </summary>
	static void Press (KeyCode key)
	{
		Host.KeyDown (key);
		Host.Step ();
		Host.KeyUp (key);
		Host.Step ();
	}

	// Holds Space for hold seconds; the highest y the player reached in 1.5 s.
	static float Jump (float hold)
	{
		// Starting from the current height means a jump that never rises returns the starting y.
		float top = P.position.y;
		Host.KeyDown (KeyCode.Space);
		for (int f = 0; f < 90; f++) {
			// At 60 frames a second Space is released on frame hold*60: hold 0.1 releases on frame
			// 6, and hold 1.49 on frame 89, the last of the 90.
			if (f == (int)(hold * 60)) {
				Host.KeyUp (KeyCode.Space);
			}
			Host.Step ();
			top = Mathf.Max (top, P.position.y);
		}
		return top;
	}

	[Fact]
	public void HudCountsKillsCashAndWaves ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Play.PassIntro ();
		// A fresh game shows zero kills and cash, world 1-1 and combo x1.
		Assert.Equal ("JEAN\nx0 CASH\n$0 WORLD\n1-1 COMBO\nx1", Hud ());
		Assert.True (Play.Until (() => Play.Find<Jean> () != null, 6));
		// Run at the first Jean and touch it.
		Host.KeyDown (KeyCode.LeftArrow);
		// Touching the Jean kills it, so the kill count reads x1 and the combo has risen to x2.
		Assert.True (Play.Until (() => Lm.jeanText.text == "JEAN\nx1", 4));
		Host.KeyUp (KeyCode.LeftArrow);
		Assert.Equal ("COMBO\nx2", Lm.comboText.text);
		// Step onto the coin where the Jean died.
		Host.Run (0.3f);
		Host.KeyDown (KeyCode.LeftArrow);
		Host.Run (0.15f);
		Host.KeyUp (KeyCode.LeftArrow);
		Assert.True (Play.Until (() => Lm.cashText.text == "CASH\n$100", 3));
		// One kill here is enough for the world text to move on to 1-2.
		Assert.True (Play.Until (() => Lm.worldText.text == "WORLD\n1-2", 3));
		Assert.True (Lm.playerIsAlive);
		Assert.Empty (Host.Errors);
	}

	static string Hud ()
	{
		// Order is kills, cash, world, combo; each text keeps its own newline, so only the joins
		// between fields are spaces.
		return string.Join (" ", new[] { Lm.jeanText, Lm.cashText, Lm.worldText, Lm.comboText }.Select (t => t.text));
	}

	[Fact]
	public void KeysAndTouchThirdsMoveAndJumpThePlayerOnTheFloor ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Host.KeyDown (KeyCode.RightArrow);
		Host.Run (0.5f);
		Host.KeyUp (KeyCode.RightArrow);
		Host.Step ();
		float x = P.position.x;
		// Half a second of RightArrow must carry the player 2.5 to 3.5 units from the start.
		Assert.InRange (x, 2.5f, 3.5f);
		Host.Run (0.3f);
		// Once the key is up the player stands still: x is unchanged to 3 decimals 0.3 s later.
		Assert.Equal (x, P.position.x, 3);
		// Touches at x 100 and 860 fall in the left and right thirds; each half-second touch must
		// move about as far as the key did.
		foreach (float sx in new[] { 100f, 860f }) {
			Host.TouchBegin (1, new Vector2 (sx, 270));
			Host.Run (0.5f);
			Host.TouchEnd (1);
			Host.Step ();
			float moved = P.position.x - x;
			// Negating moved for a left touch lets one range cover both directions, e.g. 3 units
			// left gives moved -3, checked as 3.
			Assert.InRange (sx < 480 ? -moved : moved, 2.5f, 3.5f);
			x = P.position.x;
		}
		// A touch at the centre, x 480, jumps: after 0.3 s the player must be above -1, well off
		// the floor at -3.
		Host.TouchBegin (1, new Vector2 (480, 270));
		Host.Run (0.3f);
		Assert.True (P.position.y > -1);
		Host.TouchEnd (1);
		Host.Run (1);
		// A second later it has landed on -3 without drifting sideways.
		Assert.Equal (-3f, P.position.y);
		Assert.Equal (x, P.position.x, 3);
		// Letting go of Space early cuts the jump short; both land on the floor.
		float full = Jump (1.49f);
		Assert.Equal (-3f, P.position.y);
		float cut = Jump (0.1f);
		Assert.Equal (-3f, P.position.y);
		// The cut jump must peak at least 1.5 units below the full one, which must clear 0.5; both
		// heights go in the failure message.
		Assert.True (full > 0.5f && cut < full - 1.5f, full + " " + cut);
		Assert.Contains ("Jump", Host.Sounds);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TitlePlayerStopsAtTheWall ()
	{
		Play.Start ("Main Menu");
		Transform p = Play.Find<TitlePlayerBehavior> ().transform;
		Host.KeyDown (KeyCode.RightArrow);
		Host.Run (3);
		float x = p.position.x;
		Host.Run (0.5f);
		Assert.Equal (x, p.position.x, 3);
		// After walking right for 3 s the title player must not move in a further 0.5 s, and it
		// must rest between x 13 and 13.5 on the floor.
		Assert.InRange (x, 13f, 13.5f);
		Assert.Equal (-3f, p.position.y);
	}

	[Fact]
	public void TouchKillPaysScoreTimesComboInCoinsWithFlashWordAndCombo ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		// A Big Jean spawned just above the player's start touches it on the first frame.
		Spawn ("Big Jean", 0, -2.5f);
		Host.Step ();
		Assert.Equal ("JEAN\nx1", Lm.jeanText.text);
		Assert.Equal ("COMBO\nx2", Lm.comboText.text);
		// The kill freezes time: timeScale is still 0 with the flash shown after 0.2 s, and is
		// back to 1 with the flash hidden by 0.3 s.
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Lm.flash.activeSelf);
		Host.Run (0.2f);
		Assert.Equal (0f, Time.timeScale);
		Host.Run (0.1f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Lm.flash.activeSelf);
		// The kill word must be a killWordPool entry prefixed by the combo line "COMBO x2" and a
		// newline.
		Assert.Contains (Play.Named ("Kill Word(Clone)").GetComponent<Text> ().text, Lm.killWordPool.Select (w => "COMBO x2\n" + w));
		// 200 x 1 is two gold coins; they land and the player standing there collects them.
		Assert.Equal (new[] { 100, 100 }, Host.Objects.Where (o => o.activeSelf && o.GetComponent<Coin> ()).Select (o => o.GetComponent<Coin> ().worth));
		Assert.True (Play.Until (() => Lm.cashText.text == "CASH\n$200", 2));
		Assert.Contains ("Gold Coin Pickup", Host.Sounds);
		// Collected coins bounce once and go back to the pool.
		Assert.True (Play.Until (() => Play.All<Coin> ().Length == 0, 2));
		// In the air a Jean's 100 pays x2 and the combo goes to 3; landing puts it back to 1.
		Host.KeyDown (KeyCode.Space);
		Host.Run (0.2f);
		Spawn ("Jean", P.position.x, P.position.y);
		Host.Step ();
		Assert.Equal ("COMBO\nx3", Lm.comboText.text);
		// They come back from it not collectible until they land.
		Assert.Equal (2, Play.All<Coin> ().Length);
		Assert.All (Play.All<Coin> (), c => Assert.False (c.collectible));
		Host.KeyUp (KeyCode.Space);
		// Releasing Space lets the player land where the coins fall; 100 at x2 is 200 more, making
		// $400, and landing resets the combo to x1.
		Assert.True (Play.Until (() => Lm.cashText.text == "CASH\n$400", 3));
		Assert.Equal ("COMBO\nx1", Lm.comboText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PitKillRaisesComboAndEscapedEnemiesAreCounted ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		// Spawned below the floor, this Jean drops into the pit and must be inactive within 0.5 s
		// with cause "fall".
		GameObject fell = Spawn ("Jean", 9.625f, -4.2f);
		Host.Run (0.5f);
		Assert.False (fell.activeSelf);
		Assert.Equal ("fall", fell.GetComponent<EnemyBehavior> ().causeOfDeath);
		Assert.Contains ("Fall", Host.Sounds);
		// A pit kill counts like a touch kill, and cash is already $100 though the player never
		// moved.
		Assert.Equal ("JEAN\nx1 CASH\n$100 WORLD\n1-1 COMBO\nx2", Hud ());
		GameObject ran = Spawn ("Jean", 13.5f, -3);
		// A Jean spawned at x 13.5 leaves within 2 s; numEscaped counts it while the HUD stays
		// unchanged, so an escape neither pays nor counts as a kill.
		Assert.True (Play.Until (() => !ran.activeSelf, 2));
		Assert.Equal (1, Lm.numEscaped);
		Assert.Equal ("JEAN\nx1 CASH\n$100 WORLD\n1-1 COMBO\nx2", Hud ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PoolReusesAReturnedCopyAndGrowsByOneWhenAllAreOut ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		GameObject a = Spawn ("Big Jean", -5, -2.5f);
		Transform group = a.transform.parent;
		// Pooled enemies share the Enemies parent; n is its child count before any growth.
		int n = group.childCount;
		Assert.Equal ("Enemies", group.name);
		// Die deactivates the copy, so the next spawn of the same name must hand back that same
		// object.
		a.GetComponent<Character> ().Die ();
		Assert.False (a.activeSelf);
		Assert.Same (a, Spawn ("Big Jean", -5, -2.5f));
		// With a in use again and no copy free, a second spawn must add exactly one new child
		// under the same parent, making n + 1.
		GameObject b = Spawn ("Big Jean", 5, -2.5f);
		Assert.NotSame (a, b);
		Assert.True (a.activeSelf && b.activeSelf);
		Assert.Same (group, b.transform.parent);
		Assert.Equal (n + 1, group.childCount);
		Host.Step ();
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData ("stomp")]
	[InlineData ("fall")]
	[InlineData ("fireball")]
	[InlineData ("veggie")]
	public void EachDeathShowsItsCauseSavesScoresAndShowsTheEndScreen (string cause)
	{
		// TotalDeaths starts at 4 so the death can be seen to raise it to 5.
		Play.Start ("Game", ("StartingWorld", 1), ("TotalDeaths", 4));
		PlayerBehavior pb = Lm.player.GetComponent<PlayerBehavior> ();
		// 300 points before dying; with no HighScore set, it must become the saved high score.
		Lm.AddScore (300);
		// Each branch brings about one cause: a Jean dropped onto the player, walking right into
		// the pit, electric damage or veggie damage.
		if (cause == "stomp") {
			Spawn ("Jean", -0.5f, -0.5f);
		} else if (cause == "fall") {
			Host.KeyDown (KeyCode.RightArrow);
		} else if (cause == "fireball") {
			pb.takeElectricDamage (1);
		} else {
			pb.takeVeggieDamage (1);
		}
		Assert.True (Play.Until (() => !Lm.playerIsAlive, 3));
		// Each cause has its own text pool and colour; the death text and its shadow must match
		// the pair for the cause under test.
		var (pool, colour) = cause == "stomp" ? (Lm.stompStringPool, Lm.stompColor) : cause == "fall" ? (Lm.fellStringPool, Lm.fellColor)
			: cause == "fireball" ? (Lm.elecballStringPool, Lm.elecballColor) : (Lm.veggieStringPool, Lm.veggieColor);
		Assert.Equal (cause, Lm.deathCause);
		Assert.Contains (Lm.deathText.text, pool);
		Assert.Equal (colour, Lm.deathText.color);
		Assert.Equal (Lm.deathText.text, Lm.deathTextShadow.text);
		Assert.False (Lm.player.activeSelf);
		Assert.Equal (300, PlayerPrefs.GetInt ("HighScore"));
		Assert.Equal (5, PlayerPrefs.GetInt ("TotalDeaths"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SessionDeaths"));
		Assert.Equal (1, PlayerPrefs.GetInt ("PlayerDeaths"));
		Assert.True (Lm.endingScreen.activeSelf);
		// Play Again is hidden at death and must be showing 2.5 s later.
		Assert.False (Lm.playAgainButton.activeSelf);
		Host.Run (0.5f);
		// A dead player cannot pause.
		Press (KeyCode.Escape);
		// timeScale staying 1 shows Escape did not pause.
		Assert.Equal (1f, Time.timeScale);
		Host.Run (2);
		Assert.True (Lm.playAgainButton.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlayAgainReloadsTheSameWorldAndMainMenuLoadsTheMenu ()
	{
		// World 3 with a high score of 1000 above the 300 scored, so HighScore must stay 1000
		// while Score records 300.
		Play.Start ("Game", ("StartingWorld", 3), ("HighScore", 1000));
		Lm.AddScore (300);
		Lm.player.GetComponent<PlayerBehavior> ().takeDamage (1);
		Host.Run (2.5f);
		Assert.Equal (1000, PlayerPrefs.GetInt ("HighScore"));
		Assert.Equal (300, PlayerPrefs.GetInt ("Score"));
		Play.Click ("Play Again");
		Host.Step ();
		// Play Again reloads Game, so the host records the scene twice and the HUD restarts at
		// world 3-1 with zeroes.
		Assert.Equal (new[] { "Game", "Game" }, Host.Scenes);
		Assert.Equal (3, PlayerPrefs.GetInt ("StartingWorld"));
		Assert.Equal ("JEAN\nx0 CASH\n$0 WORLD\n3-1 COMBO\nx1", Hud ());
		Lm.player.GetComponent<PlayerBehavior> ().takeDamage (1);
		Host.Run (0.5f);
		Play.Click ("Main Menu");
		Host.Step ();
		Assert.Equal ("Main Menu", Host.Scenes.Last ());
		// Leaving for the menu must leave time running at normal speed.
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PunchesThrowThePlayerSidewaysWithAHopAndUpward ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		// GetPunched with -8 throws the player left: after 0.2 s it is left of -1 and above the
		// floor.
		Lm.player.SendMessage ("GetPunched", -8f);
		Host.Run (0.2f);
		Assert.True (P.position.x < -1 && P.position.y > -2.5f);
		Host.Run (0.5f);
		float x = P.position.x;
		// It comes to rest 2.5 to 4.5 units left and then no longer slides.
		Assert.InRange (x, -4.5f, -2.5f);
		Host.Run (0.3f);
		Assert.Equal (x, P.position.x, 3);
		Assert.Equal (-3f, P.position.y);
		// GetPunchedUpward with 40 must send it above y 10 within 0.5 s, then back to the floor at
		// the same x after 2 s more.
		Lm.player.SendMessage ("GetPunchedUpward", 40);
		Host.Run (0.5f);
		Assert.True (P.position.y > 10);
		Host.Run (2);
		Assert.Equal (-3f, P.position.y);
		Assert.Equal (x, P.position.x, 3);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EscapeAndThePauseButtonFreezeAndResumeTimeAndTheManagers ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Play.PassIntro ();
		Assert.True (Play.Until (() => Play.Find<Jean> () != null, 6));
		Transform jean = Play.Find<Jean> ().transform;
		// The same checks run twice: pausing and resuming by Escape first, then by the Pause and
		// Play buttons.
		foreach (bool byKey in new[] { true, false }) {
			if (byKey) {
				Press (KeyCode.Escape);
			} else {
				Play.Click ("Pause");
			}
			Vector3 at = jean.position;
			Host.Run (0.5f);
			Assert.Equal (0f, Time.timeScale);
			// Pausing disables both managers as well as stopping time, and the Pause button is
			// hidden while the Pause Screen shows.
			Assert.False (Lm.enabled || EnemyManager.instance.enabled);
			Assert.NotNull (Play.Named ("Pause Screen"));
			Assert.Null (Play.Named ("Pause"));
			// The Jean must not have moved during half a second of paused frames.
			Assert.Equal (at, jean.position);
			if (byKey) {
				Press (KeyCode.Escape);
			} else {
				Play.Click ("Play");
			}
			Assert.Equal (1f, Time.timeScale);
			Assert.True (Lm.enabled && EnemyManager.instance.enabled);
			Assert.Null (Play.Named ("Pause Screen"));
			Host.Run (0.1f);
			// After resuming, 0.1 s is enough for it to move again.
			Assert.NotEqual (at, jean.position);
		}
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void CameraFollowsThePlayerWithinBoundsShakesOnAKillAndTheMarkerFollows ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Transform cam = Camera.main.transform;
		Host.KeyDown (KeyCode.RightArrow);
		Host.Run (0.25f);
		// While the player runs right, the camera x is its x plus 0.002 and the camera y holds at
		// 0.625.
		Assert.Equal (P.position.x + 0.002f, cam.position.x, 3);
		Assert.Equal (0.625f, cam.position.y, 3);
		Host.Run (0.75f);
		Host.KeyUp (KeyCode.RightArrow);
		Host.Step ();
		// After a second of running, the camera has stopped at its bound of x 3.02.
		Assert.Equal (3.02f, cam.position.x, 3);
		// Target shows the marker; after a short walk it must sit exactly on the player with its
		// sprite enabled.
		FollowTarget.instance.Target ();
		Host.KeyDown (KeyCode.LeftArrow);
		Host.Run (0.2f);
		Host.KeyUp (KeyCode.LeftArrow);
		Host.Step ();
		Assert.Equal (P.position, FollowTarget.instance.transform.position);
		Assert.True (FollowTarget.instance.sprt.enabled);
		Spawn ("Jean", P.position.x, P.position.y);
		// A kill at the player's spot starts the shake; the 0.3 s wait outlasts the kill freeze
		// seen in the touch-kill test.
		Host.Run (0.3f);
		float shake = 0;
		// Over 15 frames, the largest summed offset from the resting position (3.02, 0.625) must
		// exceed 0.05.
		for (int f = 0; f < 15; f++) {
			Host.Step ();
			shake = Mathf.Max (shake, Mathf.Abs (cam.position.x - 3.02f) + Mathf.Abs (cam.position.y - 0.625f));
		}
		Assert.True (shake > 0.05f, "shake " + shake);
		Host.Run (1);
		// A second later the camera must be back at rest.
		Assert.Equal (3.02f, cam.position.x, 3);
		Assert.Equal (0.625f, cam.position.y, 3);
		Assert.Empty (Host.Errors);
	}
}
