/*
 * Moves the runner. Outside a portal it runs right at constant speed, with a hand-computed gravity
 * and jump, adds one point per frame and animates. Inside a portal it stops horizontally and
 * freezes its animation. Its child sprite is tinted by mode, and destroying the object triggers
 * game over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GiocatoreTemp : MonoBehaviour
{
    private bool isGrounded;
    public float jumpHeight = 4;
    public float timeToJumpApex = .4f;
    public float moveSpeed = 6;
    private float gravity;
    private float jumpVelocity;
    private Vector3 velocity;
    private Rigidbody m_RigidBody;
    private float distToGround;



    void Start()
    {
        m_RigidBody = GetComponent<Rigidbody>();
        distToGround = GetComponent<Collider>().bounds.extents.y;
        // Follows from h = g t²/2 and v = g t: with jumpHeight 4 and timeToJumpApex 0.4, gravity
        // is -8/0.16 = -50 and jumpVelocity is 50 * 0.4 = 20.
        gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
    }

    void Update()
    {
        if (!GameController.instance.isInPortal)
        {
            GameController.instance.score += 1;
            transform.GetChild(0).GetComponent<Animator>().enabled = true;

            // The ray from the centre reaches only 0.1 past the collider's half height, so it hits
            // only ground directly below.
            isGrounded = Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);

            if (isGrounded)
            {
                // Zeroing the vertical speed on the ground keeps gravity from piling up across
                // frames.
                velocity.y = 0;
            }

            if (Input.GetKey(KeyCode.Space))
            {
                if (isGrounded)
                {
                    velocity.y = jumpVelocity;
                }
            }
            velocity.x = moveSpeed;
            velocity.y += gravity * Time.deltaTime;
            m_RigidBody.velocity = new Vector3(velocity.x, velocity.y, 0);
        }else
        {
            transform.GetChild(0).GetComponent<Animator>().enabled = false;
            m_RigidBody.velocity = new Vector3(0, velocity.y, 0);
        }
        if (GameController.instance.isAlive)
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.cyan;
        }
    }

    void OnDestroy()
    {
        GUIController.instance.SetGameOver();
    }
}
