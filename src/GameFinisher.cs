/*
 * Runs the round's end states. Start finds the player, HUD, end panels and timer text by name.
 * Update then counts 120 seconds down, shows whole seconds and calls GameOver at zero. GameOver
 * and Win each show their panel, hide the HUD, stop the timer and the player's music, and play an
 * ending clip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameFinisher : MonoBehaviour
{
    GameObject panelGameOver;
    GameObject panelWin;
    GameObject hud;
    bool contandoTimer = true;
    float timerNativo = 120f;
    Text timerText;

    PlayerInput playerInput;

    public Animator animatorGameOver;

    bool winmusicplayed;

    // Start is called before the first frame update
    void Start()
    {
        playerInput = GameObject.Find("jogador").GetComponent<PlayerInput>();
        hud = GameObject.Find("HUD");
        var telaFinal = GameObject.Find("TelaWinLose");
        // Child order under TelaWinLose matters: index 0 is the game-over panel and index 1 is the
        // win panel.
        panelGameOver = telaFinal.transform.GetChild(0).gameObject;
        panelWin = telaFinal.transform.GetChild(1).gameObject;
        contandoTimer = true;
        timerText = GameObject.Find("TimerNativo").GetComponent<Text>();
        winmusicplayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(contandoTimer)
        {
            timerNativo -= Time.deltaTime;
            // With 119.4 seconds left, FloorToInt shows 119.
            timerText.text = Mathf.FloorToInt(timerNativo).ToString();
            
            if(timerNativo <= 0)
            {
                GameOver();
            }
        }
    }

    public void RestartGame() 
    {
        SceneManager.LoadScene("Cena1");
    }

    public void GameOver()
    {
        // Hunger and the thermometer call this every frame they stay at 0; the ending plays once.
        if(panelGameOver.activeSelf) return;
        panelGameOver.SetActive(true);
        contandoTimer = false;
        hud.SetActive(false);
        playerInput.audioSourcePlayer.Stop();
        playerInput.audioSourceCamera.PlayOneShot(playerInput.gameover, 1f);
        animatorGameOver.Play("mortenativo");
    }

    public void Win()
    {
        panelWin.SetActive(true);
        contandoTimer = false;
        hud.SetActive(false);
        playerInput.audioSourcePlayer.Stop();
        // Jangada calls Win every frame the player stands on the finished raft, so this flag plays
        // the win clip only once.
        if(!winmusicplayed)
        {
            playerInput.audioSourceCamera.PlayOneShot(playerInput.winscreen, 1f);
            winmusicplayed = true;
        }
    }
}
