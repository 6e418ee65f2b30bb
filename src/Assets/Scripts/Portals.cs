/*
 * Opens the ritual window as the player enters a portal trigger and handles its close on exit. On
 * exit it flips the game's mode if the ritual was completed, and re-randomizes the sequence either
 * way.
 */
using UnityEngine;

public class Portals : MonoBehaviour
{
    private AudioSource PortaleSource;
    public AudioClip AudioPortale;

    // Use this for initialization
    void Start()
    {
        PortaleSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            GameController.instance.isInPortal = true;
            GameController.instance.startRitualTime();
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            if (GameController.instance.ritualComplete)
            {
                // ResetMusic lets GameController start the clip for the new mode on its next
                // frame.
                GameController.instance.setAlive(!GameController.instance.isAlive);
                PortaleSource.PlayOneShot (AudioPortale);
                GameController.instance.ResetMusic();
            }
            // The new sequence comes first, then the images are rebuilt from it and the toggles
            // are cleared for the next portal.
            GameController.instance.randomSimbols();
            GUIController.instance.ResetToggle();
            GUIController.instance.ResetElements();
        }
    }
}
