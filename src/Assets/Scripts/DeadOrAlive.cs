using UnityEngine;

public class DeadOrAlive : MonoBehaviour
{
    public GameObject Alive;
    public GameObject Dead;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Exactly one of the two objects is active, following the global alive state every frame.
        Alive.SetActive(GameController.instance.isAlive);
        Dead.SetActive(!GameController.instance.isAlive);
    }
}
