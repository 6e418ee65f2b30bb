/*
 * Keeps the camera at its starting x offset from the player, with y and z fixed at their starting
 * values.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    public Transform player;
    private Vector3 startposition;
    // Use this for initialization
    void Start()
    {
        startposition = transform.position;
    }



    void FixedUpdate()
    {
        transform.position = new Vector3(player.position.x + startposition.x, startposition.y, startposition.z);
    }
}
