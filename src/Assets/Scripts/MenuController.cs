using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Return loads the Main scene. Escape quits, which has no effect inside the editor.
        if (Input.GetKey(KeyCode.Return))
        {
            SceneManager.LoadScene("Main");
        }
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
