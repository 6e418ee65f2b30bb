/*
 * Scrolls a background panel against horizontal input while the player stands still, and chains
 * copies of itself: when the player enters a panel's trigger, a clone appears to its right and the
 * panel before it is destroyed.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject player;
    public float speedDivider;
    private GameObject father;
    private Vector3 previousPosition;

    // Use this for initialization
    void Start()
    {
        previousPosition = player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls only if the player did not move since last frame and no portal is open;
        // previousPosition is refreshed after the check, so the comparison spans one frame.
        if (previousPosition == player.transform.position && !GameController.instance.isInPortal)
        {
            transform.position = new Vector3(transform.position.x - Input.GetAxis("Horizontal") / speedDivider, transform.position.y, transform.position.z);
        }
        
        previousPosition = player.transform.position;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            // The clone sits one rect width to the right, overlapping by 0.1. This panel then
            // becomes the clone's father, so the clone removes it when the clone spawns its own
            // successor.
            GameObject newback = Instantiate(gameObject, new Vector3(transform.position.x + GetComponent<RectTransform>().rect.width - 0.1f, transform.position.y, transform.position.z), Quaternion.identity);
            if (father != null)
            {
                Destroy(father);
            }
            newback.SendMessage("setFather", gameObject);
        }
    }

    public void setFather(GameObject newfather)
    {
        father = newfather;
    }
}
