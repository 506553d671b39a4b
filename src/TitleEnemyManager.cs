using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps title enemies running at the title player: one of the enemies prefabs every spawnInterval
/// seconds at spawnPoint while fewer than maxEnemies are alive. They run right; one past exitX is
/// ended with Die, and the dead are cleared away.
/// </summary>
public class TitleEnemyManager : MonoBehaviour {
	public Transform[] enemies;
	public Vector3 spawnPoint;
	public float exitX = 11f;
	public float spawnInterval = 3f;
	public int maxEnemies = 3;

	public int enemyCount;
	public int score;

	private List<Character> spawned = new List<Character> ();
	private float spawnTimer;

	private static TitleEnemyManager _instance;

	#region Singleton implementation

	public static TitleEnemyManager instance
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

	void Update () {
		spawnTimer += Time.deltaTime;
		if (spawnTimer >= spawnInterval && enemyCount < maxEnemies) {
			spawnTimer = 0;
			enemyCount++;
			spawned.Add (Instantiate (enemies[Random.Range(0, enemies.Length)], spawnPoint, Quaternion.identity).GetComponent<Character> ());
		}

		for (int i = spawned.Count - 1; i >= 0; i--) {
			if (spawned[i].transform.position.x > exitX) {
				spawned[i].Die ();
			}
			if (!spawned[i].gameObject.activeSelf) {
				Destroy (spawned[i].gameObject);
				spawned.RemoveAt (i);
			}
		}
	}

	/// <summary>
	/// Reported by EnemyBehavior.OnDeath for each title enemy that dies, killed or ended.
	/// </summary>
	public void EnemyDies (int points) {
		enemyCount--;
		score += points;
	}
}
