/*
 * Singleton that spawns enemies from a keyboard map and tracks how many are alive. Update turns
 * key presses into SpawnEnemy calls with an enemy name and a size label. SpawnEnemy looks the name
 * up in enemies, picks a prefab index, tallies it, instantiates it at the left or right spawn
 * point, and passes the name and index to NewBGMManager. Other scripts reach it through instance
 * and report deaths with EnemyDies, which lowers enemyCount.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {

	// Info about each type of enemy
	public Vector3[] spawnPoints;
	public EnemyList[] enemies;
	public Transform tackles;
	/// <summary>
	/// Set by the first spawner to wake; any later copy destroys its own game object.
	/// </summary>
	private static EnemySpawner _instance;
    public ArrayList worldEnemies = new ArrayList();

	// Amount of enemies are on the screen
	public int enemyCount;

	public int diffCounter;
    public int enemyCounter = 1;
    public ArrayList currentlySpawnedCharacters = new ArrayList();

    public int babies;
    public int bigs;
    public int hardcores;

    public int currentTrack;

    public int numSpawnedOnLeft;
    public int numSpawnedOnRight;

    // Flash white when enemies die to keep track of the last enemy
    public GameObject whiteFlash;
    
    public static EnemySpawner instance
    {
		get { return _instance; }
	}

	protected void Awake() {
		if (_instance) 
		{
			Destroy(this.gameObject);
		}
		else
		{
			_instance = this;
		}

		// This runs even for a duplicate that is being destroyed, so time scale is back to 1
		// whenever any spawner wakes.
		Time.timeScale = 1;
	}


	void Update () {
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			SpawnEnemy("Jean", "Small");
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			SpawnEnemy("Jean", "Big");
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			SpawnEnemy("Jean", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			SpawnEnemy("Pierre", "Small");
		}
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			SpawnEnemy("Pierre", "Big");
		}
		if (Input.GetKeyDown(KeyCode.Alpha6))
		{
			SpawnEnemy("Pierre", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.Alpha7))
		{
			SpawnEnemy("John", "Small");
		}
		if (Input.GetKeyDown(KeyCode.Alpha8))
		{
			SpawnEnemy("John", "Big");
		}
		if (Input.GetKeyDown(KeyCode.Alpha9))
		{
			SpawnEnemy("John", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			SpawnEnemy("Vera", "Small");
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			SpawnEnemy("Vera", "Big");
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			SpawnEnemy("Vera", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			SpawnEnemy("Lyco", "Small");
		}
		if (Input.GetKeyDown(KeyCode.T))
		{
			SpawnEnemy("Lyco", "Big");
		}
		if (Input.GetKeyDown(KeyCode.Y))
		{
			SpawnEnemy("Lyco", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			SpawnEnemy("Lyco", "MiniBoss");
		}
		if (Input.GetKeyDown(KeyCode.I))
		{
			SpawnEnemy("Pierce", "Small");
		}
		if (Input.GetKeyDown(KeyCode.O))
		{
			SpawnEnemy("Pierce", "Big");
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			SpawnEnemy("Pierce", "Boss");
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			SpawnEnemy("Vera", "Final");
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			SpawnEnemy("Lyco", "Final");
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			SpawnEnemy("John", "Final");
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			SpawnEnemy("Pierre", "Final");
		}
		if (Input.GetKeyDown(KeyCode.G))
		{
			SpawnEnemy("Jean", "Final");
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void EnemyDies()
	{
		--enemyCount;
		whiteFlash.SetActive(true);
		whiteFlash.SetActive(false);
	}

    /// <summary>
    /// Same as EnemyDies() but also passes the score on to LevelManager.
    /// </summary>
    public void EnemyDies(int score)
    {
        --enemyCount;
        LevelManager.instance.AddScore(score);
        whiteFlash.SetActive(true);
        whiteFlash.SetActive(false);
    }

    void OnDrawGizmosSelected() {
		foreach (Vector3 pos in spawnPoints) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere (pos, 1f);
		}
	}

	/// <summary>
	/// Destroys any object whose 2D collider leaves this object's trigger, removing whatever drifts
	/// out of the area.
	/// </summary>
	void OnTriggerExit2D(Collider2D other) {
		Destroy (other.gameObject);
	}

	void SpawnEnemy(string name, string type)
	{
		// Only the first entry whose enemyName matches is used, because break ends the loop after
		// it. An unknown name spawns nothing and changes no counters.
		foreach(EnemyList objects in enemies)
		{
			if (objects.enemyName == name)
			{
				int spawnType = 0;

				// Maps the label to a prefab index in objects.enemy. Unknown labels fall back to
				// 0, and "Random" gives 0 or 1 because the int range excludes its upper bound.
				// objects.enemy needs at least spawnType + 1 entries, for example 5 for "Final".
				switch (type)
				{
				case "Small":
					spawnType = 0;
					break;
			   	case "Big":
					spawnType = 1;
					break;
				case "Boss":
					spawnType = 2;
					break;
				case "MiniBoss":
					spawnType = 3;
					break;
				case "Final":
					spawnType = 4;
					break;
				case "Random":
					spawnType = Random.Range(0, 2);
					break;
				default:
					spawnType = 0;
					break;
				}

                // Only indexes 0 to 2 are tallied, so MiniBoss (3) and Final (4) leave these
                // counters unchanged.
                switch(spawnType)
                {
                    case 0:
                        babies++;
                        break;
                    case 1:
                        bigs++;
                        break;
                    case 2:
                        hardcores++;
                        break;
                }

				// Right uses spawnPoints[1] and Left uses spawnPoints[0], so spawnPoints needs two
				// entries. With any other source nothing is instantiated, yet the lines below
				// still record the name and raise enemyCount.
				if (objects.source == "Right")
                {
                    numSpawnedOnRight++;
					Instantiate(objects.enemy[spawnType], spawnPoints[1], Quaternion.identity);
				}
				else if (objects.source == "Left")
                {
                    numSpawnedOnLeft++;
					Instantiate(objects.enemy[spawnType], spawnPoints[0], Quaternion.identity);
				}

                currentlySpawnedCharacters.Add(objects.enemyName);
				enemyCount++;
                // Passes the enemy name and prefab index, for example Lyco with 3 for MiniBoss.
                NewBGMManager.instance.changeMusic(objects.enemyName, spawnType);

				break;
			}
		}
	}
}
