using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drains the hunger slider toward zero over time and ends the game once it reaches zero.
/// </summary>
public class FomeController : MonoBehaviour
{
    public PlayerInput playerInput;
    
    public Slider fome;

    public float velocidadeFome;
    
    // Update is called once per frame
    void Update()
    {
        if(!playerInput.emCutscene)
        {
            // MoveTowards never goes below zero, so the equality check below is reached exactly.
            fome.value = Mathf.MoveTowards(fome.value, 0f, velocidadeFome * Time.deltaTime);
        }
        
        // Runs every frame while the value is zero; GameOver plays the ending only the first time.
        if(fome.value == 0)
        {
            playerInput.gameObject.GetComponent<GameFinisher>().GameOver();
        }
    }

    public void RetardarFome()
    {
        // Adds 2 but caps at 10; for example 9 becomes 10, not 11.
        if(fome.value <= 8)
        {
            fome.value += 2;
        }
        else
        {
            fome.value = 10;
        }
    }
}
