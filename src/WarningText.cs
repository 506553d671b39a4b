using UnityEngine;

/// <summary>
/// The boss warning. Restart shows it for duration seconds from now; when the time is up it hides
/// its object again, so it starts hidden after its first frame.
/// </summary>
public class WarningText : MonoBehaviour {
	public float duration = 3f;

	private float endTime;

	void Update () {
		if (Time.time >= endTime) {
			gameObject.SetActive (false);
		}
	}

	public void Restart () {
		endTime = Time.time + duration;
		gameObject.SetActive (true);
	}
}
