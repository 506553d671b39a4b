using UnityEngine;

/// <summary>
/// The Main Menu's player. There is no LevelManager there and the title enemies find it by tag,
/// so a killed title player goes back to its start with full HP instead of being deactivated.
/// </summary>
public class TitlePlayerBehavior : PlayerBehavior {

	protected Vector3 startPosition;

	protected override void Awake ()
	{
		base.Awake ();
		startPosition = transform.position;
	}

	public override void Die ()
	{
		transform.position = startPosition;
		HP = maxHP;
		Initialize ();
	}
}
