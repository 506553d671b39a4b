/*
 * Plays the ending sequence. On load it shows the negated stored score. It then steps the world
 * counter from 1 to 16 at timePerWorld intervals, and each step swaps the floor textures, world
 * objects, camera background and music through UpdateWorld. A short white flash closes the
 * sequence. The world field is the state every method reads, and world 15 also hides the player.
 * The two flicker coroutines alternate world and boss visuals with halving waits, and any command
 * sent to receiveCommand returns to the main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Ending : MonoBehaviour
{
    /// <summary>
    /// UpdateWorld indexes worldObjects[world - 1], so this must stay at least 1. Values at or past
    /// the array lengths fall back to slot 0.
    /// </summary>
    public int world = 1;
    public float timePerWorld;

    private static Ending _instance;
    public static Ending instance
    {
        get
        {
            return _instance;
        }
    }

    public WorldFloor[] worldFloors;
    public GameObject[] worldObjects;
    public GameObject world8PrewarObjects;
    public GameObject[] bossObjects;
    public Color[] worldBackgroundColors;
    public Color[] bossBackgroundColors;

    public GameObject whiteFlash;
    public SpriteRenderer flash;
    public GameObject player;
    public TextMesh finalScore;
    public SpriteRenderer white;

    /// <summary>
    /// The score text and the first world are set here, before Start begins the sequence.
    /// </summary>
    protected void Awake()
    {
        Application.targetFrameRate = 60;
        if (_instance)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }

        // The stored score is negated for display. A stored -1200 shows FINAL SCORE: 1200, and a
        // missing key shows 0.
        finalScore.text = "FINAL SCORE: " + (-1 * PlayerPrefs.GetInt("Score", 0));
        UpdateWorld();
    }

    public void Start()
    {
        PlayerPrefs.SetInt("WorldsUnlocked", 9);
        StartCoroutine(ShowEnding());
    }
    
    IEnumerator ShowEnding()
    {
        StartCoroutine(fadeIn(1.111f));

        // Sixteen passes show worlds 1 through 16, each held for timePerWorld. After the last
        // pass, world is 17 and the flash follows.
        for (int i = 0; i <= 15; i++)
        {
            UpdateWorld();
            // This is checked after UpdateWorld, so the player vanishes as world 15 appears and
            // stays hidden through the last pass.
            if (world == 15)
            {
                player.SetActive(false);
            }
            yield return new WaitForSeconds(timePerWorld);
            world++;
        }

        // The flash lasts half of secs, here 3/48 / 2 ≈ 0.031 s, counted in frame time.
        StartCoroutine(Flash(3.0f / 48.0f));
    }

    IEnumerator fadeIn(float duration)
    {
        // Alpha falls from 1 toward 0 in 0.05 s steps. With 1.111 the loop runs 23 times, about
        // 1.15 s, and ends at an alpha just above 0, so the closing assignment forces full
        // transparency.
        for (float elapsedTime = duration; elapsedTime >= 0.0f; elapsedTime -= 0.05f)
        {
            white.color = new Color(1,1,1,elapsedTime / duration);
            yield return new WaitForSeconds(0.05f);
        }
        white.color = new Color(1, 1, 1, 0);
    }

    IEnumerator Flash(float secs)
    {
        whiteFlash.SetActive(true);
        // At 60 fps each wait resumes on the next frame, adding about 0.0167 s per pass. Two
        // passes reach 0.033, which passes the 0.031 limit.
        for (float elapsedTime = 0.0f; elapsedTime < secs / 2.0f; elapsedTime += Time.deltaTime)
        {
            yield return new WaitForSeconds(0.005f);
        }

        whiteFlash.SetActive(false);
    }

    /// <summary>
    /// Alternates the boss visuals, shown for 0.05 s, with the world visuals, shown for interval,
    /// and halves interval until it is no longer above 0.05. It then leaves the boss look on. With
    /// secs 1.0 the world waits are 1, 0.5, 0.25, 0.125 and 0.0625, five cycles. A world equal to
    /// worldObjects.Length uses slot 0, and larger worlds change nothing.
    /// </summary>
    public IEnumerator FlickerBossBackground(float secs)
    {
        float interval = secs;
        float showInterval = 0.05f;
        if (world < worldObjects.Length)
        {
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = bossBackgroundColors[world];
                worldObjects[world].SetActive(false);
                bossObjects[world].SetActive(true);
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = worldBackgroundColors[world];
                worldObjects[world].SetActive(true);
                bossObjects[world].SetActive(false);
                yield return new WaitForSeconds(interval);
                interval /= 2.0f;
                yield return 0;
            }
            Camera.main.backgroundColor = bossBackgroundColors[world];
            worldObjects[world].SetActive(false);
            bossObjects[world].SetActive(true);
        } else if (world == worldObjects.Length)
        {
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = bossBackgroundColors[0];
                worldObjects[0].SetActive(false);
                bossObjects[0].SetActive(true);
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[0].SetActive(false);
                yield return new WaitForSeconds(interval);
                interval /= 2.0f;
                yield return 0;
            }
            Camera.main.backgroundColor = bossBackgroundColors[0];
            worldObjects[0].SetActive(false);
            bossObjects[0].SetActive(true);
        }
    }

    /// <summary>
    /// Flickers from the previous world's boss look to the new world's look with the same halving
    /// interval, then lets UpdateWorld set the final state.
    /// </summary>
    IEnumerator FlickerBackground(float secs)
    {
        float showInterval = 0.05f;
        float interval = secs;
        // When the World8IntroDeath key is missing or 1, world 8 gets its pre-war objects. The
        // arrays are rewritten in place, so for the rest of the scene the regular world-8 objects
        // act as its boss objects and its boss colour equals its world colour.
        if (world == 8 && PlayerPrefs.GetInt("World8IntroDeath", 1) == 1)
        {
            bossObjects[world] = worldObjects[world];
            worldObjects[world] = world8PrewarObjects;
            bossBackgroundColors[world] = worldBackgroundColors[world]; ;
        }
        if (world < worldObjects.Length)
        {
            while (interval > showInterval)
            {
                Camera.main.backgroundColor = worldBackgroundColors[world];
                worldObjects[world].SetActive(true);
                bossObjects[world - 1].SetActive(false);
                UpdateFloors(world);
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = bossBackgroundColors[world - 1];
                worldObjects[world].SetActive(false);
                bossObjects[world - 1].SetActive(true);
                UpdateFloors(world - 1);
                yield return new WaitForSeconds(interval);
                interval /= 2.0f;
                yield return 0;
            }
            Camera.main.backgroundColor = worldBackgroundColors[world];
            worldObjects[world].SetActive(true);
            bossObjects[world - 1].SetActive(false);
            UpdateWorld();
        }
        else if (world == worldObjects.Length)
        {
            while (interval > showInterval)
            {

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[world - 1].SetActive(false);
                UpdateFloors(0);
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = bossBackgroundColors[world - 1];
                worldObjects[0].SetActive(false);
                bossObjects[world - 1].SetActive(true);
                UpdateFloors(world - 1);
                yield return new WaitForSeconds(interval);
                interval /= 2.0f;
                yield return 0;
            }
            Camera.main.backgroundColor = worldBackgroundColors[0];
            worldObjects[0].SetActive(true);
            bossObjects[world - 1].SetActive(false);
            UpdateWorld();
        } else
        {
            while (interval > showInterval)
            {

                Camera.main.backgroundColor = worldBackgroundColors[0];
                worldObjects[0].SetActive(true);
                bossObjects[0].SetActive(false);
                UpdateFloors(0);
                yield return new WaitForSeconds(showInterval);

                Camera.main.backgroundColor = bossBackgroundColors[0];
                worldObjects[0].SetActive(false);
                bossObjects[0].SetActive(true);
                UpdateFloors(0);
                yield return new WaitForSeconds(interval);
                interval /= 2.0f;
                yield return 0;
            }
            Camera.main.backgroundColor = worldBackgroundColors[0];
            worldObjects[0].SetActive(true);
            bossObjects[0].SetActive(false);
            UpdateWorld();
        }
    }

    /// <summary>
    /// Floors and background use slot 0 once world reaches worldBackgroundColors.Length. Objects
    /// wrap from the last slot to slot 0 once world reaches worldObjects.Length.
    /// </summary>
    void UpdateWorld()
    {
        if (world < worldBackgroundColors.Length)
        {
            foreach (WorldFloor floor in worldFloors)
            {
                floor.UpdateTexture(world);
            }
        }
        else
        {
            foreach (WorldFloor floor in worldFloors)
            {
                floor.UpdateTexture(0);
            }
        }
        // Only the previous slot is switched off, so this relies on world having risen by one
        // since the last call.
        if (world < worldObjects.Length)
        {
            worldObjects[world - 1].SetActive(false);
            worldObjects[world].SetActive(true);
        }
        else
        {
            worldObjects[worldObjects.Length - 1].SetActive(false);
            worldObjects[0].SetActive(true);

        }
        if (world < worldBackgroundColors.Length)
        {
            Camera.main.backgroundColor = worldBackgroundColors[world];
        } else
        {
            Camera.main.backgroundColor = worldBackgroundColors[0];
        }

        // Worlds 9 and 11 each make two calls, which run in the order written. Worlds 1, 2, 4 and
        // 16 change no music.
        if (world == 3)
            NewBGMManager.instance.changeMusic("Base", 0);
        if (world == 5)
            NewBGMManager.instance.changeMusic("Jean", 1);
        if (world == 6)
            NewBGMManager.instance.changeMusic("Pierre", 1);
        if (world == 7)
            NewBGMManager.instance.changeMusic("John", 1);
        if (world == 8)
            NewBGMManager.instance.changeMusic("Lyco", 1);
        if (world == 9)
            NewBGMManager.instance.changeMusic("Vera", 1);
        if (world == 9)
            NewBGMManager.instance.changeMusic("Base", 1);
        if (world == 10)
            NewBGMManager.instance.changeMusic("ARP", 7);
        if (world == 11)
            NewBGMManager.instance.changeMusic("ARP", 5);
        if (world == 11)
            NewBGMManager.instance.changeMusic("Vera", -1);
        if (world == 12)
            NewBGMManager.instance.changeMusic("Lyco", -1);
        if (world == 13)
            NewBGMManager.instance.changeMusic("John", -1);
        if (world == 14)
            NewBGMManager.instance.changeMusic("Pierre", -1);
        if (world == 15)
            NewBGMManager.instance.changeMusic("Jean", 0);
    }

    /// <summary>
    /// The parameter hides the world field, so callers can show another world's floors without
    /// changing the current world.
    /// </summary>
    void UpdateFloors(int world)
    {
        foreach (WorldFloor floor in worldFloors)
        {
            floor.UpdateTexture(world);
        }
    }

    /// <summary>
    /// Every command, whatever its text, loads the Main Menu scene.
    /// </summary>
    public void receiveCommand(string command)
    {
        switch (command)
        {
            default:
                Application.LoadLevel("Main Menu");
                break;
        }
    }
}
