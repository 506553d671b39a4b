/*
 * Runs the level as a chain of numbered worlds. A coroutine started from Start spawns each world's
 * roster of enemies in waves from a left or right spawn point, then a boss stage, then moves to
 * the next world. enemyCounter (the world) and diffCounter (the wave within it) drive every spawn
 * decision. enemyCount is raised by the name-based spawn helpers and lowered by the public
 * EnemyDies overloads, and each wave ends only when it drops below 1. Boss warnings and world
 * changes flicker the camera colour, scenery objects and floor textures between two looks with
 * halving intervals. Progress, unlocks and kill totals are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The per-world arrays (worldObjects, bossObjects and both colour arrays) use the world number
/// itself as the index, and slot 0 is reused as the look for any world at or past their length.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the left spawn point and index 1 the right one; the spawn helpers read no other
    /// entries.
    /// </summary>
    public Vector3[] spawnPoints;
    /// <summary>
    /// One entry per character; the roster of world N is the first N entries, and SpawnEnemy(name,
    /// type) indexes each entry's enemy array as Small 0, Big 1, Boss 2, MiniBoss 3, Final 4.
    /// </summary>
    public EnemyList[] enemies;
    // To generate enemies in random order
    public ArrayList worldEnemies = new ArrayList();
    /// <summary>
    /// Enemies alive now. RunLevel waits for this to fall below 1 before ending a wave, and checks
    /// it before playing a boss warning.
    /// </summary>
    public int enemyCount;
    /// <summary>
    /// Current world number. The initial 1 is replaced in Awake by the saved StartingWorld, which
    /// reads 0 when the key is missing.
    /// </summary>
    public int enemyCounter = 1;
    /// <summary>
    /// Wave index within the current world. RunLevel sets it to -1 on a world change so the
    /// increment after the wave makes it 0, and sets it to 11 to force the end-of-wave check to
    /// advance the world.
    /// </summary>
    public int diffCounter;

    // Singleton Instance
    private static EnemyManager _instance;

    /// <summary>
    /// Spawns made at each side during the current wave, zeroed when the wave ends.
    /// </summary>
    public int numSpawnedOnLeft;
    public int numSpawnedOnRight;
    /// <summary>
    /// Names spawned during the current wave, so the random pick skips a character already used
    /// this wave; cleared after each wave.
    /// </summary>
    public ArrayList currentlySpawnedCharacters = new ArrayList();

    /// <summary>
    /// Limits the boss warning to once per world; cleared when the world advances.
    /// </summary>
    public bool warningSoundPlayed;
    public WarningText warningSign;
    public WorldFloor[] worldFloors;

    // World 8 flicker
    public GameObject[] worldObjects;
    public GameObject world8PrewarObjects;
    public GameObject[] bossObjects;
    public Color[] worldBackgroundColors;
    public Color[] bossBackgroundColors;

    public GameObject whiteFlash;

    public SpriteRenderer flash;
    /// <summary>
    /// Returns the manager registered by the first Awake, and is null before that.
    /// </summary>
    public static EnemyManager instance
    {
        get {
            return _instance;
        }
    }
    /// <summary>
    /// Registers the singleton, restores the starting world, applies its look and registers enemy
    /// prefabs, all before Start launches RunLevel.
    /// </summary>
    protected void Awake()
    {
        if (_instance)
        {
            Destroy(gameObject);
        } else
            _instance = this;

        
        enemyCounter = PlayerPrefs.GetInt("StartingWorld");

        // For world 8 with the intro flag set (a missing key counts as set), three swaps happen.
        // The boss slot takes the normal world-8 scenery, the world slot takes the pre-war
        // scenery, and the boss colour copies the world colour. A later boss flicker then switches
        // from the pre-war look to the usual one; the arrays need at least nine slots.
        if (enemyCounter == 8 && PlayerPrefs.GetInt("World8IntroDeath",1) == 1)
        {
            bossObjects[enemyCounter] = worldObjects[enemyCounter];
            worldObjects[enemyCounter] = world8PrewarObjects;
            bossBackgroundColors[enemyCounter] = worldBackgroundColors[enemyCounter];
        }

        // Shows the starting world's floors, scenery and colour before the first wave.
        UpdateWorld();
        // Registers every variant prefab of every character with ObjectManager under the prefab's
        // own name, the same name the SpawnEnemy overloads pass to Spawn3D.
        foreach (EnemyList enemyList in enemies)
        {
            foreach(Transform enemy in enemyList.enemy)
            {
                ObjectManager.instance.AddNewObject(enemy.name, "Enemies/" + enemyList.enemyName, 1, "Enemies");
            }
        }
    }

    protected void Start()
    {
        StartCoroutine(RunLevel());
    }
    /// <summary>
    /// One pass of the outer loop is one wave; the coroutine stops only once LevelManager reports
    /// the player dead.
    /// </summary>
    IEnumerator RunLevel()
    {
        // Seeds Unity's random generator with the rounded game time plus 10; for example, 3.4
        // seconds gives seed 13.
        Random.seed = Mathf.RoundToInt(Time.time + 10f);
        GetWorldEnemies(enemyCounter);

        LevelManager.instance.UpdateUI();
        // Get to idle position
        yield return new WaitForSeconds(3f);

        while (LevelManager.instance.playerIsAlive)
        {
            // A wave has as many spawn steps as the world number, capped at 6, each followed by a
            // one-second wait; world 3 gives three steps, world 9 gives six.
            for (int i = 0; i < (enemyCounter > 6 ? 6 : enemyCounter); i++)
            {
                string enemyToSpawn = GetRandomEnemyFromWorld();
                // Redraws until the name has not yet been used this wave.
                while (CharacterAlreadySpawned(enemyToSpawn))
                {
                    enemyToSpawn = GetRandomEnemyFromWorld();
                }
                // Normal waves run while diffCounter is below 8, or below 6 in worlds 7 and 8;
                // after that the boss branch runs. With normal waves 0 to 7 and one boss wave,
                // worlds 1 to 6 each take nine waves.
                if (diffCounter < (enemyCounter > 6 && enemyCounter < 9 ? 6 : 8))
                {
                    if (enemyCounter == 1)
                    {
                        // Waves 0 and 1 use a random variant but keep Jean Small, wave 2 makes
                        // every spawn Big, and later waves are random. The single-argument
                        // SpawnEnemy picks variant 0 or 1, which is Small or Big.
                        if (diffCounter < 2)
                            if (enemyToSpawn == "Jean")
                                SpawnEnemy("Jean", "Small");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 2)
                            if (enemyToSpawn == "Jean")
                                SpawnEnemy("Jean", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 2)
                    {
                        // Wave 0 is all Small, waves 1 and 2 are random with Pierre kept Small,
                        // wave 3 is all Big, and later waves are random.
                        if (diffCounter == 0)
                            if (enemyToSpawn == "Pierre")
                                SpawnEnemy("Pierre", "Small");
                            else
                                SpawnEnemy(enemyToSpawn, "Small");
                        else if (diffCounter < 3)
                            if (enemyToSpawn == "Pierre")
                                SpawnEnemy("Pierre", "Small");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 3)
                            if (enemyToSpawn == "Pierre")
                                SpawnEnemy("Pierre", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 3)
                    {
                        // Follows world 2's pattern except that John is inverted: Big through wave
                        // 2, then Small on wave 3 while the others turn Big.
                        if (diffCounter == 0)
                            if (enemyToSpawn == "John")
                                SpawnEnemy("John", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Small");
                        else if (diffCounter < 3)
                            if (enemyToSpawn == "John")
                                SpawnEnemy("John", "Big");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 3)
                            if (enemyToSpawn == "John")
                                SpawnEnemy("John", "Small");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 4)
                    {
                        // Mirrors world 3 with Pierce as the inverted character.
                        if (diffCounter == 0)
                            if (enemyToSpawn == "Pierce")
                                SpawnEnemy("Pierce", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Small");
                        else if (diffCounter < 3)
                            if (enemyToSpawn == "Pierce")
                                SpawnEnemy("Pierce", "Big");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 3)
                            if (enemyToSpawn == "Pierce")
                                SpawnEnemy("Pierce", "Small");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 5)
                    {
                        // Follows world 2's pattern with Lyco in Pierre's place.
                        if (diffCounter == 0)
                            if (enemyToSpawn == "Lyco")
                                SpawnEnemy("Lyco", "Small");
                            else
                                SpawnEnemy(enemyToSpawn, "Small");
                        else if (diffCounter < 3)
                            if (enemyToSpawn == "Lyco")
                                SpawnEnemy("Lyco", "Small");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 3)
                            if (enemyToSpawn == "Lyco")
                                SpawnEnemy("Lyco", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 6)
                    {
                        // Follows world 2's pattern with Vera in Pierre's place.
                        if (diffCounter == 0)
                            if (enemyToSpawn == "Vera")
                                SpawnEnemy("Vera", "Small");
                            else
                                SpawnEnemy(enemyToSpawn, "Small");
                        else if (diffCounter < 3)
                            if (enemyToSpawn == "Vera")
                                SpawnEnemy("Vera", "Small");
                            else
                                SpawnEnemy(enemyToSpawn);
                        else if (diffCounter == 3)
                            if (enemyToSpawn == "Vera")
                                SpawnEnemy("Vera", "Big");
                            else
                                SpawnEnemy(enemyToSpawn, "Big");
                        else
                            SpawnEnemy(enemyToSpawn);
                    }
                    else if (enemyCounter == 7)
                    {
                        // On entering world 7, at the first step while the field is empty, this
                        // waits 2 seconds, shows the warning, plays the boss flicker and switches
                        // the music. warningSoundPlayed then keeps later waves from repeating it.
                        if (enemyCount < 1 && warningSoundPlayed == false)
                        {
                            yield return new WaitForSeconds(2.0f);
                            
                            warningSoundPlayed = true;
                            warningSign.Restart();

                            NewBGMManager.instance.resetAllMusic();
                            NewBGMManager.instance.changeMusic("Base", 2);

                            yield return StartCoroutine(FlickerBossBackground(0.95f));

                            NewBGMManager.instance.changeMusic("Base", 1);
                            // The ARP track index is the world number minus one, 6 here.
                            NewBGMManager.instance.changeMusic("ARP", enemyCounter - 1);
                            yield return new WaitForSeconds(2.0f);
                        }
                        // World 7 is a boss rush: waves 0, 1 and 2 each spawn a pair of earlier
                        // bosses on steps 0 and 2, two seconds apart. Wave 3 spawns nothing: it
                        // sets diffCounter to 11, its later steps fall into the boss branch where
                        // only step 0 spawns, and the end-of-wave check then advances to world 8.
                        if (diffCounter == 2)
                        {
                            if (i == 2)
                                SpawnEnemy("Vera", "Boss");
                            if (i == 0)
                                SpawnEnemy("Lyco", "Boss");
                        }
                        else if (diffCounter == 1)
                        {
                            if (i == 2)
                                SpawnEnemy("Pierce", "Boss");
                            if (i == 0)
                                SpawnEnemy("John", "Boss");
                        }
                        else if (diffCounter == 0)
                        {
                            if (i == 2)
                                SpawnEnemy("Pierre", "Boss");
                            if (i == 0)
                                SpawnEnemy("Jean", "Boss");
                        }
                        else
                        {
                            diffCounter = 11;
                        }

                    }
                    else if (enemyCounter == 8)
                    {
                        // Boss in World 8 DIES
                        if (PlayerPrefs.GetInt("World8IntroDeath", 1) == 1)
                        {
                            // With the intro flag set, each of waves 0 to 5 spawns the five
                            // first-world bosses on steps 0 to 4, the first after a 2-second
                            // delay. Waves 6 and 7 then go through the boss branch.
                            if (i == 0)
                            {
                                yield return new WaitForSeconds(2f);
                                SpawnEnemy("Jean", "Boss");
                            }
                            if (i == 1)
                                SpawnEnemy("Pierre", "Boss");
                            if (i == 2)
                                SpawnEnemy("John", "Boss");
                            if (i == 3)
                                SpawnEnemy("Lyco", "Boss");
                            if (i == 4)
                                SpawnEnemy("Vera", "Boss");
                        }
                        else if (PlayerPrefs.GetInt("World8IntroDeath", 1) == 0)
                        {
                            // Same warning sequence as world 7, but the music time is also
                            // restarted before the track changes.
                            if (enemyCount < 1 && warningSoundPlayed == false)
                            {
                                yield return new WaitForSeconds(2.0f);

                                warningSoundPlayed = true;
                                warningSign.Restart();

                                NewBGMManager.instance.resetAllMusic();
                                NewBGMManager.instance.resetMusicTime();
                                NewBGMManager.instance.changeMusic("Base", 2);

                                yield return StartCoroutine(FlickerBossBackground(0.95f));

                                NewBGMManager.instance.resetMusicTime();
                                NewBGMManager.instance.changeMusic("Base", 1);
                                NewBGMManager.instance.changeMusic("ARP", enemyCounter - 1);
                                yield return new WaitForSeconds(2.0f);
                            }
                            // With the intro flag cleared, waves 0 to 4 each spawn one Final
                            // variant at step 0, in the order Vera, Lyco, John, Pierre, Jean, and
                            // pass its transform to Tackles. Wave 5 sets diffCounter to 11 so the
                            // world advances.
                            if (diffCounter == 0)
                            {
                                if (i == 0)
                                {
                                    // The first Final spawn waits 2 seconds if the Uncaged key
                                    // exists at all, whatever its value, and 7 seconds otherwise.
                                    if (PlayerPrefs.HasKey("Uncaged"))
                                        yield return new WaitForSeconds(2f);
                                    else
                                        yield return new WaitForSeconds(7f);
                                    Tackles.instance.UpdateCurrentEnemy(SpawnEnemy("Vera", "Final"));
                                }
                            }
                            if (diffCounter == 1)
                            {
                                if (i == 0)
                                    Tackles.instance.UpdateCurrentEnemy(SpawnEnemy("Lyco", "Final"));
                                // Because each step waits one second, Tackles switches to Charging
                                // one second after Lyco appears.
                                if (i == 1)
                                    Tackles.instance.ChangeState("Charging");
                            }
                            if (diffCounter == 2)
                            {
                                if (i == 0)
                                    Tackles.instance.UpdateCurrentEnemy(SpawnEnemy("John", "Final"));
                            }
                            if (diffCounter == 3)
                            {
                                if (i == 0)
                                    Tackles.instance.UpdateCurrentEnemy(SpawnEnemy("Pierre", "Final"));
                            }
                            if (diffCounter == 4)
                            {
                                if (i == 0)
                                    Tackles.instance.UpdateCurrentEnemy(SpawnEnemy("Jean", "Final"));
                            }
                            if (diffCounter >= 5)
                                diffCounter = 11;
                        }
                    }
                    else
                    {
                        // Worlds 9 and up spawn random variants of randomly drawn roster names.
                        SpawnEnemy(enemyToSpawn);
                        // Once every roster name has been used this wave, the list empties so the
                        // redraw loop above can find a name again.
                        if (AllCharactersSpawned())
                            currentlySpawnedCharacters.Clear();
                    }
                }
                else
                {
                    // Spawn Boss
                    if (enemyCount < 1 && warningSoundPlayed == false)
                    {
                        // Runs once per world when the field is empty: warning, music restart, a
                        // 0.9-second boss flicker and a 4.45-second pause before the boss spawns.
                        warningSoundPlayed = true;
                        warningSign.Restart();

                        NewBGMManager.instance.resetAllMusic();
                        NewBGMManager.instance.resetMusicTime();
                        NewBGMManager.instance.changeMusic("Base", 2);
                        yield return StartCoroutine(FlickerBossBackground(0.9f));
                        NewBGMManager.instance.resetAllMusic();
                        NewBGMManager.instance.resetMusicTime();
                        NewBGMManager.instance.changeMusic("Base", 1);
                        NewBGMManager.instance.changeMusic("ARP", enemyCounter - 1);
                        yield return new WaitForSeconds(4.45f);
                    }
                    // World 1 has a single step per wave, so its boss spawns once. Worlds 2 to 6
                    // spawn only on step 0, and any other world spawns a Boss variant of the
                    // randomly drawn name on step 0.
                    if (enemyCounter == 1)
                        SpawnEnemy("Jean", "Boss");
                    else if (enemyCounter == 2)
                    {
                        if (i == 0)
                            SpawnEnemy("Pierre", "Boss");
                    }
                    else if (enemyCounter == 3)
                    {
                        if (i == 0)
                            SpawnEnemy("John", "Boss");
                    }
                    else if (enemyCounter == 4)
                    {
                        if (i == 0)
                            SpawnEnemy("Pierce", "Boss");
                    }
                    else if (enemyCounter == 5)
                    {
                        if (i == 0)
                            SpawnEnemy("Lyco", "Boss");
                    }
                    else if (enemyCounter == 6)
                    {
                        if (i == 0)
                            SpawnEnemy("Vera", "Boss");
                    }
                    else
                    {
                        if (i == 0)
                            SpawnEnemy(enemyToSpawn, "Boss");
                    }
                }
                yield return new WaitForSeconds(1.0f);
            }
            // Holds the wave open, checking every frame, until enemyCount falls below 1.
            yield return StartCoroutine(EnemyCountLessThan(1));

            // Proceed to next world
            if (diffCounter >= (enemyCounter ==  8 ? 8 : 8) && LevelManager.instance.playerIsAlive)
            {
                // Both arms of the threshold are 8, so reaching wave 8, or the jump value 11,
                // advances the world. The -1 becomes 0 at the increment further down.
                diffCounter = -1;
                enemyCounter++;

                // Entering world 8 always sets the intro flag, so arriving there takes the intro
                // waves.
                if (enemyCounter == 8)
                    PlayerPrefs.SetInt("World8IntroDeath", 1);


                // Raises the saved unlock level only when the new world is higher, and resets
                // DeathsBeforeMilestone at the same time.
                if (PlayerPrefs.GetInt("WorldsUnlocked") < enemyCounter)
                {
                    PlayerPrefs.SetInt("WorldsUnlocked", enemyCounter);
                    PlayerPrefs.SetInt("DeathsBeforeMilestone", 0);
                }

                GetWorldEnemies(enemyCounter);
                NewBGMManager.instance.resetAllMusic();
                NewBGMManager.instance.changeMusic("Base", 0);
                warningSoundPlayed = false;

                // enemyCounter must already hold the new world here, since FlickerBackground reads
                // the finished world as enemyCounter - 1.
                yield return StartCoroutine(FlickerBackground(0.95f));
            }

            yield return new WaitForSeconds(1f);
            diffCounter++;
            FollowTarget.instance.Hide();
            LevelManager.instance.UpdateUI();

            // In world 7, any count of 6 or more jumps to 11 so the next wave end advances the
            // world.
            if (enemyCounter == 7 && diffCounter >= 6)
                diffCounter = 11;

            // Per-wave bookkeeping resets last, after the world may have changed.
            numSpawnedOnLeft = 0;
            numSpawnedOnRight = 0;
            currentlySpawnedCharacters.Clear();
        }
    }
    /// <summary>
    /// Yields one frame at a time while enemyCount is at or above limit; a count already below
    /// limit ends the wait at once.
    /// </summary>
    IEnumerator EnemyCountLessThan(int limit)
    {
        while (enemyCount >= limit)
            yield return 0;
    }
    private bool CharacterAlreadySpawned(string name)
    {
        if (currentlySpawnedCharacters.Contains(name))
            return true;
        return false;
    }

    public void Update()
    {
    }

    /// <summary>
    /// Lowers the live count only, leaving score and kill totals alone.
    /// </summary>
    public void EnemyDies()
    {
        enemyCount--;
    }
    /// <summary>
    /// Lowers the live count and adds one to the saved TotalKills even without a LevelManager; the
    /// score is added only when one exists.
    /// </summary>
    public void EnemyDies(int score)
    {
        enemyCount--;
        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills", 0) + 1);
        if (LevelManager.instance)
        {
            LevelManager.instance.AddScore(score);
        }
    }
    /// <summary>
    /// Lowers the live count and, only when a LevelManager exists, records a kill and bumps
    /// TotalKills. When that total has just become 1, DeathsBeforeMilestone is reset.
    /// </summary>
    public void EnemyDies(int score, string enemyID, string enemyName, string enemyType, string causeOfDeath)
    {
        enemyCount--;
        if (LevelManager.instance)
        {
            LevelManager.instance.AddKill();
            PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills", 0) + 1);
            if (PlayerPrefs.GetInt("TotalKills", 1) == 1)
                PlayerPrefs.SetInt("DeathsBeforeMilestone", 0);
        }
    }

    /// <summary>
    /// Fades the flash sprite's alpha up to 1/8 over half of secs and back down, in 0.005-second
    /// steps. For secs 1 that is 100 steps each way, peaking at 0.5 / 0.5 / 8 = 0.125. Each
    /// WaitForSeconds resumes no sooner than the next frame, so a step usually lasts about one
    /// frame.
    /// </summary>
    IEnumerator Flash(float secs)
    {
        float elapsedTime = 0f;
        while (elapsedTime < secs / 2)
        {
            yield return new WaitForSeconds(0.005f);
            elapsedTime += 0.005f;
            flash.color = new Color(1, 1, 1, elapsedTime / (secs / 2) / 8);
        }

        while (elapsedTime > 0)
        {
            yield return new WaitForSeconds(0.005f);
            elapsedTime -= 0.005f;
            flash.color = new Color(1, 1, 1, elapsedTime / (secs / 2) / 8);
        }

        // Forces a fully clear colour, since the down-count can stop just past zero.
        flash.color = new Color(1, 1, 1, 0f);
    }

    /// <summary>
    /// Draws a red sphere of radius 1 at every spawn point while the object is selected in the
    /// editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        foreach (Vector3 spawnPoint in spawnPoints)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(spawnPoint, 1f);
        }
    }

    /// <summary>
    /// World N takes the names of the first N entries of enemies, cut at the array length; for
    /// example, world 3 gives enemies[0] to enemies[2].
    /// </summary>
    private void GetWorldEnemies(int world)
    {
        worldEnemies.Clear();
        for (int i = 0; i < world; i++)
        {
            if (i < enemies.Length)
                worldEnemies.Add(enemies[i].enemyName);
        }
    }
    private bool EnemyInWorld(string name)
    {
        if (worldEnemies.Contains(name))
            return true;
        return false;
    }

    /// <summary>
    /// True when every roster name appears in this wave's list; an empty roster gives true.
    /// </summary>
    private bool AllCharactersSpawned()
    {
        foreach (string character in worldEnemies)
        {
            if (!currentlySpawnedCharacters.Contains(character))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Picks a roster name uniformly, since the integer Random.Range excludes its upper bound. The
    /// roster must hold at least one name or index 0 is out of range.
    /// </summary>
    private string GetRandomEnemyFromWorld()
    {
        return (string)worldEnemies[Random.Range(0, worldEnemies.Count)];
    }

    /// <summary>
    /// Spawns by array index rather than by name. It creates the prefab with Instantiate instead of
    /// ObjectManager and leaves enemyCount and music untouched. A source other than Right or Left
    /// spawns nothing but still records the name.
    /// </summary>
    private void SpawnEnemy(int num)
    {
        int random = Random.Range(0, 2);
        if (enemies[num].source == "Right")
        {
            numSpawnedOnRight++;
            Instantiate(enemies[num].enemy[random], spawnPoints[1], Quaternion.identity);
        }
        else if (enemies[num].source == "Left")
        {
            numSpawnedOnLeft++;
            Instantiate(enemies[num].enemy[random], spawnPoints[0], Quaternion.identity);
        }
        currentlySpawnedCharacters.Add(enemies[num].enemyName);
    }
    /// <summary>
    /// Spawns variant 0 or 1 of the first character with that name and raises enemyCount; the same
    /// index is passed with the name to changeMusic. A source other than Right or Left spawns
    /// nothing, though the count, list and music still change. An unknown name does nothing.
    /// </summary>
    private void SpawnEnemy(string name)
    {
        foreach (EnemyList enemy in enemies)
        {
            if (enemy.enemyName == name)
            {
                int random = Random.Range(0, 2);
                if (enemy.source == "Right")
                {
                    numSpawnedOnRight++;
                    ObjectManager.instance.Spawn3D(enemy.enemy[random].name, spawnPoints[1]);
                }
                else if (enemy.source == "Left")
                {
                    numSpawnedOnLeft++;
                    ObjectManager.instance.Spawn3D(enemy.enemy[random].name, spawnPoints[0]);
                }
                currentlySpawnedCharacters.Add(enemy.enemyName);
                NewBGMManager.instance.changeMusic(enemy.enemyName, random);
                enemyCount++;
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Returns the spawned transform, or null with no changes when no entry has that name. An
    /// unknown type falls back to index 0. For example, ("Lyco", "Final") uses index 4, so that
    /// entry needs at least five variants.
    /// </summary>
    private Transform SpawnEnemy(string name, string type)
    {
        Transform enemyspawned;
        foreach (EnemyList enemy in enemies)
        {
            if (enemy.enemyName == name)
            {
                int choice = 0;
                switch (type)
                {
                    case "Small":
                        choice = 0;
                        break;
                    case "Big":
                        choice = 1;
                        break;
                    case "Boss":
                        choice = 2;
                        break;
                    case "MiniBoss":
                        choice = 3;
                        break;
                    case "Final":
                        choice = 4;
                        break;
                    case "Random":
                        // Gives 0 or 1, which is Small or Big.
                        choice = Random.Range(0, 2);
                        break;
                    default:
                        choice = 0;
                        break;
                }
                // Any source other than Right, including an unset one, spawns at the left point.
                if (enemy.source == "Right")
                {
                    numSpawnedOnRight++;
                    enemyspawned = ObjectManager.instance.Spawn3D(enemy.enemy[choice].name, spawnPoints[1]).transform;
                }
                else
                {
                    numSpawnedOnLeft++;
                    enemyspawned = ObjectManager.instance.Spawn3D(enemy.enemy[choice].name, spawnPoints[0]).transform;
                }
                currentlySpawnedCharacters.Add(enemy.enemyName);
                NewBGMManager.instance.changeMusic(enemy.enemyName, choice);
                enemyCount++;
                return enemyspawned;
            }
        }
        return null;
    }
    /// <summary>
    /// Alternates the current world's boss look and world look, then leaves the boss look on. Each
    /// cycle shows the boss for 0.05 seconds and the world for the current interval, which halves
    /// until it is no longer above 0.05. For example, secs 0.95 gives intervals 0.95, 0.475,
    /// 0.2375, 0.11875 and 0.059375: five flashes in about 2.1 seconds.
    /// </summary>
    public IEnumerator FlickerBossBackground(float secs)
    {
        float interval = secs;
        float showInterval = 0.05f;

        // if not final world
        if (enemyCounter < worldObjects.Length)
        {
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = bossBackgroundColors[enemyCounter];
                worldObjects[enemyCounter].SetActive(false);
                bossObjects[enemyCounter].SetActive(true);

                // Show flash of boss color
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = worldBackgroundColors[enemyCounter];
                worldObjects[enemyCounter].SetActive(true);
                bossObjects[enemyCounter].SetActive(false);

                yield return new WaitForSeconds(interval);

                interval = interval / 2;
                yield return 0;
            }
            Camera.main.backgroundColor = bossBackgroundColors[enemyCounter];
            worldObjects[enemyCounter].SetActive(false);
            bossObjects[enemyCounter].SetActive(true);
        }
        else
        {   // if final world
            // Worlds at or past the end of worldObjects use slot 0 for both looks.
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = bossBackgroundColors[0];
                worldObjects[0].SetActive(false);
                bossObjects[0].SetActive(true);

                // Show flash of boss color
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[0].SetActive(false);

                yield return new WaitForSeconds(interval);

                interval = interval / 2;
                yield return 0;
            }
            Camera.main.backgroundColor = bossBackgroundColors[0];
            worldObjects[0].SetActive(false);
            bossObjects[0].SetActive(true);
        }
    }

    /// <summary>
    /// Moves into a newly entered world. Each cycle shows the new world for 0.05 seconds and the
    /// previous world's boss look for the halving interval, then UpdateWorld settles the new world.
    /// enemyCounter must already hold the new world.
    /// </summary>
    private IEnumerator FlickerBackground(float secs)
    {
        float interval = secs;
        float showInterval = 0.05f;

        // Repeats Awake's world 8 swap. RunLevel has just set the flag on entering world 8, so the
        // new world shows its pre-war scenery and its boss slot holds the normal scenery.
        if (enemyCounter == 8 && PlayerPrefs.GetInt("World8IntroDeath",1) == 1)
        {
            bossObjects[enemyCounter] = worldObjects[enemyCounter];
            worldObjects[enemyCounter] = world8PrewarObjects;
            bossBackgroundColors[enemyCounter] = worldBackgroundColors[enemyCounter];
        }

        // if not final world
        if (enemyCounter < worldObjects.Length)
        {
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = worldBackgroundColors[enemyCounter];
                worldObjects[enemyCounter].SetActive(true);
                bossObjects[enemyCounter - 1].SetActive(false);
                // Floors flicker along with the scenery, swapping their texture for each look.
                UpdateFloors(enemyCounter);
                // Show flash of boss color
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = bossBackgroundColors[enemyCounter - 1];
                worldObjects[enemyCounter].SetActive(false);
                bossObjects[enemyCounter - 1].SetActive(true);
                UpdateFloors(enemyCounter - 1);
                yield return new WaitForSeconds(interval);

                interval = interval / 2;
                yield return 0;
            }

            Camera.main.backgroundColor = worldBackgroundColors[enemyCounter];
            worldObjects[enemyCounter].SetActive(true);
            bossObjects[enemyCounter - 1].SetActive(false);
            UpdateWorld();
        }
        else
        {   // if final world
            // The world just past the last slot wraps to slot 0 for the new look while flickering
            // out of the last boss look; worlds beyond that use slot 0 for both looks.
            if (enemyCounter == worldObjects.Length)
            {
                while (interval > showInterval)
                {
                    Camera.main.backgroundColor = worldBackgroundColors[0];
                    worldObjects[0].SetActive(true);
                    bossObjects[enemyCounter - 1].SetActive(false);
                    UpdateFloors(0);
                    // Show flash of boss color
                    yield return new WaitForSeconds(showInterval);

                    Camera.main.backgroundColor = bossBackgroundColors[enemyCounter - 1];
                    worldObjects[0].SetActive(false);
                    bossObjects[enemyCounter - 1].SetActive(true);
                    UpdateFloors(enemyCounter - 1);
                    yield return new WaitForSeconds(interval);

                    interval = interval / 2;
                    yield return 0;
                }

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[enemyCounter - 1].SetActive(false);
                UpdateWorld();
            }
            else
            {   // if Boss died
                while (interval > showInterval)
                {
                    Camera.main.backgroundColor = worldBackgroundColors[0];
                    worldObjects[0].SetActive(true);
                    bossObjects[0].SetActive(false);
                    UpdateFloors(0);
                    // Show flash of boss color
                    yield return new WaitForSeconds(showInterval);

                    Camera.main.backgroundColor = bossBackgroundColors[0];
                    worldObjects[0].SetActive(false);
                    bossObjects[0].SetActive(true);
                    UpdateFloors(0);
                    yield return new WaitForSeconds(interval);

                    interval = interval / 2;
                    yield return 0;
                }

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[0].SetActive(false);
                UpdateWorld();
            }
        }
        
    }

    /// <summary>
    /// Floor textures and camera colour use the world number while it is below
    /// worldBackgroundColors.Length, and slot 0 otherwise. Scenery hides the previous slot and
    /// shows the current one, or past the end hides the last slot and shows slot 0. The first
    /// scenery branch reads enemyCounter - 1, so world 0 there would index -1.
    /// </summary>
    void UpdateWorld()
    {
        if (enemyCounter < worldBackgroundColors.Length)
        {
            foreach (WorldFloor worldFloor in worldFloors)
                worldFloor.UpdateTexture(enemyCounter);
        }else
        {
            foreach (WorldFloor worldFloor in worldFloors)
                worldFloor.UpdateTexture(0);
        }
        if (enemyCounter < worldObjects.Length)
        {
            worldObjects[enemyCounter - 1].SetActive(false);
            worldObjects[enemyCounter].SetActive(true);
        }
        else
        {
            worldObjects[worldObjects.Length - 1].SetActive(false);
            worldObjects[0].SetActive(true);
        }
        if (enemyCounter < worldBackgroundColors.Length)
            Camera.main.backgroundColor = worldBackgroundColors[enemyCounter];
        else
            Camera.main.backgroundColor = worldBackgroundColors[0];
    }

    /// <summary>
    /// Sets every floor to the given world slot's texture without touching scenery or colour.
    /// </summary>
    void UpdateFloors(int world)
    {
        foreach (WorldFloor worldFloor in worldFloors)
            worldFloor.UpdateTexture(world);
    }

}
