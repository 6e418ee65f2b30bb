/*
 * Moves its object right by step units every frame and up while Space is held. The rightward move
 * is not scaled by deltaTime, so its speed depends on frame rate.
 */
using UnityEngine;


public class Player : MonoBehaviour
{
    public static Player instance;

    public float step = 3f;
    public float jumpForce = 2f;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Space))
        {
            Jump();
        }
        transform.Translate(Vector3.right * step);

    }

    public void Jump()
    {
        transform.Translate(Vector3.up * jumpForce * Time.deltaTime);
    }
}
