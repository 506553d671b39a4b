using UnityEngine;

/// <summary>
/// A thrown veggie: held still (or at its holder's local position) until Throw, then it arcs with
/// its own gravity until it lands on the floor (top at y = -4). The first Character on hitLayers
/// whose tag is not the thrower's takes veggie damage. Moves in FixedUpdate and hits in LateUpdate,
/// as ProjectileBehavior does.
/// </summary>
public class VegieBehavior : MonoBehaviour {
	public float speed = 5f;
	public int damage = 1;
	public bool goRight = true;
	public LayerMask hitLayers;
	public string srcTag = "";
	public Transform source;

	public float jumpVelocity;
	public float jumpInitVelocity = 10f;
	public float playerGravity = -20f;
	public bool wasThrown;
	protected Vector2 hitboxSize;

	void Start ()
	{
		hitboxSize = GetComponent<BoxCollider2D> ().size;
	}

	void OnEnable ()
	{
		wasThrown = false;
	}

	public void SetSrcTag (string newTag)
	{
		srcTag = newTag;
	}

	public void setGoRight (bool right)
	{
		goRight = right;
	}

	public void setSource (Transform src)
	{
		source = src;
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

	void FixedUpdate ()
	{
		if (wasThrown) {
			jumpVelocity += playerGravity * Time.deltaTime;
			transform.position = new Vector3 (transform.position.x + (goRight ? speed : -speed) * Time.deltaTime, transform.position.y + jumpVelocity * Time.deltaTime, transform.position.z);
		}
	}

	void LateUpdate ()
	{
		if (!wasThrown) {
			return;
		}
		Collider2D hit = Physics2D.OverlapArea (new Vector2 (transform.position.x - hitboxSize.x / 2, transform.position.y - hitboxSize.y / 2), new Vector2 (transform.position.x + hitboxSize.x / 2, transform.position.y + hitboxSize.y / 2), hitLayers);
		if (hit && hit.tag != srcTag && hit.GetComponent<Character> ()) {
			hit.GetComponent<Character> ().takeVeggieDamage (damage);
			gameObject.SetActive (false);
		} else if (transform.position.y - hitboxSize.y / 2 <= -4 || Mathf.Abs (transform.position.x) > 14) {
			gameObject.SetActive (false);
		}
	}
}
