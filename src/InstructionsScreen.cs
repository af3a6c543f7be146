using UnityEngine;
using UnityEngine.SceneManagement;

public class InstructionsScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Fixed 640x416 windowed, matching the 640-wide play area the items use.
        Screen.SetResolution(640, 416, false);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.Return))
        {
            SceneManager.LoadScene("Cena1");
        }
    }
}
