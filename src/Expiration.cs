/*
 * Removes its object after expiration seconds. It either schedules Destroy once, or with
 * deactivateOnly restarts a timer on each enable and deactivates the object.
 */
using UnityEngine;

public class Expiration : MonoBehaviour {
	public float expiration = 2f;

	private float expirationTimer;
	public bool deactivateOnly;

	void Awake () {

		if (deactivateOnly) {
			expirationTimer = Time.time;
		} else {
			Object.Destroy(gameObject, expiration);
		}
	}

	void OnEnable ()
	{
		if (deactivateOnly) {
			expirationTimer = Time.time;
		}
	}

	void Update(){
		if (deactivateOnly && expirationTimer + expiration <= Time.time) {
			gameObject.SetActive(false);
		}
	}

	void OnDestroy(){
	}
	
}
