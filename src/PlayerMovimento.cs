/*
 * Moves the player by a velocity clamped to a play area whose size comes from PlayerInput's tile
 * counts and tile size, and mirrors the move in playerInput.posicao. Mover clamps and then
 * translates, ChecarColisaoHorizontal and ChecarColisaoVertical do the clamping, and MoverVertical
 * steps up or down by velocidadeVertical between y 0 and 320 while choosing the idle animation.
 * Start must run before Mover so the limits are set.
 */
using UnityEngine;

public class PlayerMovimento : MonoBehaviour
{
    public PlayerInput playerInput;
    private Animator playerAnimator;

    private int alturaDaTela;
    private int larguraDaTela;

    void Start()
    {
        alturaDaTela = playerInput.numTilesVerticais * playerInput.tamanhoTile;
        larguraDaTela = playerInput.numTilesHorizontais * playerInput.tamanhoTile;
        playerAnimator = gameObject.GetComponent<Animator>();
    }

    public void Mover(Vector3 velocity)
    {
        if(velocity.x != 0)
        {
            // The checks change velocity through ref, so the translation below uses the clamped
            // values.
            ChecarColisaoHorizontal(ref velocity);
        }

        if(velocity.y != 0)
        {
            ChecarColisaoVertical(ref velocity);
        }


        transform.Translate(velocity);
        // The checks read posicao rather than the transform, so this mirror must stay in step with
        // every move.
        playerInput.posicao = new Vector2(playerInput.posicao.x + velocity.x, playerInput.posicao.y + velocity.y);
    }

    public void MoverVertical(int direcaoMovimento)
    {
        
        //PRA CIMA
        if (direcaoMovimento == 1)
        {
            
            if(transform.position.y + playerInput.velocidadeVertical <= 320)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + playerInput.velocidadeVertical);
            }
            
            if(playerInput.dentroDagua)
            {
                playerAnimator.Play("IdleCimaAgua");
            }
            else
            {
                playerAnimator.Play("IdleCima");
            }
        }
        else //BAIXO
        {
            if(transform.position.y - playerInput.velocidadeVertical >= 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - playerInput.velocidadeVertical);
            }

            if (playerInput.dentroDagua)
            {
                playerAnimator.Play("IdleBaixoAgua");
            }
            else
            {
                playerAnimator.Play("IdleBaixo");
            }
            
        }
        
    }

    private void ChecarColisaoHorizontal(ref Vector3 velocity)
    {
       
        if(velocity.x > 0 && (playerInput.posicao.x + velocity.x > larguraDaTela - 16))
        {
            // Stops exactly at the right edge. For example, width 320 and posicao.x 300 with
            // velocity.x 10 gives 4.
            velocity.x = (larguraDaTela - 16) - playerInput.posicao.x;
        }   

        if(velocity.x < 0 && (playerInput.posicao.x + velocity.x < 0))
        {
            // A move past the left edge is cancelled entirely rather than shortened, so posicao.x
            // 3 with velocity.x -5 stays at 3.
            velocity.x = 0;
        }

        
    }

    private void ChecarColisaoVertical(ref Vector3 velocity)
    {

        // The top limit sits 96 below the area's height, and the bottom works like the left edge.
        if (velocity.y > 0 && (playerInput.posicao.y + velocity.y > alturaDaTela - 96))
        {
            velocity.y = (alturaDaTela - 96 ) - playerInput.posicao.y;
        }

        if (velocity.y < 0 && (playerInput.posicao.y + velocity.y < 0))
        {
            velocity.y = 0;
        }
    }

 



}
