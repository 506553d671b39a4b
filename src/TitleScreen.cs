using UnityEngine;

/// <summary>
/// The Main Menu: receives the commands of its Buttons. worldButtons holds the "World N" buttons,
/// index 0 being World 1; those above WorldsUnlocked are shown disabled.
/// </summary>
public class TitleScreen : MonoBehaviour {
	public GameObject titlePlayer;
	public Button[] worldButtons;

	private static TitleScreen _instance;

	#region Singleton implementation

	public static TitleScreen instance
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
	}

	void Start () {
		for (int i = PlayerPrefs.GetInt("WorldsUnlocked", 1); i < worldButtons.Length; i++) {
			worldButtons[i].disable();
		}
	}

	public void receiveCommand (string command) {
		int world;
		switch (command) {
		case "Play":
			PlayerPrefs.SetInt("StartingWorld", 1);
			Application.LoadLevel("Game");
			break;
		case "High Scores":
			Application.LoadLevel("High Scores");
			break;
		case "Mute SFX":
			SFXManager.instance.mute();
			break;
		case "Mute BGM":
			NewBGMManager.instance.mute();
			break;
		default:
			// "World N" starts world N (9 is arcade mode) once it is unlocked.
			if (command.StartsWith("World ") && int.TryParse(command.Substring(6), out world)
				&& world >= 1 && world <= 9 && world <= PlayerPrefs.GetInt("WorldsUnlocked", 1)) {
				PlayerPrefs.SetInt("StartingWorld", world);
				Application.LoadLevel("Game");
			}
			break;
		}
	}
}
