using UnityEngine;

/// <summary>
/// The player: touch thirds or the arrow keys and Space drive Character's movement; touching an
/// enemy hurts it with damage and each kill raises the combo, which drops back to 1 on landing.
/// Its box is a trigger, so every enemy it overlaps reaches OnTriggerStay2D.
/// </summary>
public class PlayerBehavior : Character {

	protected bool jumpHeld;
	protected bool wasMidair;

	protected override void Start ()
	{
		base.Start ();
		SetCombo (1);
	}

	protected override void Update ()
	{
		int move = 0;
		bool jump = Input.GetKey (KeyCode.Space);
		if (Input.GetKey (KeyCode.LeftArrow)) {
			move = -1;
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			move = 1;
		}
		// A held touch on the left third moves left, on the right third right, in the middle jumps.
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Ended) {
				continue;
			}
			if (touch.position.x < Screen.width / 3f) {
				move = -1;
			} else if (touch.position.x > Screen.width * 2f / 3f) {
				move = 1;
			} else {
				jump = true;
			}
		}
		Move (move < 0 ? "left" : move > 0 ? "right" : "stop");
		if (jump && !jumpHeld) {
			Jump ();
		} else if (!jump && jumpHeld) {
			CancelJump ();
		}
		jumpHeld = jump;

		base.Update ();

		if (wasMidair && !checkMidair ()) {
			SetCombo (1);
		}
		wasMidair = checkMidair ();
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		OnTriggerStay2D (other);
	}

	/// <summary>
	/// An enemy landing on the player has made itself invincible, so it is spared here.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		Character enemy = other.GetComponent<Character> ();
		if (enemy && !enemy.dead && other.GetComponent<EnemyBehavior> ()) {
			enemy.takeDamage (damage);
			if (enemy.dead) {
				UpdateCombo ();
			}
		}
	}

	public void UpdateCombo ()
	{
		if (LevelManager.instance) {
			SetCombo (LevelManager.instance.GetScoreMultiplier () + 1);
		}
	}

	void SetCombo (int combo)
	{
		if (LevelManager.instance) {
			LevelManager.instance.SetScoreMultiplier (combo);
			LevelManager.instance.UpdateUI ();
		}
	}

	/// <summary>
	/// The sign of force is the direction. The boost is external and not held, so landing clears it.
	/// </summary>
	public void GetPunched (float force)
	{
		augmentSpeed (new Vector2 (force, 0), false);
		jumpVelocity = jumpInitVelocity / 2;
		isJumping = true;
	}

	public void GetPunchedUpward (int force)
	{
		jumpVelocity = force;
		isJumping = true;
	}

	/// <summary>
	/// Every damage path ends here; the death is reported once, with the cause KillMe set.
	/// </summary>
	public override void Die ()
	{
		if (!dead && LevelManager.instance) {
			LevelManager.instance.PlayerDead (killer, deathCause);
			LevelManager.instance.PlayDeathFX (transform.position);
		}
		base.Die ();
	}
}
