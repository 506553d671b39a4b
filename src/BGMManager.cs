using UnityEngine;

public class BGMManager : MonoBehaviour 
{

    // Declarations
	public AudioClip[] music;
	public float audioTime;
	public int queuedMusic;
	public int currentMusic;

	private static BGMManager _instance;	// Making this a singleton

	public static BGMManager instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad (gameObject);	// Keep alive during scene switches
	}

	// Use this for initialization
	void Start ()
	{
		if (_instance)
		{
			// The check runs in Start, so a duplicate from a reloaded scene already ran its Awake
			// and survives one frame before being destroyed.
			Destroy (gameObject);	// Ensure Singleton
		} else
		{
			_instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		audioTime = GetComponent<AudioSource> ().time;
		// A track from playOnce turns looping off; looping comes back on while the queued and
		// current tracks match.
		if (queuedMusic == currentMusic && GetComponent<AudioSource> ().loop == false)
		{
			GetComponent<AudioSource> ().loop = true;
		}
	}//end Update

	public void startMusic (int x)
	{
		GetComponent<AudioSource> ().time = 0;
		GetComponent<AudioSource> ().clip = music [x];
		currentMusic = x;
		GetComponent<AudioSource> ().Play ();
	}

	public void playOnce (int x)
	{
		GetComponent<AudioSource> ().loop = false;		//playOnce will play the track once, and return to the base track
		GetComponent<AudioSource> ().time = 0;
		GetComponent<AudioSource> ().PlayOneShot (music [x]);
	}

	public void changeMusic (int x)
	{
		queuedMusic = x;
		if (queuedMusic != currentMusic)
		{
			currentMusic = queuedMusic;
			GetComponent<AudioSource> ().clip = music [x];
			// The new clip starts from the old clip's position, which keeps tracks of the same
			// layout in step.
			GetComponent<AudioSource> ().time = audioTime;
			GetComponent<AudioSource> ().Play ();
		}
	}
}
