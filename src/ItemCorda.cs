/*
 * Makes a rope pickup. Each frame it gathers colliders overlapping its current bounds. When one is
 * tagged Player and the inventory accepts rope, it plays the pickup clip and destroys itself.
 * Leaving the 0–640 x range also destroys it.
 */
using UnityEngine;

public class ItemCorda : MonoBehaviour
{
    PlayerInput playerInput;
    Inventario inventario;
    GameObject player;

    Collider2D collider;
    Bounds colliderBounds;
    
    // Start is called before the first frame update
    void Start()
    {
        playerInput = GameObject.Find("jogador").GetComponent<PlayerInput>();
        inventario = playerInput.GetComponent<Inventario>();
        collider = gameObject.GetComponent<Collider2D>();

        player = playerInput.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // The bounds are re-read every frame because the waves move this object.
        colliderBounds = collider.bounds;

        Vector2 pontoInferior = new Vector2(colliderBounds.min.x, colliderBounds.min.y);
        Vector2 pontoSuperior = new Vector2(colliderBounds.max.x , colliderBounds.max.y);
        Collider2D[] colisoes = Physics2D.OverlapAreaAll(pontoInferior, pontoSuperior);

        foreach(Collider2D c in colisoes)
        {
            // A full inventory makes AdicionarItem return false, so the rope stays afloat.
            if(c.CompareTag("Player") && inventario.AdicionarItem(Inventario.itens.corda))
            {
                playerInput.audioSourceCamera.PlayOneShot(playerInput.item, 1f);
                Destroy(gameObject);
            }
        }

        
        // The spawner places items at x 0 or 640, and both are still inside this range.
        if(transform.position.x < 0 || transform.position.x > 640)
        {
            Destroy(gameObject);
        }
    }
}
