/*
 * Keeps a single Data object alive across scene loads, holding one score per scene, and clears the
 * scores whenever scene 0 loads.
 */
using UnityEngine;

public class Data : MonoBehaviour {
	private static Data _instance;
	public static Data instance{
		get{ return _instance;}
	}

	public int[] scores;


	// Use this for initialization
	void Start () {
		
		if (_instance) {
			Destroy(this.gameObject);
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		// One slot fewer than scenes: 5 scenes give 4 slots.
		scores = new int[Application.levelCount - 1 ];
	}

	void OnLevelWasLoaded (int level)
	{
		if (level == 0) {
			Reset ();
		}
	}

	public void Reset ()
	{
		for (int i = 0; i < scores.Length; i++) {
			scores[i] = 0;
		}
	}
	
	public int GetTotalScore ()
	{
		int sum = 0;
		foreach (int x in scores) {
			sum += x;
		}
		return sum;
	}
}
