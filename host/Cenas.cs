using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game: the two scenes in build order, built from the project's
/// components, run at 60 frames a second from lines of keys such as "UpArrow+RightArrow 10" or
/// "- 60". Positions are in pixels from the bottom left; art and sound are named placeholders.
/// </summary>
public static class Cenas
{
    public static void Registrar()
    {
        Engine.scenes.Clear();
        Engine.scenes.Add(("Instrucoes", Instrucoes));
        Engine.scenes.Add(("Cena1", Cena1));
    }

    public static void Executar(TextReader entrada, TextWriter saida)
    {
        Registrar();
        Engine.Begin(0);
        string linha;
        while (!Engine.quit && (linha = entrada.ReadLine()) != null)
        {
            var partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var teclas = partes.Length == 2 ? Teclas(partes[0]) : null;
            if (teclas == null || !int.TryParse(partes[1], out int quadros) || quadros < 0)
            {
                saida.WriteLine("linha ignorada: " + linha);
                continue;
            }
            for (int i = 0; i < quadros && !Engine.quit; i++)
                Engine.Frame(teclas);
            saida.WriteLine(Estado());
        }
    }

    static KeyCode[] Teclas(string texto)
    {
        var nomes = texto == "-" ? new string[0] : texto.Split('+');
        if (!nomes.All(Enum.GetNames<KeyCode>().Contains))
            return null;
        return nomes.Select(Enum.Parse<KeyCode>).ToArray();
    }

    /// <summary>One status line; the sounds are those played since the last one.</summary>
    public static string Estado()
    {
        string sons = string.Join(",", AudioSource.played);
        AudioSource.played.Clear();
        var jogador = Achar("jogador");
        if (jogador == null)
            return $"{Engine.scene} | tela {Screen.width}x{Screen.height} | sons {sons}";
        var animator = jogador.GetComponent<Animator>();
        var tela = Achar("TelaWinLose").transform;
        string painel = tela.GetChild(0).gameObject.activeSelf ? "derrota" : tela.GetChild(1).gameObject.activeSelf ? "vitoria" : "-";
        var slots = jogador.GetComponent<Inventario>().inventario.Select(i => (Inventario.itens)i);
        var itens = Engine.objects.Where(g => g.CompareTag("Item")).Select(g => g.name + Posicao(g));
        return $"{Engine.scene} | jogador {Posicao(jogador)} agua {jogador.GetComponent<PlayerInput>().dentroDagua} anim {animator.state}{string.Concat(animator.triggers.Select(t => "+" + t))}"
            + $" | slots {string.Join(",", slots)} | madeira {Texto("TextoMadeira")} corda {Texto("TextoCorda")}"
            + $" | fome {Valor("SliderFome"):0.00} termo {Valor("Termometro"):0.00} timer {Texto("TimerNativo")}"
            + $" | itens {string.Join(" ", itens)} | painel {painel} | sons {sons}";
    }

    /// <summary>An object of the current scene by name, hidden ones too.</summary>
    public static GameObject Achar(string nome) => Engine.objects.FirstOrDefault(g => g.name == nome);

    static string Texto(string nome) => Achar(nome).GetComponent<Text>().text;
    static float Valor(string nome) => Achar(nome).GetComponent<Slider>().value;
    static string Posicao(GameObject g) => $"({g.transform.position.x:0.##},{g.transform.position.y:0.##})";

    static void Instrucoes()
    {
        Objeto("Main Camera", 320, 208);
        Objeto("Instrucoes", 0, 0).AddComponent<InstructionsScreen>();
    }

    static void Cena1()
    {
        Objeto("Main Camera", 320, 208).AddComponent<AudioSource>();

        var jogador = Objeto("jogador", 320, 32);
        jogador.tag = "Player";
        Caixa(jogador, 16, 32);
        jogador.AddComponent<Animator>();
        jogador.AddComponent<AudioSource>();
        var input = jogador.AddComponent<PlayerInput>();
        var movimento = jogador.AddComponent<PlayerMovimento>();
        input.tamanhoTile = 16;
        input.numTilesHorizontais = 40;
        input.numTilesVerticais = 26;
        input.velocidadeHorizontal = 2;
        input.velocidadeVertical = 16;
        input.playerMovimento = movimento;
        movimento.playerInput = input;
        input.musica = Som("musica", 600);
        input.item = Som("item");
        input.gameover = Som("gameover");
        input.mar = Som("mar");
        input.handitems = Som("handitems");
        input.winscreen = Som("winscreen");
        var inventario = jogador.AddComponent<Inventario>();
        inventario.spriteVazio = new Sprite { name = "vazio" };
        inventario.spriteMadeira = new Sprite { name = "madeira" };
        inventario.spriteCorda = new Sprite { name = "corda" };
        var finalizador = jogador.AddComponent<GameFinisher>();
        jogador.AddComponent<TurnoControl>();

        var areia = Objeto("areia", 0, 0);
        Caixa(areia, 640, 96);
        var praia = areia.AddComponent<Areia>();
        praia.playerMovimento = movimento;
        praia.playerInput = input;

        var ondas = new[] { typeof(Onda), typeof(Onda2), typeof(Onda3), typeof(Onda4) };
        for (int i = 0; i < ondas.Length; i++)
        {
            var faixa = Objeto("onda" + (i + 1), 0, 96 + 64 * i);
            Caixa(faixa, 640, 64);
            dynamic onda = faixa.AddComponent(ondas[i]);
            onda.playerMovimento = movimento;
            onda.playerInput = input;
            Objeto("ondaPorCima" + (i + 1), 0, 96 + 64 * i).AddComponent<Animator>();
        }

        var hud = Objeto("HUD", 0, 0);
        var fome = Barra(Objeto("SliderFome", 16, 400, hud), 10);
        var controleFome = fome.gameObject.AddComponent<FomeController>();
        controleFome.playerInput = input;
        controleFome.fome = fome;
        controleFome.velocidadeFome = 0.05f;
        var termometro = Barra(Objeto("Termometro", 16, 384, hud), 5);
        var controleTermo = termometro.gameObject.AddComponent<ThermoController>();
        controleTermo.playerInput = input;
        controleTermo.termometro = termometro;
        controleTermo.velocidadeTermometro = 0.1f;
        Objeto("TimerNativo", 320, 400, hud).AddComponent<Text>();
        var placar = Objeto("Placar", 560, 400, hud).AddComponent<AtualizaScore>();
        placar.madeiraText = Objeto("TextoMadeira", 560, 400, hud).AddComponent<Text>();
        placar.cordaText = Objeto("TextoCorda", 600, 400, hud).AddComponent<Text>();
        for (int i = 1; i <= 3; i++)
            Objeto("Item", 0, 0, Objeto("InventorySlot" + i, 400 + 24 * i, 384, hud)).AddComponent<Image>().sprite = inventario.spriteVazio;

        var fogo = Objeto("fogueira", 560, 0);
        Caixa(fogo, 64, 64);
        fogo.AddComponent<fogueira>().thermoController = controleTermo;

        var raft = Objeto("Jangada", 32, 0);
        Caixa(raft, 64, 64);
        raft.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "jangadaVazia" };
        raft.AddComponent<AudioSource>();
        var jangada = raft.AddComponent<Jangada>();
        jangada.player = jogador;
        jangada.jangadaSemiPronta = new Sprite { name = "jangadaSemiPronta" };
        jangada.jangadaCompleta = new Sprite { name = "jangadaCompleta" };
        jangada.madeiraMaxima = 10;
        jangada.cordaMaxima = 5;
        placar.jangada = jangada;

        var telaFinal = Objeto("TelaWinLose", 0, 0);
        var derrota = Objeto("GameOver", 0, 0, telaFinal);
        finalizador.animatorGameOver = derrota.AddComponent<Animator>();
        derrota.SetActive(false);
        Objeto("Win", 0, 0, telaFinal).SetActive(false);

        var gerador = Objeto("GeradorItens", 0, 0).AddComponent<GeradorItens>();
        gerador.cordaPrefab = Item<ItemCorda>("Corda");
        gerador.madeiraPrefab = Item<ItemMadeira>("Madeira");
        gerador.lataPrefab = Item<ItemLata>("Lata");
    }

    static GameObject Objeto(string nome, float x, float y, GameObject pai = null)
    {
        var g = new GameObject(nome);
        if (pai != null)
            g.transform.SetParent(pai.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    // The pivot is the bottom left corner, as the scripts' bounds checks expect.
    static void Caixa(GameObject g, float largura, float altura)
    {
        var caixa = g.AddComponent<BoxCollider2D>();
        caixa.size = new Vector2(largura, altura);
        caixa.offset = caixa.size / 2;
    }

    static Slider Barra(GameObject g, float valor)
    {
        var barra = g.AddComponent<Slider>();
        barra.maxValue = 10;
        barra.value = valor;
        return barra;
    }

    static AudioClip Som(string nome, float duracao = 1) => new AudioClip { name = nome, length = duracao };

    static T Item<T>(string nome) where T : Component
    {
        var item = Objeto(nome, 0, 0);
        item.tag = "Item";
        Caixa(item, 16, 16);
        var componente = item.AddComponent<T>();
        Engine.Prefab(item);
        return componente;
    }
}
