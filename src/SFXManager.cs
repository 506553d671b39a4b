using UnityEngine;

/// <summary>
/// Plays the named sound effects through source. Like NewBGMManager, each scene holds its own; the
/// mute choice is kept in PlaySFX (1 on, 0 off) and read back when one starts.
/// </summary>
public class SFXManager : MonoBehaviour {
	public AudioClip[] clips;
	public AudioSource source;
	public bool isMuted;

	private static SFXManager _instance;

	#region Singleton implementation

	public static SFXManager instance
	{
		get { return _instance; }
	}

	#endregion

	void Awake () {
		// Singleton Assignment
		if (_instance) {
			Destroy ( this.gameObject ); // Destroy if already exists
		}
		else {
			_instance = this; // Assign instance if not set yet
		}

		isMuted = PlayerPrefs.GetInt("PlaySFX", 1) == 0;
	}

	/// <summary>
	/// Plays the clip named id once; an unknown id plays nothing.
	/// </summary>
	public void playSound (string id) {
		if (!isMuted) {
			foreach (AudioClip clip in clips) {
				if (clip.name == id) {
					source.PlayOneShot (clip);
					return;
				}
			}
		}
	}

	public void mute () {
		isMuted = !isMuted;
		PlayerPrefs.SetInt("PlaySFX", isMuted ? 0 : 1);
	}
}
