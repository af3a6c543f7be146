/*
 * Plays the whole game through scripted frames. Most tests call Cena1 to register the scenes,
 * start scene 0 and press Return, then feed key sets frame by frame through Engine.Frame and check
 * positions, animator states, sliders, inventory slots, played sounds and which panels are active.
 * Helpers find components by object name through Cenas.Achar, so each lookup reads the scene that
 * is loaded at that moment. Engine, its object list and AudioSource.played are static and shared
 * by every test, which is why parallel runs are disabled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, on the scenes that host/ builds, played frame by frame.</summary>
public class JogoTestes
{
    /// <summary>
    /// Arrow keys under short names, used as the keys held during frames.
    /// </summary>
    static readonly KeyCode Cima = KeyCode.UpArrow, Baixo = KeyCode.DownArrow, Direita = KeyCode.RightArrow, Esquerda = KeyCode.LeftArrow;

    // As the program does: scene 0, Return, then the first frame of "Cena1".
    static void Cena1()
    {
        // Registrar must run before Begin, because KitTestes.Cena replaces Engine.scenes with its
        // own single scene.
        Cenas.Registrar();
        Engine.Begin(0);
        // Return on scene 0 only requests Cena1. The load happens at the end of that frame, so a
        // second frame is needed for Cena1's first update.
        Engine.Frame(KeyCode.Return);
        Engine.Frame();
    }

    /// <summary>
    /// Holds the same keys for each of the `quantos` frames. With zero it runs no frame.
    /// </summary>
    internal static void Quadros(int quantos, params KeyCode[] teclas)
    {
        for (int i = 0; i < quantos; i++)
            Engine.Frame(teclas);
    }

    static T Em<T>(string nome) => Cenas.Achar(nome).GetComponent<T>();
    static Transform Jogador => Cenas.Achar("jogador").transform;
    /// <summary>
    /// Slot codes as the asserts read them: 0 is empty, 1 is madeira, 2 is corda.
    /// </summary>
    static int[] Slots => Em<Inventario>("jogador").inventario;

    // Items dropped where the player stands, in this order.
    static void Soltar(params Component[] prefabs)
    {
        // Items appear on the player, so they are picked up on the next frame. The first one
        // dropped takes the first free slot.
        foreach (var prefab in prefabs)
            Object.Instantiate(prefab, Jogador.position, Quaternion.identity);
    }

    [Fact]
    public void InstrucoesAjustaAJanelaEReturnCarregaCena1()
    {
        var saida = new StringWriter();
        // Each script line gives a key name, or - for no key, and a frame count. The line with the
        // unknown key "nada" is reported as ignored instead of being run.
        Cenas.Executar(new StringReader("- 1\nReturn 1\nnada 1\n- 1\nEscape 1\nUpArrow 5\n"), saida);
        var linhas = saida.ToString().Split(saida.NewLine).Where(l => l != "").ToArray();
        Assert.Equal("Instrucoes | tela 640x416 | sons ", linhas[0]);
        Assert.StartsWith("Cena1 | jogador (320,32)", linhas[1]);
        Assert.Equal("linha ignorada: nada 1", linhas[2]);
        // Cena1's starting state: three empty slots, no delivered items, hunger 10, thermometer 5
        // and timer 119.
        Assert.Contains("slots vazio,vazio,vazio | madeira 0 corda 0 | fome 10.00 termo 5.00 timer 119", linhas[3]);
        Assert.EndsWith("painel - | sons musica", linhas[3]);
        Assert.Equal(5, linhas.Length);
    }

    [Fact]
    public void SetasAndamComAnimacaoPorDirecaoEAgua()
    {
        Cena1();
        var animator = Em<Animator>("jogador");
        // From x 320, ten frames to the right reach 340, which is 2 units per frame.
        Quadros(10, Direita);
        Assert.Equal(new Vector3(340, 32), Jogador.position);
        Assert.Equal("AndandoDireita", animator.state);
        // A frame with no key fires the "parou" trigger.
        Quadros(1);
        Assert.Contains("parou", animator.triggers);
        // Forty frames up reach the water, and the walking state gains the Agua suffix.
        Quadros(40, Cima);
        Assert.Equal("AndandoCimaAgua", animator.state);
        Quadros(5, Esquerda);
        Assert.Equal(new Vector3(330, 112), Jogador.position);
        Assert.Equal("AndandoEsquerdaAgua", animator.state);
        Quadros(1, KeyCode.Escape);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BordasDaGradeLimitamOPassoOuOCancelam()
    {
        Cena1();
        var input = Em<PlayerInput>("jogador");
        // At 5 units per frame, 70 frames right from 320 would pass 670, but the walk stops at
        // 624. Later, 130 frames left would pass -300, but it stops at 4, so x stays within
        // 4..624.
        input.velocidadeHorizontal = 5;
        Quadros(60, Cima);
        Assert.Equal(320, Jogador.position.y);
        Quadros(60, Baixo);
        Quadros(70, Direita);
        Assert.Equal(624, Jogador.position.x);
        Quadros(130, Esquerda);
        Assert.Equal(new Vector3(4, 2), Jogador.position);
        // The logical grid position has to match the transform after the walk is clamped.
        Assert.Equal(new Vector2(4, 2), input.posicao);
    }

    [Fact]
    public void MoverVerticalSobeComUmEDesceComOutroValorEntre0E320()
    {
        Cena1();
        var movimento = Em<PlayerMovimento>("jogador");
        var animator = Em<Animator>("jogador");
        // Only 1 moves up: 32 becomes 48. Any other value, such as -1, 0 or 7, moves down.
        movimento.MoverVertical(1);
        Assert.Equal(48, Jogador.position.y);
        Assert.Equal("IdleCima", animator.state);
        movimento.MoverVertical(-1);
        Assert.Equal("IdleBaixo", animator.state);
        // Twenty steps of 16 would overshoot, but y stops at 320. Later, twenty downward steps
        // stop at 0.
        for (int i = 0; i < 20; i++)
            movimento.MoverVertical(1);
        Assert.Equal(320, Jogador.position.y);
        Quadros(1);
        // 0 counts as down: 320 becomes 304, and the state turns to IdleBaixoAgua.
        movimento.MoverVertical(0);
        Assert.Equal(304, Jogador.position.y);
        Assert.Equal("IdleBaixoAgua", animator.state);
        for (int i = 0; i < 20; i++)
            movimento.MoverVertical(7);
        Assert.Equal(0, Jogador.position.y);
    }

    [Fact]
    public void CorrentesEmpurramJogadorEItensEMudamDeVelocidade()
    {
        Cena1();
        var input = Em<PlayerInput>("jogador");
        // Thirty-two frames at 2 units per frame take y from 32 to 96, which is inside the water.
        Quadros(32, Cima);
        Assert.True(input.dentroDagua);
        Assert.Equal("IdleCimaAgua", Em<Animator>("jogador").state);
        // With the speed at 2 and no key held, ten frames push x from 320 to 340.
        Em<Onda>("onda1").velocidadeOnda = 2;
        Quadros(10);
        Assert.Equal(new Vector3(340, 96), Jogador.position);
        Assert.Equal(new Vector2(340, 96), input.posicao);
        // y 230 lies in onda3's band, 224 to 288 (see Corrente). At speed 1.5, four frames move
        // the rope from 100 to 106.
        var corda = Object.Instantiate(Em<GeradorItens>("GeradorItens").cordaPrefab, new Vector3(100, 230), Quaternion.identity);
        Em<Onda3>("onda3").velocidadeOnda = 1.5f;
        Quadros(4);
        Assert.Equal(106, corda.transform.position.x);

        var velocidades = new List<float>();
        // Fifteen seconds of frames while the currents change speed on their own. The test expects
        // no speed with a magnitude below 1.
        for (int i = 0; i < 15 * 60; i++)
        {
            Engine.Frame();
            velocidades.Add(Em<Onda>("onda1").velocidadeOnda);
        }
        Assert.All(velocidades, v => Assert.True(Mathf.Abs(v) >= 1));
        float[] atuais = { Em<Onda>("onda1").velocidadeOnda, Em<Onda2>("onda2").velocidadeOnda, Em<Onda3>("onda3").velocidadeOnda, Em<Onda4>("onda4").velocidadeOnda };
        // Each surface animation plays at the magnitude of its current's speed and is mirrored
        // through the sign of localScale.x.
        for (int i = 0; i < 4; i++)
        {
            var sobre = Em<Animator>("ondaPorCima" + (i + 1));
            Assert.NotEqual(0, atuais[i]);
            Assert.Equal(Mathf.Abs(atuais[i]), sobre.speed);
            Assert.Equal(Mathf.Sign(atuais[i]), Mathf.Sign(sobre.transform.localScale.x));
        }
    }

    [Fact]
    public void VoltarParaAreiaResolveOTurnoUmaVez()
    {
        Cena1();
        var input = Em<PlayerInput>("jogador");
        var animator = Em<Animator>("jogador");
        // Forty frames up and right lead into the water. Twenty-four frames down return to sand at
        // the starting tile (320,32), and the state becomes idle facing down.
        Quadros(40, Cima, Direita);
        Assert.True(input.dentroDagua);
        Quadros(24, Baixo);
        Assert.Equal(new Vector3(320, 32), Jogador.position);
        Assert.Equal(new Vector2(320, 32), input.posicao);
        Assert.False(input.dentroDagua);
        Assert.Equal("IdleBaixo", animator.state);
        // Walking left afterwards works normally (320 to 300), so the return to sand was handled
        // only once.
        Quadros(10, Esquerda);
        Assert.Equal(new Vector3(300, 32), Jogador.position);
        Assert.Equal("AndandoEsquerda", animator.state);
    }

    [Fact]
    public void GeradorSoltaItensDoLadoDeOndeVemACorrente()
    {
        Cena1();
        var vistos = new HashSet<GameObject>();
        var tempos = new List<float>();
        // Twenty seconds of frames. Each Item object is checked once, on the first frame it
        // appears.
        for (int i = 0; i < 20 * 60; i++)
        {
            Engine.Frame();
            foreach (var item in Engine.objects.Where(g => g.CompareTag("Item") && vistos.Add(g)).ToList())
            {
                var p = item.transform.position;
                tempos.Add(Time.time);
                Assert.InRange(p.y, 96, 319);
                Assert.Equal(Mathf.FloorToInt(p.y), p.y);
                // The item enters at x 0 when its band's current is positive, and at 640
                // otherwise.
                Assert.Equal(Mathf.Sign(Corrente(p.y)) == 1 ? 0 : 640, p.x);
            }
        }
        Assert.InRange(tempos.Count, 6, 20);
        // Intervals between spawns: successive differences of the spawn times.
        Assert.All(tempos.Skip(1).Zip(tempos, (t, antes) => t - antes), intervalo => Assert.InRange(intervalo, 0.99f, 3.04f));
    }

    /// <summary>
    /// Maps a height to its current band: below 160 is onda1, below 224 is onda2, below 288 is
    /// onda3, and everything else is onda4. For example, y 230 gives onda3.
    /// </summary>
    static float Corrente(float y)
    {
        if (y < 160) return Em<Onda>("onda1").velocidadeOnda;
        if (y < 224) return Em<Onda2>("onda2").velocidadeOnda;
        if (y < 288) return Em<Onda3>("onda3").velocidadeOnda;
        return Em<Onda4>("onda4").velocidadeOnda;
    }

    [Fact]
    public void CordaEMadeiraOcupamOPrimeiroSlotLivreComSom()
    {
        Cena1();
        var gerador = Em<GeradorItens>("GeradorItens");
        Soltar(gerador.cordaPrefab, gerador.madeiraPrefab);
        // Clearing the list keeps only the sounds made by the two pickups.
        AudioSource.played.Clear();
        Quadros(1);
        Assert.Equal(new[] { 2, 1, 0 }, Slots);
        // Each slot's first child holds an Image whose sprite name shows the item.
        var sprites = Enumerable.Range(1, 3).Select(i => Cenas.Achar("InventorySlot" + i).transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "corda", "madeira", "vazio" }, sprites);
        Assert.Equal(new[] { "item", "item" }, AudioSource.played);
        Assert.DoesNotContain(Engine.objects, g => g.CompareTag("Item"));
    }

    [Fact]
    public void InventarioCheioDeixaOItemBoiandoEItemForaDaTelaSome()
    {
        Cena1();
        var gerador = Em<GeradorItens>("GeradorItens");
        // Four madeira for three slots: three are picked up, and the fourth stays in the scene as
        // an Item.
        Soltar(gerador.madeiraPrefab, gerador.madeiraPrefab, gerador.madeiraPrefab, gerador.madeiraPrefab);
        Quadros(2);
        Assert.Equal(new[] { 1, 1, 1 }, Slots);
        Assert.Single(Engine.objects, g => g.CompareTag("Item"));
        // x 641 is just past the right edge. The comparison with null below uses the engine's
        // equality for destroyed objects.
        var fora = Object.Instantiate(gerador.cordaPrefab, new Vector3(641, 200), Quaternion.identity);
        Quadros(1);
        Assert.True(fora == null);
    }

    [Fact]
    public void LataRetardaAFomeAte10SemOcuparSlot()
    {
        Cena1();
        var fome = Em<Slider>("SliderFome");
        var lata = Em<GeradorItens>("GeradorItens").lataPrefab;
        // A lata adds 2 hunger (5 becomes 7) without using a slot. From 9 it stops at 10.
        fome.value = 5;
        Soltar(lata);
        Quadros(1);
        Assert.Equal(7, fome.value, 2);
        Assert.Equal(new[] { 0, 0, 0 }, Slots);
        Assert.Contains("item", AudioSource.played);
        fome.value = 9;
        Soltar(lata);
        Quadros(1);
        Assert.Equal(10, fome.value);
    }

    [Fact]
    public void FomeCaiForaDeCutsceneEZeradaTerminaOJogo()
    {
        Cena1();
        var fome = Em<Slider>("SliderFome");
        var input = Em<PlayerInput>("jogador");
        var antes = fome.value;
        // Sixty frames lower hunger by 0.05, and the drop pauses while emCutscene is set.
        Quadros(60);
        Assert.Equal(antes - 0.05f, fome.value, 3);
        input.emCutscene = true;
        Quadros(60);
        Assert.Equal(antes - 0.05f, fome.value, 3);
        input.emCutscene = false;
        // From 0.01 the slider reaches 0 and activates GameOver.
        fome.value = 0.01f;
        Quadros(60);
        Assert.Equal(0, fome.value);
        Assert.True(Cenas.Achar("GameOver").activeSelf);
    }

    [Fact]
    public void TermometroSobeNoFrioMaisNaAguaEDesceNaFogueira()
    {
        Cena1();
        var termo = Em<Slider>("Termometro");
        var antes = termo.value;
        // On sand the thermometer rises 0.1 per sixty frames, and in the water 0.3.
        Quadros(60);
        Assert.Equal(antes + 0.1f, termo.value, 3);
        Quadros(32, Cima);
        antes = termo.value;
        Quadros(60);
        Assert.Equal(antes + 0.3f, termo.value, 3);
        Quadros(24, Baixo);
        // Back on sand, 125 frames right lead the player near the fire, where the thermometer
        // falls 0.5 per sixty frames. Reaching 0 from 0.2 ends the game.
        Quadros(125, Direita);
        antes = termo.value;
        Quadros(60);
        Assert.Equal(antes - 0.5f, termo.value, 3);
        termo.value = 0.2f;
        Quadros(60);
        Assert.Equal(0, termo.value);
        Assert.True(Cenas.Achar("GameOver").activeSelf);
    }

    [Fact]
    public void EntregaNaJangadaContaLimitaEVence()
    {
        Cena1();
        var gerador = Em<GeradorItens>("GeradorItens");
        var jangada = Em<Jangada>("Jangada");
        // The player delivers 2 madeira and 1 corda at the raft: 4 becomes 6 and 0 becomes 1. The
        // slots empty and one "handitems" sound plays.
        jangada.madeiraTotal = 4;
        Soltar(gerador.madeiraPrefab, gerador.cordaPrefab, gerador.madeiraPrefab);
        Quadros(1);
        AudioSource.played.Clear();
        Quadros(130, Esquerda);
        Assert.Equal((6, 1), (jangada.madeiraTotal, jangada.cordaTotal));
        Assert.Equal(new[] { 0, 0, 0 }, Slots);
        Assert.Equal("jangadaSemiPronta", Em<SpriteRenderer>("Jangada").sprite.name);
        Assert.Equal(new[] { "handitems" }, AudioSource.played);
        Assert.False(Cenas.Achar("Win").activeSelf);

        // The player is still at the raft, so two frames deliver again. Madeira stays at its limit
        // of 10, and corda reaching 5 completes the raft and shows Win.
        jangada.madeiraTotal = 10;
        jangada.cordaTotal = 4;
        Soltar(gerador.madeiraPrefab, gerador.cordaPrefab, gerador.madeiraPrefab);
        Quadros(2);
        Assert.Equal((10, 5), (jangada.madeiraTotal, jangada.cordaTotal));
        Assert.Equal("jangadaCompleta", Em<SpriteRenderer>("Jangada").sprite.name);
        Assert.True(Cenas.Achar("Win").activeSelf);
    }

    [Fact]
    public void PlacarMostraOsTotaisDaJangada()
    {
        Cena1();
        var jangada = Em<Jangada>("Jangada");
        jangada.madeiraTotal = 7;
        jangada.cordaTotal = 3;
        Quadros(1);
        Assert.Equal(("7", "3"), (Em<Text>("TextoMadeira").text, Em<Text>("TextoCorda").text));
    }

    [Fact]
    public void TempoEsgotadoMostraDerrota()
    {
        Cena1();
        var musica = Em<PlayerInput>("jogador").audioSourcePlayer;
        // The counter starts at 119. After 119 seconds of frames nothing has ended yet, and the
        // next second runs the time out.
        Assert.Equal("119", Em<Text>("TimerNativo").text);
        Quadros(119 * 60);
        Assert.True(musica.isPlaying);
        Assert.False(Cenas.Achar("GameOver").activeSelf);
        AudioSource.played.Clear();
        Quadros(60);
        Assert.True(Cenas.Achar("GameOver").activeSelf);
        Assert.False(Cenas.Achar("Win").activeSelf);
        Assert.False(Cenas.Achar("HUD").activeSelf);
        Assert.False(musica.isPlaying);
        Assert.Equal(new[] { "gameover" }, AudioSource.played);
        Assert.Equal("mortenativo", Em<Animator>("GameOver").state);
    }

    [Fact]
    public void VitoriaTocaOJingleUmaVezEReiniciarCarregaCena1()
    {
        Cena1();
        var jangada = Em<Jangada>("Jangada");
        // Totals already at 10 and 5. Reaching the raft shows Win, and winscreen must play only
        // once even though more frames pass there.
        jangada.madeiraTotal = 10;
        jangada.cordaTotal = 5;
        Quadros(140, Esquerda);
        Assert.True(Cenas.Achar("Win").activeSelf);
        Assert.False(Cenas.Achar("HUD").activeSelf);
        Assert.Single(AudioSource.played, "winscreen");
        Em<GameFinisher>("jogador").RestartGame();
        // RestartGame's load happens at the end of a frame, so the second frame is the new Cena1's
        // first. It has the player back at the start and the timer reset.
        Quadros(2);
        Assert.Equal("Cena1", Engine.scene);
        Assert.Equal(new Vector3(320, 32), Jogador.position);
        Assert.False(Cenas.Achar("Win").activeSelf);
        Assert.Equal("119", Em<Text>("TimerNativo").text);
    }
}
