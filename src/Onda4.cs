/*
 * Drives the fourth wave lane. While the player's y is in its band, each frame it pushes the
 * player by velocidadeOnda and sets dentroDagua. It also translates every Item-tagged collider in
 * its bounds by that amount per frame. Every 3 to 15 seconds, MudarCorrente rerolls the speed and
 * sets the ondaPorCima4 animation pace to its size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Onda4 : MonoBehaviour
{
    public PlayerMovimento playerMovimento;
    public PlayerInput playerInput;
    
    GameObject player;

    Collider2D collider;
    Bounds colliderBounds;
    public float velocidadeOnda;

    Animator animator;

    // Timer pra lógica de mudar correnteza
    bool correnteMudou = false;

    int direcaoCorrente = -1;

    // Start is called before the first frame update
    void Start()
    {
       collider = gameObject.GetComponent<Collider2D>();
       colliderBounds = collider.bounds;

       player = playerMovimento.gameObject;
       animator = GameObject.Find("ondaPorCima4").GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!correnteMudou)
        {
            correnteMudou = true;
            // The flag stays true until MudarCorrente resets it, so a single Invoke is pending at
            // a time.
            Invoke("MudarCorrente", Random.Range(3f, 15f));
        }
        if(player.transform.position.y >= colliderBounds.min.y)
        {
            if(player.transform.position.y <= colliderBounds.max.y - 32 )
            {
                playerMovimento.Mover(new Vector3(velocidadeOnda, 0, 0));
                playerInput.dentroDagua = true;
            }
        }
        Collider2D[] colisoes = Physics2D.OverlapAreaAll(colliderBounds.min, colliderBounds.max);
        foreach(Collider2D c in colisoes)
        {
            if(c.CompareTag("Item"))
            {
                c.transform.Translate(new Vector3(velocidadeOnda, 0, 0));
            }
        }
    }

    void MudarCorrente()
    {
        int direcaoAntiga = (int)Mathf.Sign(velocidadeOnda);
        // This lane has no clamp. For example, Random.value 0.5 gives speed 0, and Mathf.Sign(0)
        // is 1, so the lane counts as flowing right.
        velocidadeOnda = Random.Range(1f,2.5f) * (Random.value * 2 - 1);
        animator.speed = Mathf.Abs(velocidadeOnda);

        // The overlay is flipped only when the sign changes, matching the new flow direction.
        if(direcaoAntiga != (int)Mathf.Sign(velocidadeOnda))
        {
            Vector3 scaleTemp = animator.gameObject.transform.localScale; 
            scaleTemp.x *= -1;
            animator.gameObject.transform.localScale = scaleTemp;
        }

        correnteMudou = false;
    }
}
