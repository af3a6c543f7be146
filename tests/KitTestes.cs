/*
 * Tests the reusable components one at a time. Each test builds a scene list with a single scene,
 * whose setup lambda creates objects and stores the components in locals; it then starts that
 * scene and drives frames with chosen keys. Assertions read back transforms, event logs, text and
 * timings. The JogoTestes helpers are imported statically, so Quadros here runs frames the same
 * way as in the game tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static JogoTestes;

/// <summary>The toolkit in GameJamUnity.cs, attached as a scene author would, on the stand-in's frames.</summary>
public class KitTestes
{
    /// <summary>
    /// Replaces every registered scene. Begin(0) then runs montar, which fills the test's locals
    /// before the body reads them.
    /// </summary>
    static void Cena(Action montar)
    {
        Engine.scenes.Clear();
        Engine.scenes.Add(("Kit", montar));
        Engine.Begin(0);
    }

    [Fact]
    public void DestroyerRemoveSeuObjetoNoFimDoQuadro()
    {
        Destroyer destroyer = null;
        Cena(() => destroyer = new GameObject("caixa").AddComponent<Destroyer>());
        // Destruction is deferred to the end of the frame, so the object can still be found until
        // Engine.Frame runs.
        destroyer.Destroy();
        Assert.NotNull(GameObject.Find("caixa"));
        Engine.Frame();
        Assert.Null(GameObject.Find("caixa"));
        Assert.True(destroyer == null);
    }

    [Fact]
    public void FollowTargetSegueOsEixosMarcadosDepoisDoUpdateDoAlvo()
    {
        FollowTarget seguidor = null;
        Cena(() =>
        {
            seguidor = new GameObject("seguidor").AddComponent<FollowTarget>();
            seguidor.transform.position = new Vector3(0, 0, 9);
            // With speed 1 and RightArrow held, the target moves from x 0 to 1. The follower lands
            // at target plus dist on x and y only, (1+1, 0+2), and keeps its own z of 9. This
            // shows it reads the target after the target's update in the same frame.
            var alvo = new GameObject("alvo").AddComponent<PlayerMovement>();
            alvo.speed = 1;
            seguidor.target = alvo.transform;
            seguidor.dist = new Vector3(1, 2, 3);
            seguidor.applyToX = seguidor.applyToY = true;
        });
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal(new Vector3(2, 2, 9), seguidor.transform.position);
    }

    [Fact]
    public void EventosDeContatoDisparamUmaVezPorContatoEFiltramTags()
    {
        var log = new List<string>();
        GameObject movel = null;
        Cena(() =>
        {
            var sensor = new GameObject("sensor");
            sensor.AddComponent<BoxCollider2D>().isTrigger = true;
            var entra = sensor.AddComponent<OnTriggerEnter2DEvent>();
            entra.tags = new[] { "Player" };
            entra.OnEvent.AddListener(c => log.Add("entrou " + c.gameObject.name));
            sensor.AddComponent<OnTriggerExit2DEvent>().OnEvent.AddListener(c => log.Add("saiu " + c.gameObject.name));
            var parede = new GameObject("parede");
            parede.transform.position = new Vector3(10, 0);
            parede.AddComponent<BoxCollider2D>();
            parede.AddComponent<OnCollisionEnter2DEvent>().OnEvent.AddListener(c => log.Add("bateu " + c.gameObject.name));
            var solta = parede.AddComponent<OnCollisionExit2DEvent>();
            solta.tags = new[] { "Inimigo", "Player" };
            solta.OnEvent.AddListener(c => log.Add("soltou " + c.gameObject.name));
            movel = new GameObject("movel") { tag = "Inimigo" };
            movel.transform.position = new Vector3(-5, 0);
            movel.AddComponent<BoxCollider2D>();
        });
        // Sensor at 0 and wall at 10. As Inimigo, the trigger entry at 0 is filtered out, and
        // staying at 0 for a second frame fires nothing. Moving to 5 logs the unfiltered exit, 10
        // hits the wall, and 20 leaves it through the Inimigo tag.
        foreach (var x in new[] { 0f, 0, 5, 10, 20 })
        {
            movel.transform.position = new Vector3(x, 0);
            Engine.Frame();
        }
        // As Player, entering the sensor at 0 now passes the filter, and leaving at 5 logs the
        // exit.
        movel.tag = "Player";
        foreach (var x in new[] { 0f, 5 })
        {
            movel.transform.position = new Vector3(x, 0);
            Engine.Frame();
        }
        Assert.Equal(new[] { "saiu movel", "bateu movel", "soltou movel", "entrou movel", "saiu movel" }, log);
    }

    [Fact]
    public void OnKeyDaOEstadoACadaQuadroEDownEUpNaMudanca()
    {
        var log = new List<string>();
        Cena(() =>
        {
            var teclado = new GameObject("teclado");
            var tecla = teclado.AddComponent<OnKey>();
            tecla.keyCode = KeyCode.Space;
            tecla.OnEvent.AddListener(apertada => log.Add(apertada ? "1" : "0"));
            var desce = teclado.AddComponent<OnKeyDown>();
            desce.keyCode = KeyCode.Space;
            desce.OnEvent.AddListener(() => log.Add("down"));
            var sobe = teclado.AddComponent<OnKeyUp>();
            sobe.keyCode = KeyCode.Space;
            sobe.OnEvent.AddListener(() => log.Add("up"));
        });
        // OnKey reports 0 or 1 each frame. On the frame Space is first held, "1" comes before
        // "down", and on the release frame "0" comes before "up".
        Engine.Frame();
        Engine.Frame(KeyCode.Space);
        Engine.Frame(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(new[] { "0", "1", "down", "1", "0", "up" }, log);
    }

    [Fact]
    public void PlayerControllerPousaAndaViraPulaSoNoChaoEAndaNaPlataforma()
    {
        var log = new List<string>();
        PlayerController jogador = null;
        Rigidbody2D plataforma = null;
        Cena(() =>
        {
            var chao = new GameObject("plataforma") { layer = 8 };
            chao.transform.position = new Vector3(0, -1);
            chao.AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
            plataforma = chao.AddComponent<Rigidbody2D>();
            var corpo = new GameObject("jogador");
            corpo.AddComponent<MeshRenderer>();
            var pes = corpo.AddComponent<BoxCollider2D>();
            jogador = corpo.AddComponent<PlayerController>();
            jogador.feetCollider = pes;
            // The mask bit 8 matches the platform's layer 8, so contact with it counts as ground.
            jogador.platformLayers = 1 << 8;
            jogador.walkSpeed = 2;
            corpo.AddComponent<OnCollisionEnter2DEvent>().OnEvent.AddListener(jogador.OnFeetCollisionEnter);
            corpo.AddComponent<OnCollisionExit2DEvent>().OnEvent.AddListener(jogador.OnFeetCollisionExit);
            jogador.OnLand.AddListener(() => log.Add("land"));
            jogador.OnAir.AddListener(() => log.Add("air"));
            jogador.OnMoving.AddListener(() => log.Add("moving"));
            jogador.OnStop.AddListener(() => log.Add("stop"));
            jogador.OnJump.AddListener(() => log.Add("jump"));
        });
        Engine.Frame();
        Assert.Equal(Color.blue, jogador.GetComponent<MeshRenderer>().material.color);
        jogador.InputHorizontal = 1;
        // walkSpeed 2 for thirty frames gives x 1, which is half a second at sixty frames per
        // second.
        Quadros(30);
        Assert.Equal(1, jogador.transform.position.x, 3);
        jogador.InputHorizontal = -1;
        Quadros(1);
        Assert.Equal(-1, jogador.transform.localScale.x);
        jogador.InputHorizontal = 0;
        // With no input, the player rides the moving platform; the test expects 0.5 carried over
        // eleven frames.
        plataforma.velocity = new Vector2(3, 0);
        var x = jogador.transform.position.x;
        Quadros(11);
        Assert.Equal(x + 0.5f, jogador.transform.position.x, 3);
        jogador.Jump();
        Quadros(1);
        // The second Jump comes while airborne and adds no entry, so the log has a single "jump".
        jogador.Jump();
        Quadros(1);
        Assert.Equal(new[] { "land", "moving", "stop", "jump", "air" }, log);
    }

    [Fact]
    public void PlayerMovementAndaPelasSetasEMaisDevagarNoMar()
    {
        PlayerMovement nadador = null;
        Cena(() =>
        {
            // The sea trigger, centered at 10 with width 4, spans x 8 to 12.
            var mar = new GameObject("mar") { tag = "Mar" };
            mar.transform.position = new Vector3(10, 0);
            var agua = mar.AddComponent<BoxCollider2D>();
            agua.size = new Vector2(4, 4);
            agua.isTrigger = true;
            nadador = new GameObject("nadador").AddComponent<PlayerMovement>();
            nadador.gameObject.AddComponent<BoxCollider2D>();
            nadador.speed = 1;
            nadador.delay = 0.5f;
        });
        // Three frames up and right, then two down: (3,3) becomes (3,1).
        Quadros(3, KeyCode.UpArrow, KeyCode.RightArrow);
        Quadros(2, KeyCode.DownArrow);
        Assert.Equal(new Vector3(3, 1), nadador.transform.position);
        // Five steps of 1 reach x 8 inside the sea, which halves speed to 0.5; two more steps
        // reach 9.
        Quadros(7, KeyCode.RightArrow);
        Assert.Equal(0.5f, nadador.speed);
        Assert.Equal(9, nadador.transform.position.x);
        // Walking left out of the sea restores speed 1.
        Quadros(10, KeyCode.LeftArrow);
        Assert.Equal(1, nadador.speed);
    }

    [Fact]
    public void ReloadSceneCarregaACenaZero()
    {
        ReloadScene reload = null;
        Engine.scenes.Clear();
        Engine.scenes.Add(("Zero", () => new GameObject("zero")));
        Engine.scenes.Add(("Um", () => reload = new GameObject("um").AddComponent<ReloadScene>()));
        // Starts at index 1. Reinicou asks for scene 0, and the switch happens at the end of the
        // next frame, replacing scene "um"'s objects.
        Engine.Begin(1);
        reload.Reinicou();
        Engine.Frame();
        Assert.Equal("Zero", Engine.scene);
        Assert.NotNull(GameObject.Find("zero"));
        Assert.Null(GameObject.Find("um"));
    }

    [Fact]
    public void ScoreTextContaUmPontoPorPassoAtePlacarSemNegativo()
    {
        ScoreMaker fonte = null;
        ScoreManager placar = null;
        Text texto = null;
        Cena(() =>
        {
            placar = new GameObject("placar").AddComponent<ScoreManager>();
            fonte = new GameObject("fonte").AddComponent<ScoreMaker>();
            fonte.defaultScore = 3;
            var contador = new GameObject("texto").AddComponent<ScoreText>();
            contador.formatter = "Pontos: {0}";
            contador.updateTime = 0.1f;
            texto = contador.GetComponent<Text>();
        });
        Engine.Frame();
        Assert.Equal("Pontos: 0", texto.text);
        // MakeScore with no argument adds defaultScore, 3. The text does not jump to 3 but climbs
        // one point per update step.
        fonte.MakeScore();
        Assert.Equal(3, placar.score);
        Quadros(1);
        Assert.Equal("Pontos: 1", texto.text);
        Quadros(7);
        Assert.Equal("Pontos: 2", texto.text);
        Quadros(20);
        Assert.Equal("Pontos: 3", texto.text);
        // With alowNegative off, 3 minus 10 is held at 0. Once it is on, -2 is kept.
        fonte.MakeScore(-10);
        Assert.Equal(0, placar.score);
        placar.alowNegative = true;
        fonte.MakeScore(-2);
        Assert.Equal(-2, placar.score);
    }

    [Fact]
    public void SendAxisMultiplicaELimitaOEixo()
    {
        var valores = new List<float>();
        Cena(() =>
        {
            var eixo = new GameObject("eixo").AddComponent<SendAxis>();
            eixo.axisName = "Horizontal";
            eixo.multiplier = 0.4f;
            eixo.min = -0.3f;
            eixo.OnEvent.AddListener(valores.Add);
        });
        // Right gives 1 × 0.4 = 0.4. Left gives -0.4, which is clamped to min -0.3, and no key
        // gives 0.
        Engine.Frame(KeyCode.RightArrow);
        Engine.Frame(KeyCode.LeftArrow);
        Engine.Frame();
        Assert.Equal(new[] { 0.4f, -0.3f, 0 }, valores);
    }

    [Fact]
    public void SetRandomPositionCaiNoSegmentoEntreMinEMax()
    {
        SetRandomPosition aleatorio = null;
        Cena(() =>
        {
            aleatorio = new GameObject("aleatorio").AddComponent<SetRandomPosition>();
            aleatorio.min = new Vector2(0, 10);
            aleatorio.max = new Vector2(4, 30);
        });
        for (int i = 0; i < 20; i++)
        {
            aleatorio.Randomize();
            var p = aleatorio.transform.position;
            Assert.InRange(p.x, 0, 4);
            // The point lies on the segment from (0,10) to (4,30), whose slope is 20/4 = 5, so y =
            // 10 + 5x.
            Assert.Equal(10 + 5 * p.x, p.y, 3);
        }
    }

    [Fact]
    public void TileSetMontaONivelPeloTextoELimpaOAnterior()
    {
        TileSet nivel = null;
        Transform jogador = null;
        Cena(() =>
        {
            var parede = Engine.Prefab(new GameObject("Parede"));
            jogador = new GameObject("jogador").transform;
            nivel = new GameObject("nivel").AddComponent<TileSet>();
            nivel.tileSet = new[] { new TileSet.Tile { name = "parede", code = '#', prefab = parede } };
            nivel.player = jogador;
            nivel.playerCode = 'P';
            // The first text row is the top. Each cell maps to (column × 2, (last row − row) × 3),
            // so the '#' cells go to (0,3) and (2,0), and P goes to (2,3). '.' matches no tile and
            // builds nothing.
            nivel.level = new TextAsset("#P\n.#");
            nivel.tileSize = new Vector2(2, 3);
        });
        Engine.Frame();
        var tiles = Enumerable.Range(0, nivel.transform.childCount).Select(nivel.transform.GetChild).ToList();
        // Children appear bottom row first: (2,0) before (0,3).
        Assert.Equal(new[] { new Vector3(2, 0), new Vector3(0, 3) }, tiles.Select(t => t.position));
        Assert.All(tiles, t => Assert.Equal("Parede", t.gameObject.name));
        Assert.Equal(new Vector3(2, 3), jogador.position);
        // Cleared tiles are removed only at the end of the next frame.
        nivel.ClearLevel();
        Engine.Frame();
        Assert.Equal(0, nivel.transform.childCount);
    }

    [Fact]
    public void TimerChamaDepoisDeStartTimeERepeteAteDesligar()
    {
        Timer timer = null;
        var chamadas = new List<float>();
        Cena(() =>
        {
            timer = new GameObject("timer").AddComponent<Timer>();
            timer.startTime = 0.5f;
            timer.repeatTime = 0.25f;
            timer.OnEvent.AddListener(() => chamadas.Add(Time.time));
        });
        var inicio = Time.time;
        // About 0.95 seconds pass: calls at about 0.5 and 0.75, while the next one at 1.0 has not
        // come yet.
        Quadros(57);
        Assert.Equal(2, chamadas.Count);
        Assert.InRange(chamadas[0] - inicio, 0.49f, 0.52f);
        Assert.InRange(chamadas[1] - chamadas[0], 0.24f, 0.27f);
        // A disabled Timer makes no more calls.
        timer.enabled = false;
        Quadros(60);
        Assert.Equal(2, chamadas.Count);
    }

    [Fact]
    public void UVSpanRolaATexturaPelaVelocidade()
    {
        Renderer renderer = null;
        Cena(() =>
        {
            var agua = new GameObject("agua");
            renderer = agua.AddComponent<MeshRenderer>();
            agua.AddComponent<UVSpan>().speed = new Vector2(0.6f, -1.2f);
        });
        // Thirty frames are half a second, so the offset is (0.6, -1.2) × 0.5 = (0.3, -0.6).
        Quadros(30);
        Assert.Equal(0.3f, renderer.material.mainTextureOffset.x, 3);
        Assert.Equal(-0.6f, renderer.material.mainTextureOffset.y, 3);
    }
}
