/*
 * Drives the HUD from GameController's shared state. Each frame it writes the score; while a
 * portal is open, it swaps the element images for toggles that the player picks in order.
 * toggleChange writes each pick into GameController.ElementsSelected at ritualCounter. Portals
 * calls ResetToggle and ResetElements on exit, and SetGameOver freezes play.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{

    public Image[] ElementImages;
    public Toggle[] ElementToggles;
    public Sprite[] ElementSprites;

    public static GUIController instance;

    public Text scoreText;
    public Image gameOver;

    void Awake()
    {
        gameOver.gameObject.SetActive(false);
        // Set in Awake so that GameController.Start, which calls ResetElements, finds it, since
        // every Awake runs before any Start.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = "SCORE: " + GameController.instance.score;
        if (GameController.instance.isInPortal)
        {
            for (int i = 0; i < ElementImages.Length; i++)
            {
                ElementImages[i].enabled = false;
            }
            for (int i = 0; i < ElementToggles.Length; i++)
            {
                ElementToggles[i].gameObject.SetActive(true);
            }

        }
        else
        {
            for (int i = 0; i < ElementImages.Length; i++)
            {
                ElementImages[i].enabled = true;
            }
            for (int i = 0; i < ElementToggles.Length; i++)
            {
                ElementToggles[i].gameObject.SetActive(false);
            }
            // Outside a portal the pick counter is held at zero, so the next ritual fills
            // ElementsSelected from slot 0.
            GameController.instance.ritualCounter = 0;
        }
    }

    public void toggleChange()
    {
        for (int i = 0; i < ElementToggles.Length; i++)
        {
            if (ElementToggles[i].isOn && ElementToggles[i].enabled && GameController.instance.isInPortal)
            {
                GameController.instance.ElementsSelected[GameController.instance.ritualCounter] = i;
                // Disabling the toggle keeps it from being recorded again on later toggle events;
                // ResetToggle re-enables it.
                ElementToggles[i].enabled = false;
                GameController.instance.addCounter();
            }
        }
    }

    public void ResetToggle()
    {
        for (int i = 0; i < ElementToggles.Length; i++)
        {
            ElementToggles[i].enabled = true;
            ElementToggles[i].isOn = false;
        }
    }

    public void ResetElements()
    {
        for (int i = 0; i < GameController.instance.Elements.Length; i++)
        {
            // Each element value picks a sprite: Elements {2,0,3,1} shows sprites 2, 0, 3, 1.
            // ElementImages must hold at least Elements.Length entries.
            ElementImages[i].sprite = ElementSprites[GameController.instance.Elements[i]];
        }
    }

    public void SetGameOver()
    {
        gameOver.gameObject.SetActive(true);
        GameController.instance.GameOver = true;
        // A timeScale of 0 halts deltaTime-based motion, while Update still runs, so
        // GameController can still read Return to reload.
        Time.timeScale = 0;
    }
}
