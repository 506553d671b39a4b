/*
 * Runs one game scene's state as a scene-wide singleton. It keeps the score, kill count and combo
 * multiplier, writes them into the HUD texts, plays short freeze effects on hits and kills, and
 * handles death, victory and the end screens. Start holds EnemyManager and PauseMenu disabled
 * until the first touch in Update dismisses the intro. The death overloads save score and high
 * score to PlayerPrefs and start ShowEnd, which reveals an end screen and later the play-again
 * button. String commands passed to receiveCommand pause, reload the scene, share the score or
 * toggle sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using System.Collections;


public class LevelManager : MonoBehaviour {

	public GameObject player;
	public int score;
	public int scoreMultiplier;
	public GUISkin mainSkin;

	/// <summary>
	/// Set by the first Awake to run; a later copy destroys its GameObject, so instance returns the
	/// first LevelManager that woke.
	/// </summary>
	private static LevelManager _instance;
	private int killCount;
	private int deathCount;
	public int lives = 3;

	private int[] scores;

	/// <summary>
	/// Counts colliders tagged Enemy that leave this object's trigger, in OnTriggerExit2D.
	/// </summary>
	public int numEscaped = 0;
    private int highScore = 0;
    private bool isHighScore = false;

	public TextMesh jeanScore, tacklesShare, dailyBonus, totalPay, lowestScore, jeanBetaScore, lowestBetaScore;

	public bool showIntro = false;
	public bool showUI = true;
	public GameObject intro; public GameObject endingScreen;
	public GameObject playAgainButton;
	public GameObject betaEndScreen;
	public float sessionStart, tutorialEnd, sessionEnd;
	public string deathCause = "";

    /// <summary>
    /// Seconds ShowEnd waits before showing the play-again button, and also after the world 8
    /// background flicker.
    /// </summary>
    public float postdeathTime = 2f;

	private bool twitterShared, fbShared;

	public bool playerIsAlive = true;

	public Button playButton;
	public Button getLivesButton;

	public float switchTimer;
    public float switchDuration = 2f;

	public TextMesh livesText, watchAdText, nextLifeText, maxLivesText;
	public SpriteRenderer white;
    public Coin[] coins;

	public Text jeanText;
	public Text cashText;
	public Text worldText;
	public Text comboText;

    public GameObject killWord;
    public string[] killWordPool = new string[] {"KILL!", "#REKT", "PWND"};
    /// <summary>
    /// Saved by PlayDeathFX and PlayKillFX so that StopKillFX can spawn the kill word there once
    /// the freeze ends.
    /// </summary>
    private Vector3 killPos;

    public GameObject flash;
    public GameObject hitstar;

    public Text deathText;
    public Text deathTextShadow;

    public string[] stompStringPool = new string[] { "YOU DIED", "STOMPED", "KETCHUP'D" };
    public string[] elecballStringPool = new string[] { "SHOCKED", "ZAP!", "COOKED" };
    public string[] veggieStringPool = new string[] { "VEGGIE'D", "SQUASHED" };
    public string[] fellStringPool = new string[] { "YOU FELL", "AAAAAA", "a" };

    public Color stompColor;
    public Color elecballColor;
    public Color veggieColor;
    public Color fellColor;

    /// <summary>
    /// Set by ShowEnd; once it is true and the player is dead, UpdateUI stops rewriting the HUD.
    /// </summary>
    public bool ShowEndscreen;

    private float originalWidth = 960f;
    private float originalHeight = 540f;


	#region Singleton implementation

	public static LevelManager instance
	{
		get { return _instance; }
	}

	#endregion

    #region Kill Function

    public string GetRandomKillWord()
    {
        // With int arguments Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can come out.
        return killWordPool[Mathf.FloorToInt(Random.Range(0, killWordPool.Length))];
    }

    public void SpawnKillWord (Vector3 deathPos)
    {
        // Fetches an instance by prefab name from ObjectManager, where Start registers the
        // killWord prefab.
        Text killWordChild = ObjectManager.instance.Spawn2D(killWord.name, deathPos).GetComponent<Text>();

        if (GetScoreMultiplier() > 1)
        {
            // Each combo step halves the blink interval: multiplier 3 divides it by 2^2 = 4.
            killWordChild.GetComponent<ScoreText>().blinkInterval /= Mathf.Pow(2, (GetScoreMultiplier() - 1));
            killWordChild.text = "COMBO x" + GetScoreMultiplier() + "\n" + GetRandomKillWord();
        }
        else
        {
            // With multiplier 1 this divides by 2^0 = 1 and leaves the interval unchanged; with 0
            // it divides by 0.5 and doubles it.
            killWordChild.GetComponent<ScoreText>().blinkInterval /= Mathf.Pow(2, (GetScoreMultiplier() - 1));
            killWordChild.text = GetRandomKillWord();
        }
    }

    public Coin SpawnCoin(int index, Vector3 pos)
    {
        // index picks the coin prefab; Start registers coins 0, 1 and 2 with ObjectManager.
        return ObjectManager.instance.Spawn2D(coins[index].name, pos).GetComponent<Coin>();
    }


    
    #endregion        

	protected void Awake ()
	{
		// Singleton Assignment
		if (_instance) {
			// Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
			// duplicate.
			Destroy ( this.gameObject ); // Destroy if already exists
		}
		else {
			_instance = this; // Assign instance if not set yet
		}

        //That thing that makes it so that the ads and pause menu appears fine
        if (((float)Screen.width/(float)Screen.height) <= 14f/9f){
            // A 4:3 screen (about 1.33) is at most 14/9 (about 1.56) and takes 720x540; a 16:9
            // screen (about 1.78) keeps 960x540.
            originalWidth = 720f;
            originalHeight = 540f;
        }

		Application.targetFrameRate = 60;

		score = 0;


		if (!player) {
			// Searched only when no player was assigned in the Inspector; the tag is matched as
			// the lowercase "player".
			player = GameObject.FindGameObjectWithTag("player");
		}

		playerIsAlive = true;


        // Seeds Unity's Random with Time.time rounded to whole seconds.
        Random.seed = Mathf.RoundToInt(Time.time);

	}

	protected void Start ()	{
		fbShared = false;
		twitterShared = false;
		isHighScore = false;
		sessionStart = Time.time;
		showIntro = true;
		UpdateUI();
		
		// Enemies and the pause menu stay disabled until the first touch dismisses the intro in
		// Update.
		PauseEverything();

        ObjectManager.instance.AddNewObject(killWord, 10, "UI FX");

        // Registers coin prefabs 0 to 2 by name so that SpawnCoin can fetch them later.
        ObjectManager.instance.AddNewObject (coins [0].gameObject.name, "Coins", 30, "Coins");
        ObjectManager.instance.AddNewObject (coins [1].gameObject.name, "Coins", 20, "Coins");
        ObjectManager.instance.AddNewObject (coins [2].gameObject.name, "Coins", 30, "Coins");
	}

	void OnTriggerExit2D(Collider2D other) {
		// count escaped enemies.
		if (other.tag == "Enemy") {
			numEscaped++;
		}

		// Fix lifeless enemies
		if (other.GetComponent<Tackles>() == null && other.GetComponent<Character>() != null){
			// Any leaving collider that has a Character but no Tackles is killed through Die,
			// whether or not it is tagged Enemy.
			other.GetComponent<Character>().Die();
		}
	}

	#region UI Management
	public void AddScore (int points)
	{
		score += points;
		// Each score or kill change rewrites the HUD at once.
		UpdateUI();
	}

	public void AddKill(){
		killCount++;
		UpdateUI();
	}

    #endregion 

    #region FX Management
    public void PlayHitFX (Vector2 pos)
    {
        // hitstar is a single shared object, so a second hit moves it; StopKillFX hides it again.
        hitstar.SetActive(true);
        hitstar.transform.position = pos;
        hitstar.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-90, 90));
    }

    public void PlayDeathFX (Vector3 pos)
    {
        // Hit-stop: a timeScale of 0 freezes gameplay, and setIgnoreTimeScale makes the 0.25 s
        // delay run on real time so that StopKillFX still fires.
        Time.timeScale = 0;
        killPos = pos;
        flash.SetActive(true);
        LeanTween.delayedCall(0.25f, StopKillFX).setIgnoreTimeScale(true);
    }

    public void PlayKillFX(Vector3 pos)
    {


        Time.timeScale = 0;
        killPos = pos;
        flash.SetActive(true);
        LeanTween.delayedCall(0.25f, StopKillFX).setIgnoreTimeScale(true);
    }

    public void StopKillFX()
    {
        // This restores timeScale to exactly 1; a pause that started during the hit-stop window
        // gets the 1 to restore on resume instead.
        if (PauseMenu.instance && PauseMenu.instance.showMenu) PauseMenu.instance.currentTimescale = 1f;
        else Time.timeScale = 1f;
        flash.SetActive(false);

        // Uses the killPos from the latest FX call, so two calls within 0.25 s both spawn their
        // words at the second position.
        SpawnKillWord(killPos);
        hitstar.SetActive(false);
    }

	#endregion 
	
	void Update() {
		//intro screen
		if(showIntro) {
			// Any touch that begins while the intro is showing dismisses it; several touches
			// starting in the same frame repeat these calls.
			for (var i=0; i<Input.touchCount; i++){
				if(Input.GetTouch(i).phase == TouchPhase.Began){
					HideIntro();
					UnpauseEverything();
					if(PauseMenu.instance) {
						PauseMenu.instance.ShowPauseButton(true);
					}
				}
			}
		}

		// After death, the lives text and the play button state are refreshed every frame.
		if (!playerIsAlive) {
			UpdateLives();
			UpdateTimer();
		}
	}

	// functions for UI management
	public void UpdateUI() {
		if(showUI) {
			// The HUD keeps updating while the player is alive, and after death until ShowEnd sets
			// ShowEndscreen.
			if(playerIsAlive || !ShowEndscreen) {
				jeanText.text = "JEAN\nx" + killCount.ToString();
				cashText.text = "CASH\n$" + score.ToString();

                // enemyCounter 7 or 8 shows only the world number, and above 8 shows ARCADE MODE.
                // Lower counters add a stage from diffCounter: -1 gives 3-1, 4 gives 3-5, and 8 or
                // more gives 3-BOSS.
                if(EnemyManager.instance.enemyCounter == 7 || EnemyManager.instance.enemyCounter == 8 )
                {
                    worldText.text = ("WORLD\n" + EnemyManager.instance.enemyCounter.ToString());
                }
                else if (EnemyManager.instance.enemyCounter > 8 )
                {
                    worldText.text = ("ARCADE\n MODE");
                }
                else
                {
                    if(EnemyManager.instance.diffCounter < 0)
                        worldText.text = "WORLD\n" + EnemyManager.instance.enemyCounter + "-1";
                    else if (EnemyManager.instance.diffCounter < 8)
                        worldText.text = "WORLD\n" + EnemyManager.instance.enemyCounter + "-" + (EnemyManager.instance.diffCounter + 1);
                    else
                        worldText.text = "WORLD\n" + EnemyManager.instance.enemyCounter + "-BOSS";
                }
                
                comboText.text = "COMBO\nx" + GetScoreMultiplier();
                
			}
		}
	}


	// triggered when player dies
	public void PlayerDead ()
	{
		playerIsAlive = false;

		if(PauseMenu.instance) {
		    PauseMenu.instance.ShowPauseButton(false);
		}

		highScore = 0;
		//Score saving
		PlayerPrefs.SetInt("Score", score);
		// A higher score replaces HighScore, and isHighScore stays true until Start runs again.
		if(score > PlayerPrefs.GetInt("HighScore", 0)) {
			PlayerPrefs.SetInt("HighScore", score);
			isHighScore = true;
            

		}
		highScore = PlayerPrefs.GetInt("HighScore", 0);


		// Unity's bool check on this is false for a destroyed component, so the coroutine is
		// skipped in that case.
		if(this) StartCoroutine (ShowEnd ());
	}

	public void PlayerDead (string killer, string causeOfDeath)
	{
        deathCause = causeOfDeath;
        // A known cause picks a random line and colour from its pool; any other cause shows YOU
        // DIED and keeps the current colour.
        switch(deathCause)
        {
            case "veggie":
                deathText.text = veggieStringPool[ Random.Range(0, veggieStringPool.Length)];
                deathText.color = veggieColor;
                break;
            case "stomp":
                deathText.text = stompStringPool[Random.Range(0, stompStringPool.Length)];
                deathText.color = stompColor;
                break;
            case "fall":
                deathText.text = fellStringPool[Random.Range(0, fellStringPool.Length)];
                deathText.color = fellColor;
                break;
            case "fireball":
                deathText.text = elecballStringPool[Random.Range(0, elecballStringPool.Length)];
                deathText.color = elecballColor;
                break;
            default:
                deathText.text = "YOU DIED";
                break;
        }

        deathTextShadow.text = deathText.text;

		playerIsAlive = false;

		if(PauseMenu.instance) {
		    PauseMenu.instance.ShowPauseButton(false);
		}

		highScore = 0;
		//Score saving
		PlayerPrefs.SetInt("Score", score);
		// The scene at build index 1 writes slot 0 and index 2 writes slot 1, so this expects a
		// scene index of at least 1.
		if(Data.instance) Data.instance.scores[Application.loadedLevel - 1] = score;
        Debug.Log("Supposed Score: " + score);
        Debug.Log("Final Score: " + PlayerPrefs.GetInt("Score", score));

		if(score > PlayerPrefs.GetInt("HighScore", 0)) {
			PlayerPrefs.SetInt("HighScore", score);
			isHighScore = true;
		}
		highScore = PlayerPrefs.GetInt("HighScore", 0);
        Debug.Log(killer + " " + causeOfDeath);
        
        #region Death Counter
        // Each of these three counters grows by one per death; ShowEnd keeps a fourth,
        // PlayerDeaths.
        PlayerPrefs.SetInt("TotalDeaths", PlayerPrefs.GetInt("TotalDeaths", 0) + 1); //Lifetime Death Count
        PlayerPrefs.SetInt("SessionDeaths", PlayerPrefs.GetInt("SessionDeaths", 0) + 1); //Daily Death Count
        PlayerPrefs.SetInt("DeathsBeforeMilestone", PlayerPrefs.GetInt("DeathsBeforeMilestone", 0) + 1); //Current Milestone Distance
        #endregion 

		if(this) StartCoroutine (ShowEnd ());
	}

    public void PlayerWon ()
    {
        showUI = false;

        if (PauseMenu.instance)
        {
            PauseMenu.instance.ShowPauseButton(false);
        }

        // Hides the HUD through showUI and the pause button before the fade to the credits.
        if (this) StartCoroutine(GoToCredits());

    }

    IEnumerator GoToCredits ()
    {
        yield return StartCoroutine(FadeOut(0.5f));
        // After the fade, timeScale is set back to 1 and the coroutine waits 2 s of game time
        // before saving.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(2f);
        // Winning sets WorldsUnlocked to 9 and saves the score and high score before the Ending
        // scene loads.
        PlayerPrefs.SetInt("WorldsUnlocked", 9);
        PlayerPrefs.SetInt("Score", score);
        Debug.Log("Supposed Score: " + score);
        Debug.Log("Final Score: " + PlayerPrefs.GetInt("Score", score));

        if (score > PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", score);
            isHighScore = true;
        }
        Application.LoadLevel("Ending");
    }


    void HideIntro () {
		showIntro = false;
		// tutorialEnd holds the seconds spent on the intro, measured from Start to the first
		// touch.
		tutorialEnd = Time.time - sessionStart;
	}

    IEnumerator FadeOut (float duration)
    {
        // Raises the white overlay's alpha in 0.005 s steps: a 0.5 s fade makes 100 steps, with
        // alpha 0, 0.01, up to 0.99, and then 1 after the loop.
        for (float elapsedTime = 0f; elapsedTime < duration; elapsedTime += 0.005f)
        {
            white.color = new Color(1f, 1f, 1f, elapsedTime / duration);
            yield return new WaitForSeconds(0.005f);
        }

        white.color = new Color(1f, 1f, 1f, 1f);
        yield return 0;
    }


	IEnumerator ShowEnd () {

        // Only the first death in world 8 flickers the boss background; clearing World8IntroDeath
        // skips it for later deaths. The default of 1 means an unset key counts as the first
        // death.
        if(EnemyManager.instance.enemyCounter == 8 && PlayerPrefs.GetInt("World8IntroDeath", 1) == 1)
        {
            yield return StartCoroutine(EnemyManager.instance.FlickerBossBackground(0.95f));
            yield return new WaitForSeconds(postdeathTime);
            PlayerPrefs.SetInt("World8IntroDeath", 0);
        }

        deathCount = PlayerPrefs.GetInt("PlayerDeaths",0);
        deathCount++;
        PlayerPrefs.SetInt("PlayerDeaths",deathCount);

		// A world 8 death shows the beta end screen where one is assigned.
		if(betaEndScreen && EnemyManager.instance.enemyCounter == 8 ) {
			betaEndScreen.SetActive(true);
        }
		else if(endingScreen) {
			endingScreen.SetActive(true);
        }

        ShowEndscreen = true;

        yield return new WaitForSeconds(postdeathTime);
        

		// The button appears only after postdeathTime more seconds.
		playAgainButton.SetActive(true);
	}

	void PauseEverything() {
		// Disabled components get no Update calls, so PauseMenu ignores Escape until
		// UnpauseEverything runs.
		EnemyManager.instance.enabled = false;
		PauseMenu.instance.enabled = false;
	}
	void UnpauseEverything() {
		EnemyManager.instance.enabled = true;
		PauseMenu.instance.enabled = true;
		if(intro) Destroy(intro);
	}


	public int GetScoreMultiplier()
	{
		return scoreMultiplier;
	}

	public void SetScoreMultiplier (int newMultiplier)
	{
		scoreMultiplier = newMultiplier;
	}

	#region Social Media Integration
	//scorepost constants
	public string AppID = "YOUR_FACEBOOK_APP_ID";
	public string Link = "https://www.facebook.com/BrightbyteGames";
	public string Picture = "https://cdn.example/share.png";
	public string Name = "Jumping Jean BETA";
	public string Description = "I dropped Jean's score down to -18000! Think you can do worse?";
	public string Caption = "(c) Brightbyte Games 2015";
	
	
	
	void ShareScoreOnFB() {
		// Name and caption get only their spaces replaced with %20, while the description is fully
		// URL-escaped.
		Description = "I took $"+score+" worth from Jean and friends! Think you can do better? #JumpingJean";
		Application.OpenURL("https://www.facebook.com/dialog/feed?"+
						    "app_id="+AppID+
						    "&link="+Link+
						    "&picture="+Picture+
						    "&name="+ReplaceSpace(Name)+
						    "&caption="+ReplaceSpace(Caption)+
						    "&description="+WWW.EscapeURL(Description)+
						    "&redirect_uri=https://facebook.com/");
	}
	
	
	const string Address = "http://twitter.com/intent/tweet";
	
	void ShareScoreOnTwitter(string text = "jumping jean tweet test",
				  string url = "https://www.facebook.com/BrightbyteGames",
				  string related = "BrightbyteGames",
				  string lang = "en") {
		// The text argument is always overwritten with the score message, so a caller's text is
		// not used.
		text = "I took $"+score+" worth from Jean and friends! Think you can do better? #JumpingJean";
		Application.OpenURL(Address +
				 "?text=" + WWW.EscapeURL(text) +
				 "&url=" + WWW.EscapeURL(url) +
				 "&related=" + WWW.EscapeURL(related)+
				 "&lang=" + WWW.EscapeURL(lang));
	}
	
	
	string ReplaceSpace(string val) {
		return val.Replace(" ", "%20");
	}
	#endregion
	
	public void PlayAgain() {
		receiveCommand("Play Again");
    }
	

	public void receiveCommand(string command) {
		switch (command) {
		case "Pause":
			PauseMenu.instance.PauseResume();
			break;
		case "Play":
			PauseMenu.instance.PauseResume();
			break;
		case "Play Again":
			// Saves the world to restart at, capped at 9, and then reloads Game: enemyCounter 12
			// saves 9 and 4 saves 4.
			if(EnemyManager.instance.enemyCounter >= 9) {
				PlayerPrefs.SetInt("StartingWorld", 9);
			}
			else {
				PlayerPrefs.SetInt("StartingWorld", EnemyManager.instance.enemyCounter);
			}
			Application.LoadLevel("Game"); //reload level
			break;
		case "Main Menu":
			// When time is frozen, PauseResume is toggled first; if the menu is open this restores
			// the saved timeScale and re-enables the components.
			if(Time.timeScale == 0) {
				PauseMenu.instance.PauseResume();
			}
			Application.LoadLevel("Main Menu");
			break;
		case "Facebook":
			ShareScoreOnFB();
			fbShared = true;
			break;
		case "Twitter":
			ShareScoreOnTwitter();
			twitterShared = true;
			break;
		case "Mute SFX":
			SFXManager.instance.mute();
			break;
		case "Mute BGM":
			NewBGMManager.instance.mute();
			break;
		default:
			break;
		}

	}


	void UpdateLives() {
		// Lives reads as 0 when the key is unset.
		if(livesText) livesText.text = "                               x"+PlayerPrefs.GetInt("Lives", 0).ToString();

		//Manage buttons 
		if(PlayerPrefs.GetInt("Lives",0) == 0) {
			// The isActive checks keep the enable and disable calls from repeating every frame.
			if(playButton.isActive) { 
				playButton.disable();
			}
		}
		else {
			if(!playButton.isActive) { 
				playButton.enable();
			}
		}
	}
	void UpdateTimer() {
		if(nextLifeText) {
		}
	}

	void DisplayMaxLivesText() {
		getLivesButton.disable();
		maxLivesText.gameObject.SetActive(true);
		watchAdText.gameObject.SetActive(false);
		nextLifeText.gameObject.SetActive(false);
	}
}
