/*
 * Plays layered background music. Each MusicList holds one AudioSource and its clips under an
 * enemy name, and NewBGMManager forwards changeMusic and stopMusic to every layer with a matching
 * name. Newly started clips begin at audioTime, which Update copies from the first layer so that
 * all layers stay in step. The mute choice is read from and saved to the PlayBGM key in
 * PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class MusicList {
	public string enemyName;
	/// <summary>
	/// -1 means no clip; requesting the index that is already playing does nothing.
	/// </summary>
	private int currentMusic = -1;
	private int queuedMusic;
	public AudioSource source;
	public AudioClip[] track;


	void Update() {
		if(queuedMusic == currentMusic && !source.loop) {
			source.loop = true;
		}
	}

	public void changeMusic(int x) {
		queuedMusic = x;
		if(x != -1) {
			// An index past the end of track is ignored, and the old clip keeps playing.
			if(queuedMusic != currentMusic && x < track.Length) {
				currentMusic = queuedMusic;
				source.clip = track[x];
				// Starting at the base layer's time lines the new clip up with the other layers.
				source.time = NewBGMManager.instance.audioTime;
				source.loop = true;
				source.Play();
			}
		}
		else {
			currentMusic = -1;
			source.clip = null;
		}
	}
}

public class NewBGMManager:MonoBehaviour {
	public MusicList[] musicLayers;
	public bool isMuted;
	public float audioTime;
    public int queuedMusic;
    public int currentMusic;
    public Switch BGMSwitch;

	private static NewBGMManager _instance;

	
	#region Singleton implementation
	
	public static NewBGMManager instance
	{
		get { return _instance; }
	}
	
	#endregion
	
	void Awake() {		
	}
	
	void Start() {
		// Singleton Assignment
		if (_instance) {
			Destroy ( this.gameObject ); // Destroy if already exists
		}
		else {
			_instance = this; // Assign instance if not set yet
		}

		if(PlayerPrefs.GetInt("PlayBGM", 1) == 1) {
            if (BGMSwitch)   BGMSwitch.enable();

			foreach(MusicList m in musicLayers) {
				m.source.mute = false;
			}
			isMuted = false;
		}
		else {
            if (BGMSwitch)   BGMSwitch.disable();

			foreach(MusicList m in musicLayers) {
				m.source.mute = true;
			}
			isMuted = true;
		}

		resetMusicTime();
	}
	
	void Update() {
		// Layer 0 is the timing reference, so musicLayers needs at least one entry.
		audioTime = musicLayers[0].source.time;
	}
	
	public void changeMusic(string enemy, int type) {
		foreach(MusicList m in musicLayers) {
			if(m.enemyName == enemy) {
				if(enemy == "Base") {
					// For the Base layer, types 2 and 3 rewind the base track to 0 before
					// switching.
					if(type == 2 || type == 3) {
						musicLayers[0].source.time = 0;
						audioTime = 0;
					}
				}
				m.changeMusic(type);
			}
		}
	}

	public void stopMusic(string enemy) {
		foreach(MusicList m in musicLayers) {
			if(m.enemyName == enemy) {
				musicLayers[0].source.time = 0;
				audioTime = 0;
				m.changeMusic(-1);
			}
		}
	}
	
	public void resetMusicTime() { //Allows tracks within audiosources to return to 0:00
		foreach(MusicList m in musicLayers) {
			m.source.Stop();
			m.source.Play();
		}
	}

	public void resetAllMusic() {
		foreach(MusicList m in musicLayers) {
			if(m.enemyName != "Base") {
				m.changeMusic(-1);
			}
		}
	}

	public void playWarningSound() {
		changeMusic("Base",2);
	}

	/// <summary>
	/// Flips mute on every layer and saves the choice, which Start reads back.
	/// </summary>
	public void mute() {
		if(isMuted) {
			foreach(MusicList m in musicLayers) {
				m.source.mute = false;
			}
			isMuted = false;
			PlayerPrefs.SetInt("PlayBGM",1);
		}
		else {
			foreach(MusicList m in musicLayers) {
				m.source.mute = true;
			}
			isMuted = true;
			PlayerPrefs.SetInt("PlayBGM",0);
		}
	}
}
