/*
 * Runs an endless, wave-based enemy spawner as a Unity coroutine, and picks a background music
 * track from how many of each kind of enemy the current wave has produced. Start reads the
 * starting world from PlayerPrefs and builds the list of enemy names allowed in that world. It
 * then loops while LevelManager reports the player alive: each wave spawns enemyCounter enemies
 * one second apart, waits for enemyCount to reach zero, then advances diffCounter and clears the
 * per-wave counters. Which enemies spawn depends on the world number and diffCounter, with left
 * and right spawns balanced through numSpawnedOnLeft and numSpawnedOnRight. Update turns babies,
 * bigs and hardcores into a track for BGMManager each frame, and the EnemyDies overloads lower
 * enemyCount so that a wave can end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single live instance is kept through the static instance property; the wave loop, the music
/// selection and the kill count all live on that one object.
/// </summary>
[System.Serializable]
public class EnemyManagerOld : MonoBehaviour
{
    //There are six enemy types in the order of BabyBomber, BigBomber, Plane, Babie, Big, and Plane
    public Transform[] enemyTypes;

    //Spawn points are in the order of Left and Right
    public Vector3[] spawnPoints;

    //List of enemies
    public EnemyList[] enemies;

    //Enemy counter for spawn
    public int enemyCount;

    //Amount of enemies to spawn before a new wave. 
    public int diffCounter;

    /// <summary>
    /// Holds the last random pick in the spawn loop, used both as an index into enemyTypes and to
    /// choose which music counter to raise; the private spawn helpers declare their own local of
    /// the same name instead of touching this field.
    /// </summary>
    public int randomizer;

    //for the music thing
    public int babies;
    /// <summary>
    /// babies, bigs and hardcores count spawns by kind for the current wave only; the wave loop
    /// zeroes them after each wave, and Update reads them to pick the track.
    /// </summary>
    public int bigs;
    public int hardcores;
    /// <summary>
    /// Track index handed to BGMManager; while it equals 15, Update neither recomputes it nor calls
    /// changeMusic, so the hardcore transition track plays untouched until the spawn loop sets it
    /// to 8.
    /// </summary>
    public int currentTrack;
    
    //Singleton
    private static EnemyManagerOld _instance;
    /// <summary>
    /// Returns whichever instance ran Awake first, or null before any has.
    /// </summary>
    public static EnemyManagerOld instance
    {
        get { return _instance; }
    }

    protected void Awake()
    {
        // A second manager destroys its own GameObject and returns early, so _instance keeps
        // pointing at the first one.
        if (_instance)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
    }

    /// <summary>
    /// Names of the enemies allowed in the current world, rebuilt by GetWorldEnemies as the first N
    /// entries of enemies.
    /// </summary>
    public ArrayList worldEnemies = new ArrayList();
    /// <summary>
    /// Serves as both the world number and the number of spawns per wave; Start overwrites this
    /// initial value from PlayerPrefs before it is used.
    /// </summary>
    public int enemyCounter = 1;
    /// <summary>
    /// Per-wave spawn counts per side, compared by the spawn branches so the next spawn goes to the
    /// side that is behind; zeroed at the end of every wave.
    /// </summary>
    public int numSpawnedOnLeft = 0;
    public int numSpawnedOnRight = 0;
    /// <summary>
    /// Names spawned through the EnemyList helpers during this wave, used to avoid spawning the
    /// same character twice in one wave; cleared at the end of each wave.
    /// </summary>
    public ArrayList currentlySpawnedCharacters = new ArrayList();

    IEnumerator Start()
    {
        //Initializes seed... Kinda unecessary.
        Random.seed = Mathf.RoundToInt(Time.time + 10);

        // GetInt returns 0 when the key is missing; with world 0 the inner loop spawns nothing, so
        // waves only advance diffCounter until the world rolls over to 1.
        enemyCounter = PlayerPrefs.GetInt("StartingWorld");

        // The name list must be built before the spawn loop, because the world 3 branch draws
        // names from it; enemies needs at least enemyCounter entries or this indexing throws.
        GetWorldEnemies(enemyCounter);

        //Waits three seconds before starting
        yield return new WaitForSeconds(3);

        //while the player is alive, run all the code.. this allows for the difference between restart and respawn
        while (LevelManager.instance.playerIsAlive)
        {
            //Spawns one minions per left and right spawners.
            for (int i = 0; i < enemyCounter; i++)
            {
                //diffCounter is the amount of enemies spawned before a new wave spawns in
                if (diffCounter < 10)
                {
                    // World 1 uses only the left spawner: waves 0 to 3 spawn type 0, wave 4 spawns
                    // type 1, and waves 5 to 9 pick type 0 or 1 at random.
                    if (enemyCounter == 1)
                    {
                        if (diffCounter < 4)
                        {
                            Instantiate(enemyTypes[0], spawnPoints[0], Quaternion.identity);

                            babies++;
                        }
                        else if (diffCounter == 4)
                        {
                            Instantiate(enemyTypes[1], spawnPoints[0], Quaternion.identity);

                            bigs++;
                        }
                        else
                        {
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            // The same random value picks the prefab and the counter, so indices 0
                            // and 1 must stay the small and big kinds for the music to match.
                            Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                            if (randomizer == 0)
                            {
                                babies++;
                            }
                            else if (randomizer == 1)
                            {
                                bigs++;
                            }
                        }

                    }
                    else if (enemyCounter == 2)
                    {
                        // World 2, first wave: a left spawn happens only when the roll is 0 and
                        // the left side is not ahead; otherwise the right side is used if it is
                        // not ahead.
                        if (diffCounter == 0)
                        {
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            // Trace with two spawns per wave: both counts start at 0, so a roll of
                            // 0 goes left; on the next spawn left is 1 and right is 0, so this
                            // test fails and the right branch runs, giving one spawn per side.
                            if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                            {
                                Instantiate(enemyTypes[0], spawnPoints[0], Quaternion.identity);

                                babies++;

                                numSpawnedOnLeft++;
                            }
                            else if (numSpawnedOnRight <= numSpawnedOnLeft)
                            {
                                Instantiate(enemyTypes[3], spawnPoints[1], Quaternion.identity);

                                babies++;

                                numSpawnedOnRight++;
                            }
                            else
                            {
                                // Reached only when the right side is ahead and the roll was 1, so
                                // the spawn falls back to the left side.
                                Instantiate(enemyTypes[0], spawnPoints[0], Quaternion.identity);

                                babies++;

                                numSpawnedOnLeft++;
                            }
                        }
                        else if (diffCounter < 4)
                        {
                            // World 2, waves 1 to 3: left spawns are a random small or big kind,
                            // while right spawns are always type 3.
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            // Left
                            if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                            {
                                randomizer = Random.Range(0, 2); // Can return 0 or 1

                                Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                                if (randomizer == 0)
                                {
                                    babies++;
                                }
                                else if (randomizer == 1)
                                {
                                    bigs++;
                                }

                                numSpawnedOnLeft++;
                            }
                            // Right
                            else if (numSpawnedOnRight <= numSpawnedOnLeft)
                            {
                                Instantiate(enemyTypes[3], spawnPoints[1], Quaternion.identity);

                                babies++;

                                numSpawnedOnRight++;
                            }
                            else
                            {
                                randomizer = Random.Range(0, 2); // Can return 0 or 1

                                Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                                if (randomizer == 0)
                                {
                                    babies++;
                                }
                                else if (randomizer == 1)
                                {
                                    bigs++;
                                }

                                numSpawnedOnLeft++;
                            }
                        }
                        else if (diffCounter == 4)
                        {
                            // World 2, wave 4 spawns only big kinds: type 1 on the left and type 4
                            // on the right, each raising bigs.
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                            {
                                Instantiate(enemyTypes[1], spawnPoints[0], Quaternion.identity);

                                bigs++;

                                numSpawnedOnLeft++;
                            }
                            else if (numSpawnedOnRight <= numSpawnedOnLeft)
                            {
                                Instantiate(enemyTypes[4], spawnPoints[1], Quaternion.identity);

                                bigs++;

                                numSpawnedOnRight++;
                            }
                            else
                            {
                                Instantiate(enemyTypes[1], spawnPoints[0], Quaternion.identity);

                                bigs++;

                                numSpawnedOnLeft++;
                            }
                        }
                        else
                        {
                            // World 2, waves 5 to 9: each side picks its own small or big kind at
                            // random, 0 or 1 on the left and 3 or 4 on the right.
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            // Left
                            if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                            {
                                randomizer = Random.Range(0, 2); // Can return 0 or 1

                                Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                                if (randomizer == 0)
                                {
                                    babies++;
                                }
                                else if (randomizer == 1)
                                {
                                    bigs++;
                                }

                                numSpawnedOnLeft++;
                            }
                            // Right
                            else if (numSpawnedOnRight <= numSpawnedOnLeft)
                            {
                                randomizer = Random.Range(3, 5); // Can return 3 or 4

                                // Index 3 counts as a small spawn and index 4 as a big one,
                                // mirroring 0 and 1 on the left.
                                Instantiate(enemyTypes[randomizer], spawnPoints[1], Quaternion.identity);

                                if (randomizer == 3)
                                {
                                    babies++;
                                }
                                else if (randomizer == 4)
                                {
                                    bigs++;
                                }

                                numSpawnedOnRight++;
                            }
                            else
                            {
                                randomizer = Random.Range(0, 2); // Can return 0 or 1

                                Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                                if (randomizer == 0)
                                {
                                    babies++;
                                }
                                else if (randomizer == 1)
                                {
                                    bigs++;
                                }

                                numSpawnedOnLeft++;
                            }
                        }
                    }
                    else if (enemyCounter == 3)
                    {
                        // World 3 spawns characters from the EnemyList data instead of enemyTypes,
                        // with the side taken from each entry's source.
                        if(diffCounter == 0)
                        {
                            // Draws names from worldEnemies and rerolls until it finds one not
                            // already spawned in this wave.
                            string level1Enemy = GetRandomEnemyFromWorld();

                            // Change enemy if its already spawned in
                            while (CharacterAlreadySpawned(level1Enemy))
                            {
                                level1Enemy = GetRandomEnemyFromWorld();
                            }

                            // One specific name always spawns its Big variant here, on whichever
                            // side its source gives; every other name goes through the balancing
                            // below.
                            if (level1Enemy == "John")
                            {
                                SpawnEnemy("John", "Big");
                            }
                            else
                            {
                                // When the sides are even the drawn name spawns as Small;
                                // otherwise the drawn name is dropped and a random unspawned enemy
                                // from the lagging side is spawned as Small.
                                if (numSpawnedOnLeft == numSpawnedOnRight)
                                {
                                    SpawnEnemy(level1Enemy, "Small");
                                }
                                else if (numSpawnedOnLeft < numSpawnedOnRight)
                                {
                                    SpawnRandomEnemy("Left", "Small");
                                }
                                else if (numSpawnedOnRight < numSpawnedOnLeft)
                                {
                                    SpawnRandomEnemy("Right", "Small");
                                }
                            }
                        }
                        else if (diffCounter < 4)
                        {
                            // Same draw as the first wave, but the non-special spawns use the
                            // overloads that pick a random variant and leave babies and bigs
                            // unchanged.
                            string restOfLevelEnemy = GetRandomEnemyFromWorld();

                            while (CharacterAlreadySpawned(restOfLevelEnemy))
                            {
                                restOfLevelEnemy = GetRandomEnemyFromWorld();
                            }

                            if (restOfLevelEnemy == "John")
                            {
                                SpawnEnemy("John", "Big");
                            }
                            else
                            {
                                if (numSpawnedOnLeft == numSpawnedOnRight)
                                {
                                    SpawnRandomEnemy();
                                }
                                else if (numSpawnedOnLeft < numSpawnedOnRight)
                                {
                                    SpawnRandomEnemy("Left");
                                }
                                else if (numSpawnedOnRight < numSpawnedOnLeft)
                                {
                                    SpawnRandomEnemy("Right");
                                }
                            }
                        }
                        else if (diffCounter == 4)
                        {
                            // Wave 4 turns the special name's variant around, spawning it as
                            // Small, while the other spawns still pick a random variant.
                            string restOfLevelEnemy = GetRandomEnemyFromWorld();

                            while (CharacterAlreadySpawned(restOfLevelEnemy))
                            {
                                restOfLevelEnemy = GetRandomEnemyFromWorld();
                            }

                            if (restOfLevelEnemy == "John")
                            {
                                SpawnEnemy("John", "Small");
                            }
                            else
                            {
                                if (numSpawnedOnLeft == numSpawnedOnRight)
                                {
                                    SpawnRandomEnemy();
                                }
                                else if (numSpawnedOnLeft < numSpawnedOnRight)
                                {
                                    SpawnRandomEnemy("Left");
                                }
                                else if (numSpawnedOnRight < numSpawnedOnLeft)
                                {
                                    SpawnRandomEnemy("Right");
                                }
                            }
                        }
                        else
                        {
                            // Waves 5 to 9 of world 3 skip the name draw and only balance sides,
                            // choosing among unspawned world enemies.
                            if (numSpawnedOnLeft == numSpawnedOnRight)
                            {
                                SpawnRandomEnemy();
                            }
                            else if (numSpawnedOnLeft < numSpawnedOnRight)
                            {
                                SpawnRandomEnemy("Left");
                            }
                            else if (numSpawnedOnRight < numSpawnedOnLeft)
                            {
                                SpawnRandomEnemy("Right");
                            }
                        }
                    }
                    else
                    {
                        // World 4 and later use the world 2 late-wave pattern: random small or big
                        // kinds, with the two sides kept even.
                        randomizer = Random.Range(0, 2); // Can return 0 or 1

                        // Left
                        if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                        {
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                            if (randomizer == 0)
                            {
                                babies++;
                            }
                            else if (randomizer == 1)
                            {
                                bigs++;
                            }

                            numSpawnedOnLeft++;
                        }
                        // Right
                        else if (numSpawnedOnRight <= numSpawnedOnLeft)
                        {
                            randomizer = Random.Range(3, 5); // Can return 3 or 4

                            Instantiate(enemyTypes[randomizer], spawnPoints[1], Quaternion.identity);

                            if (randomizer == 3)
                            {
                                babies++;
                            }
                            else if (randomizer == 4)
                            {
                                bigs++;
                            }

                            numSpawnedOnRight++;
                        }
                        else
                        {
                            randomizer = Random.Range(0, 2); // Can return 0 or 1

                            Instantiate(enemyTypes[randomizer], spawnPoints[0], Quaternion.identity);

                            if (randomizer == 0)
                            {
                                babies++;
                            }
                            else if (randomizer == 1)
                            {
                                bigs++;
                            }

                            numSpawnedOnLeft++;
                        }
                    }

                    //Adds to the enemy counter, increasing it each time an enemy spawns.
                    enemyCount++;
                }
                //Once 10 minions are spawned, start spawning hardcore enemeis.
                else
                {
                    // enemyCount is below one only when no enemy is alive, which holds at the
                    // first spawn of the hardcore wave right after the previous wave cleared; the
                    // two-second wait also delays that first spawn.
                    if (enemyCount < 1)
                    {
                        BGMManager.instance.startMusic(15);

                        currentTrack = 15;

                        yield return new WaitForSeconds(2);

                        BGMManager.instance.startMusic(8);

                        currentTrack = 8;
                    }

                    // Hardcore spawns use type 2 on the left and type 5 on the right, and world 1
                    // uses only the left.
                    if (enemyCounter == 1)
                    {
                        Instantiate(enemyTypes[2], spawnPoints[0], Quaternion.identity);
                    }
                    else
                    {
                        randomizer = Random.Range(0, 2); // Can return 0 or 1

                        // Left
                        if (randomizer == 0 && numSpawnedOnLeft <= numSpawnedOnRight)
                        {
                            Instantiate(enemyTypes[2], spawnPoints[0], Quaternion.identity);

                            numSpawnedOnLeft++;
                        }
                        // Right
                        else if (numSpawnedOnRight <= numSpawnedOnLeft)
                        {
                            Instantiate(enemyTypes[5], spawnPoints[1], Quaternion.identity);

                            numSpawnedOnRight++;
                        }
                        else
                        {
                            Instantiate(enemyTypes[2], spawnPoints[0], Quaternion.identity);

                            numSpawnedOnLeft++;
                        }
                    }

                    //increased counter for the big enemies
                    hardcores++;

                    //Adds onto the enemy counter
                    enemyCount++;
                }

                //Waits one second before spawning the next wave of enemies
                yield return new WaitForSeconds(1);

            }

            //Stops everything till the player destroys all the minions
            yield return StartCoroutine(EnemyCountLessThan(1));

            //opens a new world
            if (diffCounter >= 10)
            {
                // Each world runs waves with diffCounter 0 through 10, the last being the hardcore
                // wave; setting -1 here lets the increment below start the new world at 0.
                diffCounter = -1;
                enemyCounter++;
                // The loop condition is checked only at the top, so the player may have died
                // during the waits. Progress is saved only while the player is alive, and only
                // ever raised.
                if (LevelManager.instance.playerIsAlive && PlayerPrefs.GetInt("WorldsUnlocked") < enemyCounter)
                {
                    PlayerPrefs.SetInt("WorldsUnlocked", enemyCounter);
                }
                // The new world adds one more name, for example world 4 allows enemies[0] to
                // enemies[3].
                GetWorldEnemies(enemyCounter);
            }


            //Wait one second before starting a new wave
            yield return new WaitForSeconds(1);

            //Increased amount of enemies that spawned to get new ones.
            diffCounter++;
            // Clearing these per wave lets the same characters and music counters start fresh in
            // the next wave.
            hardcores = 0;
            bigs = 0;
            babies = 0;
            numSpawnedOnLeft = 0;
            numSpawnedOnRight = 0;
            currentlySpawnedCharacters.Clear();
        }
    }

    /// <summary>
    /// Picks a track by priority: any hardcores beat bigs, and bigs beat babies; within a kind a
    /// count of 1, 2 or 3 and more selects a rising track. For example, one big and two babies
    /// gives bigs == 1 and track 5.
    /// </summary>
    void Update()
    {
        //music stuff .... check the start methods for the track numbers

        //if statement fixes climbing bug
        if (currentTrack != 15)
        {
            // currentTrack is only changed here while it is not 15, so the transition set in Start
            // stays in place until the spawn loop moves it to 8.
            if (hardcores == 1)
            {
                currentTrack = 8;
            }
            else if (hardcores == 2)
            {
                currentTrack = 9;
            }
            else if (hardcores >= 3)
            {
                currentTrack = 10;
            }

            else if (bigs == 1)
            {
                currentTrack = 5;
            }
            else if (bigs == 2)
            {
                currentTrack = 6;
            }
            else if (bigs >= 3)
            {
                currentTrack = 7;
            }

            else if (babies == 1)
            {
                currentTrack = 1;
            }
            else if (babies == 2)
            {
                currentTrack = 2;
            }
            else if (babies >= 3)
            {
                currentTrack = 3;
            }
            else
            {
                // All three counters are zero right after the per-wave reset, which gives track 0
                // between waves.
                currentTrack = 0;
            }
        }

        //BGM
        if (LevelManager.instance.playerIsAlive && currentTrack != 15)
        {
            // changeMusic is called every frame while the player is alive, with whatever track the
            // counters give at that moment.
            BGMManager.instance.changeMusic(currentTrack);
        }
    }

    /// <summary>
    /// Start waits on this through StartCoroutine; it yields once per frame until enemyCount drops
    /// below the limit, so a wave ends only after EnemyDies has been called for each spawned enemy.
    /// </summary>
    IEnumerator EnemyCountLessThan(int limit)
    {
        while (enemyCount >= limit)
        {                   
            yield return 0;
        }
    }

    // Takes away from the enemy counter
    public void EnemyDies()
    {
        // Balances the increment made for each spawn in the loop; when it reaches zero, the
        // waiting coroutine lets the next wave begin.
        enemyCount--;
    }

    public void EnemyDies(int score)
    {
        enemyCount--;
        // Same decrement as the parameterless overload, and also passes the score on to
        // LevelManager.
        LevelManager.instance.AddScore(score);
    }

    //DEBUG - Draws red circles around the spawners
    void OnDrawGizmosSelected()
    {
        // Drawn only in the editor while the object is selected; each spawn point gets a red
        // sphere of radius 1.
        foreach (Vector3 spawnPoint in spawnPoints)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(spawnPoint, 1);
        }
    }

    /// <summary>
    /// Copies the names of the first `world` entries of enemies into worldEnemies; world 0 leaves
    /// the list empty, and a world larger than enemies.Length throws.
    /// </summary>
    void GetWorldEnemies(int world)
    {
        worldEnemies.Clear();

        for (int i = 0; i < world; i++)
        {
            worldEnemies.Add(enemies[i].enemyName);
        }
    }

    /// <summary>
    /// ArrayList.Contains compares with Equals, so strings match by value rather than by reference.
    /// </summary>
    private bool CharacterAlreadySpawned(string name)
    {
        if (currentlySpawnedCharacters.Contains(name))
        {
            return true;
        }
        return false;
    }

    private bool EnemyInWorld(string name)
    {
        if (worldEnemies.Contains(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so any index in the list can come
    /// back; the list must hold at least one name.
    /// </summary>
    private string GetRandomEnemyFromWorld()
    {
        return (string)worldEnemies[Random.Range(0, worldEnemies.Count)];
    }

    /// <summary>
    /// Picks variant 0 or 1 of the entry at index num and places it by the entry's source; a source
    /// that is neither Right nor Left spawns nothing but still records the name.
    /// </summary>
    private void SpawnEnemy(int num)
    {
        int randomizer = Random.Range(0, 2); // Can return 0 or 1

        if (enemies[num].source == "Right")
        {
            numSpawnedOnRight++;
            Instantiate(enemies[num].enemy[randomizer], spawnPoints[1], Quaternion.identity);
        }
        else if (enemies[num].source == "Left")
        {
            numSpawnedOnLeft++;
            Instantiate(enemies[num].enemy[randomizer], spawnPoints[0], Quaternion.identity);
        }

        currentlySpawnedCharacters.Add(enemies[num].enemyName);
    }

    /// <summary>
    /// Spawns the first entry whose name matches, picking variant 0 or 1 at random and leaving the
    /// music counters unchanged; if no name matches, nothing happens.
    /// </summary>
    private void SpawnEnemy(string name)
    {
        foreach(EnemyList enemy in enemies)
        {
            if(enemy.enemyName == name)
            {
                int randomizer = Random.Range(0, 2); // Can return 0 or 1

                if (enemy.source == "Right")
                {
                    numSpawnedOnRight++;
                    Instantiate(enemy.enemy[randomizer], spawnPoints[1], Quaternion.identity);
                }
                else if (enemy.source == "Left")
                {
                    numSpawnedOnLeft++;
                    Instantiate(enemy.enemy[randomizer], spawnPoints[0], Quaternion.identity);
                }

                currentlySpawnedCharacters.Add(enemy.enemyName);
                break;
            }
        }
    }

    /// <summary>
    /// Maps type to a variant index and a music counter: Small is 0 and babies, Big is 1 and bigs,
    /// Boss is 2 and hardcores. Random picks 0 or 1 without counting, and any other text uses 0
    /// without counting.
    /// </summary>
    private void SpawnEnemy(string name, string type)
    {
        foreach (EnemyList enemy in enemies)
        {
            if (enemy.enemyName == name)
            {
                int randomizer = 0;

                switch (type)
                {
                    case "Small":
                        randomizer = 0;
                        babies++;
                        break;
                    case "Big":
                        randomizer = 1;
                        bigs++;
                        break;
                    case "Boss":
                        randomizer = 2;
                        hardcores++;
                        break;
                    case "Random":
                        randomizer = Random.Range(0, 2); // Can return 0 or 1
                        break;
                    default:
                        randomizer = 0;
                        break;
                }

                if (enemy.source == "Right")
                {
                    numSpawnedOnRight++;
                    Instantiate(enemy.enemy[randomizer], spawnPoints[1], Quaternion.identity);
                }
                else if (enemy.source == "Left")
                {
                    numSpawnedOnLeft++;
                    Instantiate(enemy.enemy[randomizer], spawnPoints[0], Quaternion.identity);
                }

                currentlySpawnedCharacters.Add(enemy.enemyName);
                break;
            }
        }
    }

    /// <summary>
    /// Candidates are world enemies not yet spawned this wave, on either side; the chosen entry's
    /// source decides which side counter goes up, and at least one candidate must exist.
    /// </summary>
    private void SpawnRandomEnemy()
    {
        ArrayList canSpawnEnemies = new ArrayList();

        foreach(EnemyList enemy in enemies)
        {
            if(EnemyInWorld(enemy.enemyName) && !CharacterAlreadySpawned(enemy.enemyName))
            {
                canSpawnEnemies.Add(enemy);
            }
        }

        int randomizer = Random.Range(0, canSpawnEnemies.Count);

        EnemyList enemyToSpawn = (EnemyList)canSpawnEnemies[randomizer];

        SpawnEnemy(enemyToSpawn.enemyName);
    }

    /// <summary>
    /// Same candidate rule, limited to entries whose source equals the given side, so the spawn
    /// lands on the side that was behind.
    /// </summary>
    private void SpawnRandomEnemy(string source)
    {
        ArrayList canSpawnEnemies = new ArrayList();

        foreach (EnemyList enemy in enemies)
        {
            if (enemy.source == source && EnemyInWorld(enemy.enemyName) && !CharacterAlreadySpawned(enemy.enemyName))
            {
                canSpawnEnemies.Add(enemy);
            }
        }

        int randomizer = Random.Range(0, canSpawnEnemies.Count);

        EnemyList enemyToSpawn = (EnemyList)canSpawnEnemies[randomizer];

        SpawnEnemy(enemyToSpawn.enemyName);
    }

    /// <summary>
    /// Like the side-only overload, but passes type through so the chosen variant also raises the
    /// matching music counter.
    /// </summary>
    private void SpawnRandomEnemy(string source, string type)
    {
        ArrayList canSpawnEnemies = new ArrayList();

        foreach (EnemyList enemy in enemies)
        {
            if (enemy.source == source && EnemyInWorld(enemy.enemyName) && !CharacterAlreadySpawned(enemy.enemyName))
            {
                canSpawnEnemies.Add(enemy);
            }
        }

        int randomizer = Random.Range(0, canSpawnEnemies.Count);

        EnemyList enemyToSpawn = (EnemyList)canSpawnEnemies[randomizer];

        SpawnEnemy(enemyToSpawn.enemyName, type);
    }
}
