using UnityEngine;

/// <summary>
/// A thrown veggie: held still (or at its holder's local position) until Throw, then it arcs with
/// its own gravity until it lands on the floor (top at y = -4). The first Character on hitLayers
/// whose tag is not the thrower's takes veggie damage.
/// </summary>
public class VegieBehavior : ProjectileBehavior {
	public float jumpVelocity;
	public float jumpInitVelocity = 10f;
	public float playerGravity = -20f;
	public bool wasThrown;

	void OnEnable ()
	{
		wasThrown = false;
	}

	public void SetSpeed (float newSpeed)
	{
		speed = newSpeed;
	}

	/// <summary>
	/// Nothing moves an unthrown veggie, so it keeps this place on its holder until Throw.
	/// </summary>
	public void SetOrigLocalPos (Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void Throw ()
	{
		wasThrown = true;
		jumpVelocity = jumpInitVelocity;
	}

	protected override void FixedUpdate ()
	{
		if (wasThrown) {
			jumpVelocity += playerGravity * Time.deltaTime;
			transform.position = new Vector3 (transform.position.x + (goRight ? speed : -speed) * Time.deltaTime, transform.position.y + jumpVelocity * Time.deltaTime, transform.position.z);
		}
	}

	protected override void LateUpdate ()
	{
		if (!wasThrown) {
			return;
		}
		Character hit = CheckHit ();
		if (hit) {
			hit.takeVeggieDamage (damage);
			gameObject.SetActive (false);
		} else if (transform.position.y - hitboxSize.y / 2 <= -4 || Mathf.Abs (transform.position.x) > 14) {
			gameObject.SetActive (false);
		}
	}
}
