/*
 * Holds the game's shared state through a static instance: mode (isAlive), portal state, score,
 * enemy count and the ritual. A ritual is a random ordering of element values in Elements that the
 * player must repeat in ElementsSelected while a portal is open. Portals opens the ritual and
 * starts its timer, and GUIController records the picks. Update closes the ritual on timeout or
 * once every slot is filled, scoring 1000 for an exact match. It also plays the music clip for the
 * current mode and handles the quit and restart keys.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public bool isAlive;
    public bool isInPortal;
    public int enemyCount;

    public int[] Elements;
    /// <summary>
    /// Four slots, with -1 meaning no pick; element values are drawn from 0..3, so -1 never
    /// matches.
    /// </summary>
    public int[] ElementsSelected = new int[] { -1, -1, -1, -1 };
    public bool ritualComplete;
    public float disposalTime;

    public float startRitual;
    public int ritualCounter;

    public int score;

    public bool isPlaying;

    public bool GameOver;

    private AudioSource gameControllerAudioSource;
    public AudioClip daylightClip;
    public AudioClip spiritClip;

    public List<int> numbers = new List<int>();

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        isAlive = true;
        ritualComplete = false;
        isInPortal = false;

        for (int i = 0; i < 4; i++)
        {
            numbers.Add(i);
        }

        // Draws without replacement from 0..3, so Elements holds distinct values and can have at
        // most four entries. For example, drawing index 2 from {0,1,2,3} yields 2 and leaves
        // {0,1,3}.
        for (int i = 0; i < Elements.Length; i++)
        {
            int temp = Random.Range(0, numbers.Count);
            Elements[i] = numbers[temp];
            numbers.RemoveAt(temp);
        }
        for (int i = 0; i < numbers.Count; i++)
        {
            numbers.RemoveAt(i);
        }

        // Relies on GUIController.instance, which is set in GUIController's Awake before any Start
        // runs.
        GUIController.instance.ResetElements();
        score = 0;
        gameControllerAudioSource = GetComponent<AudioSource>();
        Time.timeScale =1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKey(KeyCode.Return) && GameOver)
        {
            SceneManager.LoadScene("Main");
        }

        // startRitual == 0 covers the case where no portal has been entered yet; ritualCounter
        // reaching Elements.Length means every pick has been made.
        if (Time.time - startRitual > disposalTime || startRitual == 0 || ritualCounter == Elements.Length)
        {
            GameController.instance.isInPortal = false;
            checkRitual();
        }

        // isPlaying limits each clip to one start per mode; ResetMusic clears the flag, so the
        // next frame plays the clip for the new mode.
        if (GameController.instance.isAlive && !isPlaying)
        {
            gameControllerAudioSource.PlayOneShot (daylightClip);
            isPlaying = true;
        }else if (!GameController.instance.isAlive && !isPlaying)
        {
            gameControllerAudioSource.PlayOneShot (spiritClip);
            isPlaying = true;
        }
    }


    public void setAlive(bool value)
    {
        isAlive = value;
    }

    public void ResetEnemy()
    {
        enemyCount = 0;
    }

    public void AddEnemy()
    {
        enemyCount++;
    }

    public void startRitualTime()
    {
        startRitual = Time.time;
    }

    public void setAnswer(int[] answers)
    {
        for (int i = 0; i < ElementsSelected.Length; i++)
        {
            ElementsSelected[i] = answers[i];
        }
    }

    private void checkRitual()
    {
        ritualComplete = true;
        for (int i = 0; i < Elements.Length; i++)
        {

            // Order matters: a selection {0,2,...} against Elements {2,0,...} already fails at
            // slot 0.
            if (ElementsSelected[i] != Elements[i])
            {
                ritualComplete = false;
            }
        }

        if (ritualComplete)
        {
            GameController.instance.score += 1000;
        }

    }

    public void randomSimbols()
    {
        for (int i = 0; i < 4; i++)
        {
            numbers.Add(i);
        }

        for (int i = 0; i < Elements.Length; i++)
        {
            int temp = Random.Range(0, numbers.Count);
            Elements[i] = numbers[temp];
            numbers.RemoveAt(temp);
        }

        // Clearing the picks to -1 keeps the previous ritual's choices from matching the new
        // sequence.
        for (int i = 0; i < ElementsSelected.Length; i++)
        {
            ElementsSelected[i] = -1;
        }

        for (int i = 0; i < numbers.Count; i++)
        {
            numbers.RemoveAt(i);
        }
    }

    public void addCounter()
    {
        ritualCounter++;
    }

    public void ResetMusic()
    {
        gameControllerAudioSource.Stop();
        isPlaying = false;
    }
}
