/*
 * Scores or kills on contact with the player. An enemy whose enemyIsAlive flag matches
 * GameController.isAlive is collected for 100 points; otherwise the colliding object is destroyed.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool enemyIsAlive;

    private AudioSource enemyAudioSource;
    public AudioClip enemyGet;

    // Use this for initialization
    void Start()
    {
        enemyAudioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            if ((GameController.instance.isAlive && enemyIsAlive) || (!GameController.instance.isAlive && !enemyIsAlive))
            {
                enemyAudioSource.PlayOneShot (enemyGet);
                GameController.instance.score += 100;
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                // The sprite is hidden at once, but the object lives two more seconds so the
                // one-shot sound is not cut off.
                Destroy (gameObject, 2);
            }else
            {
                Destroy(col.gameObject);
            }
        }
    }
}
