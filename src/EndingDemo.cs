/*
 * Runs a reduced ending scene. Start records this instance as the shared one and fades the white
 * overlay from opaque to clear in 0.05 s steps over about 1.15 s. Any command sent to
 * receiveCommand loads the main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndingDemo : MonoBehaviour {
    public int world = 1;
    public float timePerWorld;
    
    private static EndingDemo _instance;
    public static EndingDemo instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject whiteFlash;
    public SpriteRenderer flash;
    public GameObject player;
    public TextMesh finalScore;
    public SpriteRenderer white;
    
    public void Start()
    {
        // No duplicate check runs here, so the latest instance to start becomes the shared one.
        _instance = this;
        StartCoroutine(fadeIn(1.111f));
    }

    IEnumerator fadeIn(float duration)
    {
        for (float elapsedTime = duration; elapsedTime >= 0.0f; elapsedTime -= 0.05f)
        {
            white.color = new Color(1, 1, 1, elapsedTime / duration);
            yield return new WaitForSeconds(0.05f);
        }
        white.color = new Color(1, 1, 1, 0);
    }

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
