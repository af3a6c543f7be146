/*
 * Makes a can pickup that feeds the hunger bar instead of the inventory. On overlap with a
 * Player-tagged collider, it calls RetardarFome on the SliderFome object, plays the pickup clip
 * and destroys itself. It is also destroyed once it is outside the 0–640 x range.
 */
using UnityEngine;

public class ItemLata : MonoBehaviour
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
        colliderBounds = collider.bounds;

        Vector2 pontoInferior = new Vector2(colliderBounds.min.x, colliderBounds.min.y);
        Vector2 pontoSuperior = new Vector2(colliderBounds.max.x , colliderBounds.max.y);
        Collider2D[] colisoes = Physics2D.OverlapAreaAll(pontoInferior, pontoSuperior);

        foreach(Collider2D c in colisoes)
        {
            // There is no inventory check here, so a can is taken even when all slots are full.
            if(c.CompareTag("Player"))
            {
                GameObject.Find("SliderFome").GetComponent<FomeController>().RetardarFome();
                playerInput.audioSourceCamera.PlayOneShot(playerInput.item, 1f);
                Destroy(gameObject);
            }
        }

        
        if(transform.position.x < 0 || transform.position.x > 640)
        {
            Destroy(gameObject);
        }
    }
}
