/*
 * Acts as a trigger hazard. The player, or any object carrying EnemyBehavior, that enters gets a
 * TakeFallDamage message with 1, and an entering enemy also updates the cached player's combo.
 */
using UnityEngine;

public class HazardBehavior : MonoBehaviour {
	public GameObject player;

	void Awake()
	{
		if(LevelManager.instance)
			player = LevelManager.instance.player;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.transform.tag == "Player" || other.GetComponent<EnemyBehavior>() != null)
		{
			
			if(player && other.GetComponent<EnemyBehavior>() != null)
			{
				player.GetComponent<PlayerBehavior>().UpdateCombo();
			}
			other.transform.SendMessage("TakeFallDamage",1);
		}
	}
}
