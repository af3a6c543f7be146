/*
 * Builds the raft from delivered materials and triggers the win. Each frame, Update checks the
 * player's position against the collider bounds cached in Start. Inside them, it calls UsarItens,
 * which calls AdicionarMadeira or AdicionarCorda once per carried item, and then RemoverItens.
 * Totals are clamped to their maxima, the sprite advances as they grow, and reaching both maxima
 * calls Win.
 */
using UnityEngine;

public class Jangada : MonoBehaviour
{
    public GameObject player;
    public Sprite jangadaSemiPronta;
    public Sprite jangadaCompleta;

    AudioSource audioSourceJangada;

    Collider2D collider;
    Bounds colliderBounds;
    public int madeiraMaxima;
    public int cordaMaxima;
    public int madeiraTotal {get; set;}
    public int cordaTotal {get; set;}

    PlayerInput playerInput;
    
    // Start is called before the first frame update
    void Start()
    {
        audioSourceJangada = gameObject.GetComponent<AudioSource>();

        collider = GetComponent<Collider2D>();
        colliderBounds = collider.bounds;

        playerInput = player.GetComponent<PlayerInput>();

        audioSourceJangada.clip = playerInput.handitems;
    }

    public void AdicionarMadeira()
    {
        madeiraTotal++;
        if(!audioSourceJangada.isPlaying)
        audioSourceJangada.Play();
        // Clamping lets the exact equality test in Update succeed even when more wood than needed
        // is delivered.
        if(madeiraTotal > madeiraMaxima)
        {
            madeiraTotal = madeiraMaxima;
        }
        // This uses integer division: with madeiraMaxima 10 and cordaMaxima 4, the half-built
        // sprite needs 5 wood and 4/5 = 0 rope.
        if(madeiraTotal >= madeiraMaxima/2 && cordaTotal >= cordaMaxima/5)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = jangadaSemiPronta;
        }
        if(madeiraTotal >= madeiraMaxima && cordaTotal >= cordaMaxima)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = jangadaCompleta;
        }
    }
    public void AdicionarCorda()
    {
        cordaTotal++;
        if(!audioSourceJangada.isPlaying)
        audioSourceJangada.Play();
        if(cordaTotal > cordaMaxima)
        {
            cordaTotal = cordaMaxima;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(player.transform.position.y >= colliderBounds.min.y)
        {
            if(player.transform.position.y <= colliderBounds.max.y - 32)
            {
                if(player.transform.position.x >= colliderBounds.min.x)
                {
                    // The top is trimmed by 32 and the right by 16, so the player must be that far
                    // inside the box.
                    if(player.transform.position.x <= colliderBounds.max.x - 16)
                    {
                        Inventario inventario = player.GetComponent<Inventario>();
                        inventario.UsarItens();
                        // Emptying the slots after using them keeps the next frame on the raft
                        // from counting the same items again.
                        inventario.RemoverItens();
                        if(cordaTotal == cordaMaxima && madeiraTotal == madeiraMaxima)
                        {
                            player.gameObject.GetComponent<GameFinisher>().Win();
                        }
                    }
                }
            }
        }
    }
}
