/*
 * Drives one wave lane. While the player's y is in the lane band, each frame it pushes the player
 * by velocidadeOnda and marks them as in water. It also translates every Item-tagged collider
 * inside its bounds by the same amount per frame. Every 3 to 15 seconds, MudarCorrente picks a new
 * speed, which GeradorItens reads to choose spawn sides.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Onda : MonoBehaviour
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

       animator = GameObject.Find("ondaPorCima1").GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!correnteMudou)
        {
            correnteMudou = true;
            // correnteMudou stays true until MudarCorrente runs, so only one change is ever
            // pending.
            Invoke("MudarCorrente", Random.Range(3f, 15f));
        }
        if(player.transform.position.y >= colliderBounds.min.y)
        {
            if(player.transform.position.y <= colliderBounds.max.y - 32 )
            {
                playerMovimento.Mover(new Vector3(velocidadeOnda, 0, 0));

                // Only this lane plays the in-water idle, and only on the frame the player enters
                // from dry ground.
                if(playerInput.dentroDagua == false)
                player.gameObject.GetComponent<Animator>().Play("IdleCimaAgua");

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
        velocidadeOnda = Random.Range(1f,2.5f) * (Random.value * 2 - 1);
        // For example, a range value of 2.0 and Random.value 0.3 give 2.0 * -0.4 = -0.8, which
        // falls inside (-1, 1) and becomes 1, so the lane then flows right.
        if(velocidadeOnda > -1 && velocidadeOnda < 1)
        velocidadeOnda = 1;

        animator.speed = Mathf.Abs(velocidadeOnda);

        // The overlay sprite is mirrored only when the sign flips, so it keeps facing the flow.
        if(direcaoAntiga != (int)Mathf.Sign(velocidadeOnda))
        {
            Vector3 scaleTemp = animator.gameObject.transform.localScale; 
            scaleTemp.x *= -1;
            animator.gameObject.transform.localScale = scaleTemp;
        }

        correnteMudou = false;
    }
}
