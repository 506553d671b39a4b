/*
 * Drives whole scenes through Play and Host. Each test starts a scene, optionally with saved
 * prefs, then feeds keys, mouse moves and clicks and advances time. It then checks what the stubs
 * recorded: sprite names, texts, prefs, sounds, GUI items and opened URLs. Most tests end by
 * asserting that Host.Errors stayed empty. ScoreAndFall plays a short run that scores and then
 * dies, so the end-screen and high-score checks have a real score to work with.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 (splash), 2 (Main Menu), 11 (endings), 12 (high scores), 13 (music and sounds) and 16 (sharing).
public class MenuTests
{
	/// <summary>
	/// -1 marks a key that was never written, so an absent pref can be told apart from a stored 0,
	/// as the StartingWorld check after the locked World 2 click needs.
	/// </summary>
	static int Pref (string key)
	{
		return PlayerPrefs.GetInt (key, -1);
	}

	static string Shown (string name)
	{
		// The stub SpriteRenderer only holds the Sprite, so its name tells which image a button or
		// logo shows; an object without a SpriteRenderer throws a NullReferenceException here.
		return Play.Named (name).GetComponent<SpriteRenderer> ().sprite.name;
	}

	static void Jump ()
	{
		// Space is held for exactly one step so the press is seen once, then a second of play
		// passes before the caller looks at Host.Sounds.
		Host.KeyDown (KeyCode.Space);
		Host.Step ();
		Host.KeyUp (KeyCode.Space);
		Host.Run (1);
	}

	static string[] Labels ()
	{
		// Labels come back in the order they were recorded in Host.Gui, which is the order the
		// high-score checks index them by.
		return Host.Gui.Where (g => g.kind == "Label").Select (g => g.text).ToArray ();
	}

	// Walks left into the first Jean, picks up its coin, walks on into the left pit; the end screen is up.
	static int ScoreAndFall ()
	{
		Play.PassIntro ();
		Assert.True (Play.Until (() => Play.Find<Jean> () != null, 5));
		Host.KeyDown (KeyCode.LeftArrow);
		// Walking stops once the kill sound is heard, and the player then stands still until the
		// dropped coin becomes collectible.
		Assert.True (Play.Until (() => Host.Sounds.Contains ("Kill"), 3));
		Host.KeyUp (KeyCode.LeftArrow);
		Assert.True (Play.Until (() => Play.Find<Coin> ().collectible, 3));
		Host.KeyDown (KeyCode.LeftArrow);
		// playerIsAlive turning false marks the fall into the left pit; the end screen's Play
		// Again object must then appear within five seconds.
		Assert.True (Play.Until (() => !LevelManager.instance.playerIsAlive, 3));
		Host.KeyUp (KeyCode.LeftArrow);
		Assert.True (Play.Until (() => Play.Named ("Play Again") != null, 5));
		// The death text has to come from fellStringPool, which shows the run ended by falling.
		Assert.Contains (LevelManager.instance.deathText.text, LevelManager.instance.fellStringPool);
		return LevelManager.instance.score;
	}

	[Fact]
	public void SplashFlashesTheLogoFadesInTheCoverAndLoadsTheMainMenu ()
	{
		Play.Start ("Splash");
		SpriteRenderer cover = Play.Named ("White").GetComponent<SpriteRenderer> ();
		Host.Run (1);
		// One second in, the logo shows its flash frame while the white cover is still fully
		// transparent; 1.4 s later the cover's alpha is above 0.2 and the logo has left that
		// frame.
		Assert.Equal ("Logo Flash 7", Shown ("Logo"));
		Assert.Equal (0f, cover.color.a);
		Host.Run (1.4f);
		Assert.True (cover.color.a > 0.2f);
		Assert.NotEqual ("Logo Flash 7", Shown ("Logo"));
		Assert.True (Play.Until (() => Host.SceneName == "Main Menu", 1));
		Host.Run (1);
		// Host.Scenes lists the loads in order, so the extra second also shows that Main Menu was
		// loaded only once.
		Assert.Equal (new[] { "Splash", "Main Menu" }, Host.Scenes);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndKeepsSavedOnes ()
	{
		string[] keys = { "Lives", "Coins", "WorldsUnlocked", "SessionNumber", "TotalDeaths", "PlaySFX", "PlayBGM", "ArcadeMode" };
		Play.Start ("Main Menu");
		// Defaults in key order: 10 lives, 0 coins, world 1 unlocked, session 1, no deaths, SFX
		// and BGM on, arcade mode off.
		Assert.Equal (new[] { 10, 0, 1, 1, 0, 1, 1, 0 }, keys.Select (Pref));
		Play.Start ("Main Menu", ("Lives", 3), ("WorldsUnlocked", 4), ("SessionNumber", 2), ("PlaySFX", 0));
		// Saved values survive and SessionNumber goes from 2 to 3, so each Main Menu start counts
		// one session; keys that were not given still get their defaults.
		Assert.Equal (new[] { 3, 0, 4, 3, 0, 0, 1, 0 }, keys.Select (Pref));
		// The worlds above WorldsUnlocked are shown disabled.
		Assert.Equal ("World 4 Button", Shown ("World 4"));
		Assert.Equal ("World 5 Button Off", Shown ("World 5"));
		Assert.False (Play.Named ("World 9").GetComponent<Button> ().isActive);
	}

	[Fact]
	public void ButtonsHoverAndADisabledOneSendsNothing ()
	{
		Play.Start ("Main Menu");
		TextMesh text = Play.Named ("High Scores").GetComponent<Button> ().buttonText;
		// The mouse is moved onto the button's world position converted to screen pixels; one step
		// is enough for the hover sprite and the yellow text.
		Host.MouseMove (Host.WorldToScreen (Play.Named ("High Scores").transform.position));
		Host.Step ();
		Assert.Equal ("High Scores Button Hover", Shown ("High Scores"));
		Assert.Equal (Color.yellow, text.color);
		// (10, 530) is a screen point away from the buttons, so the next step restores the plain
		// sprite and white text.
		Host.MouseMove (new Vector2 (10, 530));
		Host.Step ();
		Assert.Equal ("High Scores Button", Shown ("High Scores"));
		Assert.Equal (Color.white, text.color);

		// World 2 is locked: its button neither lights up nor sends, and the command itself is refused.
		Host.MouseMove (Host.WorldToScreen (Play.Named ("World 2").transform.position));
		Host.Step ();
		Assert.Equal ("World 2 Button Off", Shown ("World 2"));
		// Both a click and a direct receiveCommand are tried; after half a second the scene is
		// still Main Menu and StartingWorld is still unset (-1).
		Play.Click ("World 2");
		TitleScreen.instance.receiveCommand ("World 2");
		Host.Run (0.5f);
		Assert.Equal ("Main Menu", Host.SceneName);
		Assert.Equal (-1, Pref ("StartingWorld"));
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData ("Play", 1)]
	[InlineData ("World 3", 3)]
	public void PlayAndWorldButtonsStartTheGameAtTheirWorld (string button, int world)
	{
		// StartingWorld is preset to 2, so the result shows each button writes its own world: Play
		// gives 1, and World 3, the top unlocked world, gives 3.
		Play.Start ("Main Menu", ("WorldsUnlocked", 3), ("StartingWorld", 2));
		Play.Click (button);
		Host.Step ();
		Assert.Equal ("Game", Host.SceneName);
		Assert.Equal (world, Pref ("StartingWorld"));
		// The enemy counter and the "WORLD n-1" caption both start from the chosen world.
		Assert.Equal (world, EnemyManager.instance.enemyCounter);
		Assert.Equal ("WORLD\n" + world + "-1", LevelManager.instance.worldText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TitleEnemiesRunAtThePlayerAndDieOnIt ()
	{
		Play.Start ("Main Menu");
		TitleEnemyManager manager = TitleEnemyManager.instance;
		// One title enemy appears within 3.5 s; once the score turns positive it is exactly 100
		// for the one kill, the enemy count is back to 0 and the player has not moved from (0, -3,
		// 0).
		Assert.True (Play.Until (() => manager.enemyCount == 1, 3.5f));
		Assert.True (Play.Until (() => manager.score > 0, 5));
		Assert.Equal (100, manager.score);
		Assert.Equal (0, manager.enemyCount);
		Assert.Contains ("Kill", Host.Sounds);
		Assert.Equal (new Vector3 (0, -3, 0), Play.Named ("Player").transform.position);
		// One more step lets the dead TitleJean's destroy take effect, since Destroy only
		// completes at the end of the frame.
		Host.Step ();
		Assert.Null (Play.Find<TitleJean> ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void StompedTitlePlayerIsPutBackWhole ()
	{
		Play.Start ("Main Menu");
		GameObject player = Play.Named ("Player");
		Host.KeyDown (KeyCode.RightArrow);
		Host.Run (0.5f);
		Host.KeyUp (KeyCode.RightArrow);
		Host.Step ();
		// Half a second of walking right puts the player near x 3, away from the start position
		// the stomp must restore.
		Assert.Equal (3f, player.transform.position.x, 1);
		// A title runner dropped onto the player, as TitleEnemyManager makes them.
		Object.Instantiate (TitleEnemyManager.instance.enemies [0], player.transform.position + Vector3.up * 3.5f, Quaternion.identity);
		// After the stomp sound the player is still active, back at (0, -3, 0) and with HP 1.
		Assert.True (Play.Until (() => Host.Sounds.Contains ("Stomp"), 1));
		Assert.True (player.activeSelf);
		Assert.Equal (new Vector3 (0, -3, 0), player.transform.position);
		Assert.Equal (1, player.GetComponent<TitlePlayerBehavior> ().HP);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AGamesScoreEntersTheHighScores ()
	{
		// A saved top score of 50 lets the check confirm that the new score goes above it.
		Play.Start ("Main Menu", ("Top0Score", 50));
		Play.Click ("Play");
		int score = ScoreAndFall ();
		Assert.True (score > 50);
		Play.Click ("Main Menu");
		Host.Step ();
		Play.Click ("High Scores");
		Host.Step ();
		Assert.Equal ("High Scores", Host.SceneName);
		// The third slot reads 0 rather than -1, so every top slot has been written by the time
		// High Scores shows.
		Assert.Equal (new[] { score, 50, 0 }, new[] { Pref ("Top0Score"), Pref ("Top1Score"), Pref ("Top2Score") });
		Assert.Equal ("Top 1 : " + score, Labels () [0]);
		Assert.Equal ("Top 2 : 50", Labels () [1]);
		Assert.Empty (Host.Errors);
	}

	// The top ten holds 1000, 900 .. 100: a score goes under the higher ones and pushes the tenth out;
	// one that ties the tenth does not enter.
	[Theory]
	[InlineData (550, "1000 900 800 700 600 550 500 400 300 200")]
	[InlineData (100, "1000 900 800 700 600 500 400 300 200 100")]
	public void HighScoresKeepTheTopTenInOrder (int score, string expected)
	{
		// Ten saved scores, 1000 for Top0Score down to 100 for Top9Score. For 550 the score lands
		// after 600 and 100 drops out; a score of 100 ties the tenth, so the list stays unchanged.
		var tops = Enumerable.Range (0, 10).Select (i => ("Top" + i + "Score", 1000 - 100 * i)).ToArray ();
		Play.Start ("Main Menu", tops);
		Data.instance.scores [1] = score; // where LevelManager stores a Game scene death
		Play.Click ("High Scores");
		Host.Step ();
		Assert.Equal (expected, string.Join (" ", Enumerable.Range (0, 10).Select (i => Pref ("Top" + i + "Score"))));
		// Labels count from "Top 1" while the pref keys start at Top0Score.
		Assert.Equal (expected.Split (' ').Select ((s, i) => "Top " + (i + 1) + " : " + s), Labels ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EachSpawnedEnemyBringsItsMusicLayerInStep ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		// Jean Layer has no clip until the first Jean spawns. It then plays "Jean 0" at the base
		// layer's playback time to one decimal place, and after the kill plus one step its clip is
		// cleared again.
		AudioSource jean = Play.Named ("Jean Layer").GetComponent<AudioSource> ();
		AudioSource bass = Play.Named ("Base Layer").GetComponent<AudioSource> ();
		Assert.Null (jean.clip);
		Play.PassIntro ();
		Assert.True (Play.Until (() => Play.Find<Jean> () != null, 5));
		Assert.Equal ("Jean 0", jean.clip.name);
		Assert.True (jean.isPlaying);
		Assert.Equal (bass.time, jean.time, 1);
		Assert.Contains ("Jean 0", Host.Sounds);
		Host.KeyDown (KeyCode.LeftArrow);
		Assert.True (Play.Until (() => Host.Sounds.Contains ("Kill"), 5));
		Host.Step ();
		Assert.Null (jean.clip);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MuteSfxSilencesSoundsAndIsSavedForTheNextScene ()
	{
		Play.Start ("Main Menu");
		Jump ();
		Assert.Contains ("Jump", Host.Sounds);
		Play.Click ("Mute SFX");
		// Mute SFX writes PlaySFX 0 at once, and the Game scene started afterwards reads it, so
		// its jump makes no sound.
		Assert.Equal (0, Pref ("PlaySFX"));
		Play.Click ("Play");
		Host.Step ();
		Play.PassIntro ();
		Host.Sounds.Clear ();
		Jump ();
		Assert.DoesNotContain ("Jump", Host.Sounds);
		// The pause screen's Mute SFX turns them back on.
		Host.KeyDown (KeyCode.Escape);
		// Escape is held for one step to open the pause screen; its Mute SFX sets PlaySFX back to
		// 1, and Play is clicked there before the next jump.
		Host.Step ();
		Host.KeyUp (KeyCode.Escape);
		Play.Click ("Mute SFX");
		Assert.Equal (1, Pref ("PlaySFX"));
		Play.Click ("Play");
		Jump ();
		Assert.Contains ("Jump", Host.Sounds);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MuteBgmSwitchMutesTheLayersAndShowsTheSavedStateAfterARestart ()
	{
		Play.Start ("Main Menu");
		Assert.Equal ("Music On", Shown ("Mute BGM"));
		// Base 0 reaches Host.Sounds only from an unmuted play, because AudioSource records a play
		// only when mute is off.
		Assert.Contains ("Base 0", Host.Sounds);
		Play.Click ("Mute BGM");
		Assert.Equal ("Music Off", Shown ("Mute BGM"));
		Assert.Equal (0, Pref ("PlayBGM"));
		Assert.All (NewBGMManager.instance.musicLayers, m => Assert.True (m.source.mute));

		// The game started again on the same saved settings.
		Host.Reset ();
		// After Host.Reset the scenes are registered again before Main Menu loads, so only the
		// saved PlayBGM can carry the muted state over.
		Scenes.Register ();
		Host.LoadScene ("Main Menu");
		Host.Step ();
		Assert.Equal ("Music Off", Shown ("Mute BGM"));
		// The base layer plays but stays muted, so no "Base 0" sound is recorded.
		Assert.True (NewBGMManager.instance.musicLayers [0].source.isPlaying);
		Assert.DoesNotContain ("Base 0", Host.Sounds);
		Play.Click ("Mute BGM");
		Assert.Equal ("Music On", Shown ("Mute BGM"));
		Assert.Equal (1, Pref ("PlayBGM"));
		Assert.All (NewBGMManager.instance.musicLayers, m => Assert.False (m.source.mute));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EndingRollsTheWorldsShowsTheScoreAndGoesBack ()
	{
		Play.Start ("Ending", ("Score", 1234));
		// Ending shows the saved score negated (Ending.cs:44-45).
		Assert.Equal ("FINAL SCORE: -1234", Play.Named ("Final Score").GetComponent<TextMesh> ().text);
		// Reaching the ending sets WorldsUnlocked to 9.
		Assert.Equal (9, Pref ("WorldsUnlocked"));
		string[] seen = new string[9];
		for (int i = 0; i < 9; i++) {
			// Once a second, the single active "World" object and the Floor sprite are read
			// together.
			seen [i] = Host.Objects.Single (g => g.activeSelf && g.name.StartsWith ("World ")).name + "/" + Shown ("Floor");
			Host.Run (1);
		}
		// w % 9 turns the ninth entry into "World 0/Floor 0", so the expected order is World 1 to
		// World 8, then World 0.
		Assert.Equal (Enumerable.Range (1, 9).Select (w => "World " + w % 9 + "/Floor " + w % 9), seen);
		// After 7.5 s more the Player object is gone, and Main Menu then shows World 9 unlocked.
		Host.Run (7.5f);
		Assert.Null (Play.Named ("Player"));
		Play.Click ("Main Menu");
		Host.Step ();
		Assert.Equal ("Main Menu", Host.SceneName);
		Assert.True (Play.Named ("World 9").GetComponent<Button> ().isActive);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EndingDemoFadesInAndGoesBack ()
	{
		Play.Start ("Ending Demo");
		SpriteRenderer white = EndingDemo.instance.white;
		// White starts opaque (alpha 1 to one decimal place) and is fully transparent 1.5 s later.
		Assert.Equal (1f, white.color.a, 1);
		Host.Run (1.5f);
		Assert.Equal (0f, white.color.a);
		Play.Click ("Main Menu");
		Host.Step ();
		Assert.Equal ("Main Menu", Host.SceneName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EndScreenSharesTheScoreOnFacebookAndTwitter ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		int score = ScoreAndFall ();
		Play.Click ("Facebook");
		Play.Click ("Twitter");
		// The URLs are decoded so the score text can be found as plain text; exactly two are
		// opened, Facebook first.
		string[] urls = Host.Urls.Select (System.Net.WebUtility.UrlDecode).ToArray ();
		Assert.Equal (2, urls.Length);
		Assert.StartsWith ("https://www.facebook.com/dialog/feed?", urls [0]);
		Assert.StartsWith ("http://twitter.com/intent/tweet?text=", urls [1]);
		Assert.All (urls, u => Assert.Contains ("I took $" + score + " worth", u));
		// The hashtag of the text stays in the query instead of starting a fragment.
		System.Uri facebook = new System.Uri (Host.Urls [0]);
		// Parsed without decoding, the Facebook URL has an empty Fragment, which shows its '#' was
		// escaped, and redirect_uri still follows in the query.
		Assert.Equal ("", facebook.Fragment);
		Assert.Contains ("&redirect_uri=", facebook.Query);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HighScoresShareButtonOpensTheFacebookDialog ()
	{
		Play.Start ("High Scores");
		// GUIScaler's 1024x768 layout scale is still set when the button draws.
		Rect button = Host.Gui.Single (g => g.kind == "Button" && g.text == "Share Score").rect;
		// The 100 x 50 layout button is scaled by the 960 x 540 screen over 1024 x 768: 100 * 960
		// / 1024 = 93.75 wide and 50 * 540 / 768 = 35.156 high.
		Assert.Equal (100 * 960f / 1024, button.width, 3);
		Assert.Equal (50 * 540f / 768, button.height, 3);
		// GUI rects measure y down from the top while Host.Click takes y up from the bottom, so
		// the centre's y is flipped against the 540-pixel screen height.
		Host.Click (new Vector2 (button.x + button.width / 2, 540 - button.y - button.height / 2));
		Host.Step ();
		Assert.Single (Host.Urls);
		Assert.StartsWith ("https://www.facebook.com/dialog/feed?app_id=", Host.Urls [0]);
		// The share name appears in the URL with its spaces written as %20.
		Assert.Contains ("&name=" + Play.Find<FacebookShare> ().Name.Replace (" ", "%20") + "&", Host.Urls [0]);
	}
}
