using UnityEngine;

/// <summary>
/// The electric ball: flies level in its setGoRight direction and hurts the first Character on
/// hitLayers whose tag is not the shooter's, then goes back to the pool. It moves in FixedUpdate
/// and hits in LateUpdate, so every Update of the frame (FinalJean's stun check) sees it first.
/// </summary>
public class ProjectileBehavior : MonoBehaviour {
	public float speed = 10f;
	public int damage = 1;
	public bool goRight = true;
	public LayerMask hitLayers;
	public string srcTag = "";
	public Transform source;
	protected Vector2 hitboxSize;

	void Start ()
	{
		hitboxSize = GetComponent<BoxCollider2D> ().size;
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

	protected virtual void FixedUpdate ()
	{
		transform.position = new Vector3 (transform.position.x + (goRight ? speed : -speed) * Time.deltaTime, transform.position.y, transform.position.z);
	}

	protected virtual void LateUpdate ()
	{
		Character hit = CheckHit ();
		if (hit) {
			// The player dies of a "fireball"; an enemy's death pays the player as a kill does.
			if (hit.tag == "Player") {
				hit.takeElectricDamage (damage);
			} else {
				hit.takeFriendlyDamage (damage);
			}
			gameObject.SetActive (false);
		} else if (Mathf.Abs (transform.position.x) > 14) {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The Character on hitLayers under the box, unless it carries the shooter's tag.
	/// </summary>
	protected Character CheckHit ()
	{
		Collider2D hit = Physics2D.OverlapArea (new Vector2 (transform.position.x - hitboxSize.x / 2, transform.position.y - hitboxSize.y / 2), new Vector2 (transform.position.x + hitboxSize.x / 2, transform.position.y + hitboxSize.y / 2), hitLayers);
		if (hit && hit.tag != srcTag) {
			return hit.GetComponent<Character> ();
		}
		return null;
	}
}
