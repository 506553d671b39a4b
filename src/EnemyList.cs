using UnityEngine;

/// <summary>
/// One enemy's prefabs for the managers: enemy holds 0 Small, 1 Big, 2 Boss, 3 MiniBoss, 4 Final,
/// and source ("Left" or "Right") picks the side it spawns on.
/// </summary>
[System.Serializable]
public class EnemyList {
	public string enemyName;
	public string source;
	public Transform[] enemy;
}
