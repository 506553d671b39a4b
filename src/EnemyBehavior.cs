using UnityEngine;

// Superclass for all enemies. Note that the player collision with enemies 
// assumes there is an EnemyBehavior attached to everything w/ the Enemy tag.
public class EnemyBehavior : MonoBehaviour 
{
	// Unique enemy ID for entering info into LevelManager
	public string enemyID = "JEAN_SMALL";
	// Name of this enemy for the dialog
	public string enemyName = "Jean";
	// Type of enemy (Static Z/Moving Z/Small)
	public string enemyType = "Small";
	// Method of elimination (Stomp/Touch/Projectile/Trigger)
	public string causeOfDeath = "Touched";
	// Score for killing this enemy.
	public int score=100;
	// Whether or not to send score to the level manager
	public bool sendScore = false;
	// Score display that appears upon death
	public TextMesh scoreText;
	private Vector3 coinPos;

	/// <summary>
	/// Pooled enemies get re-enabled, so scoring is switched off again until something sets
	/// sendScore.
	/// </summary>
	public void OnEnable()
	{
		sendScore = false;
	}

	public void OnDespawn()
	{
	}
	
	
	public void OnDeath()
	{
		// Post score to level manager or title screen
		if(EnemyManager.instance) // Removes the error when level ends while projectiles are still present
		{
			if(sendScore)
			{
				if(LevelManager.instance)
				{
                    int tempScore = score;

                    Debug.Log("Died");
					// Post the total score and the specific enemy info to the enemy manager.
					EnemyManager.instance.EnemyDies(tempScore * LevelManager.instance.GetScoreMultiplier(), enemyID, enemyName, enemyType, causeOfDeath);
					// tempScore becomes the multiplied score, which is then paid out in coins.
					tempScore *= LevelManager.instance.GetScoreMultiplier();
                    
					// Touching awards you coins
					if(causeOfDeath=="touch")
					{
						// Coins are paid greedily from the last entry down, which gives fewest
						// coins only if coins is sorted by ascending worth. Example: 250 with
						// worths 10, 50, 100 gives two 100s and one 50.
						for(int i=LevelManager.instance.coins.Length-1;i>=0;i--)
						{
							int numCoins=Mathf.FloorToInt((float)(tempScore/LevelManager.instance.coins[i].worth));
							tempScore-=numCoins*LevelManager.instance.coins[i].worth;
							//Spawn numCoins of these
							float offset = ((float)numCoins/2.0f-0.5f)*-1.0f;
							for(int j=0;j<numCoins;j++)
							{
								Coin coin = LevelManager.instance.SpawnCoin(i,transform.position);
								if(coin)
								{
									coin.SetSpeed(offset+(float)j);
									coin.Bounce();
								}
							}
						}
					}
                    else
                    {
                        LevelManager.instance.AddScore(score);
                    }

					// Play the enemy kill sound effect
					LevelManager.instance.PlayKillFX(transform.position);
				}
			}
			else
			{
				EnemyManager.instance.EnemyDies(0);
			}
		}
		else if(TitleEnemyManager.instance)
		{
			if(sendScore)
				TitleEnemyManager.instance.EnemyDies(score);
			else
				TitleEnemyManager.instance.EnemyDies(0);
		}
        // Music changes only while the player is alive, so a kill during the death sequence keeps
        // the current track.
        if (NewBGMManager.instance && LevelManager.instance && LevelManager.instance.playerIsAlive)
        {
            NewBGMManager.instance.changeMusic(enemyName, -1);
        }
    }
}
