/*
 * Plays a death effect with Character's jump arc. It launches upward on every enable, and its
 * Update skips the wall and floor probes, so nothing here stops its fall. KillMe sets its
 * horizontal direction through Move.
 */
using UnityEngine;

public class DeathAnimation : Character
{
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Jump ();
	}

	protected override void Update ()
	{
		if (isFalling) {
			if (jumpVelocity < 0 && isJumping) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}
			jumpVelocity += playerGravity * Time.deltaTime;
			if (jumpVelocity < -jumpInitVelocity) {
				jumpVelocity = -jumpInitVelocity;
			}
		}
		//jump if accuring
		else if (isJumping) {
			
			jumpVelocity += playerGravity * Time.deltaTime;
			if (jumpVelocity < 0) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}
			
		}

		newVel = new Vector2 (Move (movement), jumpVelocity + totalSpeed ('y'));
		GetComponent<Rigidbody2D>().velocity = newVel;
	}

	/// <summary>
	/// Skips the grounded check and the jump sound, so it always launches.
	/// </summary>
	public override void Jump ()
	{
		jumpUp = true;
		isJumping = true;
		jumpVelocity = jumpInitVelocity;
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();
	}
}
