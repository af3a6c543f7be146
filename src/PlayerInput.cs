using UnityEngine;

/// <summary>
/// Reads the arrow keys each frame, moves the player and picks the walk animation. Also owns the
/// music and the sound clips other scripts play.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public bool movimentoHabilitado = true; // Booleana pra testes
    public int tamanhoTile = 16; // Em pixels
    public int numTilesHorizontais; // Número de tiles em separado no eixo horizontal (deve-se colocar um valor ímpar - Player está no centro)
    public int numTilesVerticais; // Número de tiles em separado no eixo vertical (deve-se colocar um valor ímpar - Player está no centro)
    public Vector2 posicao;
    public PlayerMovimento playerMovimento; // Scrippt que movimenta o player
    public float velocidadeHorizontal;
    public float velocidadeVertical;

    Vector3 velocity;

    public bool dentroDagua;
    public bool emCutscene;

    Animator animator;

    public AudioClip musica;
    public AudioClip item;
    public AudioClip gameover;
    public AudioClip mar;
    public AudioClip handitems;
    public AudioClip winscreen;

    /// <summary>
    /// Set in Start, so other scripts can only use these from then on.
    /// </summary>
    public AudioSource audioSourceCamera {get; set;}
    public AudioSource audioSourcePlayer {get; set;}

    // Start is called before the first frame update
    void Start()
    {
        // Determina a posição inicial.
        posicao = new Vector2(320, 32);

        animator = gameObject.GetComponent<Animator>();

        // Requires an object named "Main Camera" with an AudioSource for one-shot effects.
        audioSourceCamera = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        audioSourcePlayer = gameObject.GetComponent<AudioSource>();
        audioSourcePlayer.clip = musica;
        audioSourcePlayer.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        Application.Quit();
        
        // Reset every frame so movement stops as soon as the keys are released.
        velocity = Vector3.zero; // Parar o personagem

        // While this is false, only Escape is read and the player is not moved by input.
        if(movimentoHabilitado == true) // Controles do jogador
        {
        // Pressionando seta pra cima (Eixo Y positivo) // Seta pra baixo = Eixo Y negativo 
        // Pressionando seta pra esquerda (Eixo X negativo) // Seta pra direita = Eixo X positivo
        if(Input.GetKey(KeyCode.UpArrow))
        velocity.y = velocidadeHorizontal;
        else if(Input.GetKey(KeyCode.DownArrow))
        velocity.y = - velocidadeHorizontal;

        // Horizontal speed is used on both axes here, so velocidadeVertical has no effect.
        if(Input.GetKey(KeyCode.RightArrow))
        velocity.x = velocidadeHorizontal;
        else if(Input.GetKey(KeyCode.LeftArrow))
        velocity.x = - velocidadeHorizontal;

        // Currents call Mover separately, so input and drift add up within the same frame.
        playerMovimento.Mover(velocity);

        if(velocity.x == 0 && velocity.y == 0)
            animator.SetTrigger("parou");

        // Horizontal keys take priority for the animation when moving diagonally.
        if(velocity.x > 0)
        {
            // The water variants depend on the flag that the lanes and the sand set.
            if(dentroDagua)
                animator.Play("AndandoDireitaAgua");
            else
                animator.Play("AndandoDireita");
            
        }   
        else if(velocity.x < 0) 
        {
            if(dentroDagua)
                animator.Play("AndandoEsquerdaAgua");
            else
                animator.Play("AndandoEsquerda");
        }
        else if(velocity.y > 0)
        {
            if(dentroDagua)
                animator.Play("AndandoCimaAgua");
            else
                animator.Play("AndandoCima");
        }
        else if(velocity.y < 0)
        {
            if(dentroDagua)
                animator.Play("AndandoBaixoAgua");
            else
                animator.Play("AndandoBaixo");
        }
        }
    }
}
