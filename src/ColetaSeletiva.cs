using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it changes nothing.
/// </summary>
public class ColetaSeletiva : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
