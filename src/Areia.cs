/*
 * Ends the player's swim when they reach this sand area: while the player's y is between the
 * bottom of the cached collider bounds and 32 units below their top, a set dentroDagua flag calls
 * ResolverTurno and plays IdleBaixo, and then the flag is cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Areia : MonoBehaviour
{
    public PlayerMovimento playerMovimento;
    public PlayerInput playerInput;
    GameObject player;

    Collider2D collider;
    Bounds colliderBounds;

    // Start is called before the first frame update
    void Start()
    {
       collider = gameObject.GetComponent<Collider2D>();
       colliderBounds = collider.bounds;

       player = playerMovimento.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if(player.transform.position.y >= colliderBounds.min.y)
        {
            if(player.transform.position.y <= colliderBounds.max.y - 32 )
            {
                if(playerInput.dentroDagua == true)
                player.GetComponent<TurnoControl>().ResolverTurno();
                
                if(playerInput.dentroDagua == true)
                playerInput.GetComponent<Animator>().Play("IdleBaixo");
                
                // Clearing the flag means those two calls fire only on the first frame out of the
                // water.
                playerInput.dentroDagua = false;
            }
        }
    }
}
