/*
 * Starts the Game scene at world 1 and checks that no Jean appears before the intro is passed; the
 * first Jean then sits under Enemies at y -3 and moves sideways.
 */
using UnityEngine;
using Xunit;

public class GameStartTests
{
	[Fact]
	public void IntroTouchStartsTheFirstWaveFromThePoolOnTheFloor ()
	{
		Play.Start ("Game", ("StartingWorld", 1));
		Host.Run (4);
		Assert.Null (Play.Find<Jean> ());
		Play.PassIntro ();
		Assert.True (Play.Until (() => Play.Find<Jean> () != null, 6));
		Jean jean = Play.Find<Jean> ();
		Assert.Equal ("Enemies", jean.transform.parent.name);
		float x = jean.transform.position.x;
		Host.Run (1.5f);
		Assert.Equal (-3f, jean.transform.position.y, 2);
		Assert.NotEqual (x, jean.transform.position.x);
		Assert.Empty (Host.Errors);
	}
}
