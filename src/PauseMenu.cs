using UnityEngine;


// Pause Menu
public class PauseMenu : MonoBehaviour {

	public GUISkin skin;
	public GUIStyle style, box, pauseBut;
	public bool showMenu = false;

	private static PauseMenu _instance;

	public GameObject pauseMenu, pauseButton;
	public GameObject soundButtons;
	#region Singleton implementation

	public static PauseMenu instance
	{
		get { return _instance; }
	}

	#endregion
    private float originalWidth = 960f;
	private float originalHeight = 540f;

	public float currentTimescale = 1f;



	protected void Awake ()
	{
		// Singleton Assignment
		if (_instance) {
			Destroy ( this.gameObject ); // Destroy if already exists

		}
		else {
			_instance = this; // Assign instance if not set yet
		}

		if (((float)Screen.width/(float)Screen.height) <= 14f/9f){
            originalWidth = 720f;
            originalHeight = 540f;
        }
	}


	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) {

			// Only allow pausing if player still exists
			if(LevelManager.instance) {
				if(LevelManager.instance.playerIsAlive == true) {
					PauseResume();

				}
			}
			else if(EnemySpawner.instance) {
				PauseResume();
			}
			
		}
	}

	void OnGUI  () {

		// This scales the GUI against the reference size chosen in Awake; for a 1920x1080 screen
		// against 960x540 the scale is 2x2.
		Vector2 ResRatio = new Vector2(Screen.width / originalWidth, Screen.height / originalHeight);

        Matrix4x4 tScale = Matrix4x4.identity;

        tScale.SetTRS (new Vector3 (1, 1, 1), Quaternion.identity, new Vector3 (ResRatio.x, ResRatio.y, 1));

        GUI.matrix = tScale;

        // The matrix is set back to identity straight after, so nothing drawn in between uses the
        // scale.
        GUI.matrix = Matrix4x4.identity;
	}
    
	public void PauseResume() {
		showMenu = !showMenu;
		
		if(showMenu) {
			//Freezes time
			currentTimescale = Time.timeScale;
			Time.timeScale = 0;
			
			//Disables level and enemy scripts
			if (LevelManager.instance) LevelManager.instance.enabled = false;
			if (EnemyManager.instance) EnemyManager.instance.enabled = false;
		}
		else {
			//Enables time
			Time.timeScale = currentTimescale;
			
			//Enables level and enemy scripts
			if (LevelManager.instance) LevelManager.instance.enabled = true;
			if (EnemyManager.instance) EnemyManager.instance.enabled = true;
		}
		#region UI Pausing
		if (pauseMenu) pauseMenu.SetActive(showMenu);
		if (pauseButton) pauseButton.SetActive(!showMenu);
		if (soundButtons) soundButtons.SetActive(showMenu);
		#endregion
	}
	
	public void ShowPauseButton(bool show) {
		if (pauseButton) pauseButton.SetActive(show);
	}
	
	// Pause when app gets switched in and out
	void OnApplicationPause(){
		// As in Update, a scene without LevelManager pauses when it has the EnemySpawner. With
		// LevelManager, pausing happens only mid-run, and not while the intro is showing.
		if(!showMenu && (LevelManager.instance ? LevelManager.instance.playerIsAlive && !LevelManager.instance.showIntro : (bool)EnemySpawner.instance))	{
			PauseResume();
		}
	}
	
	public void receiveCommand(string command) {
		switch (command) {
		case "Pause":
			break;
		case "Play":
			break;
		case "Main Menu":
			break;
		case "Quit":
			break;
		default:
			break;
		}
	}
}
