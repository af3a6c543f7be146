/*
 * Spawns a floating pickup every one to three seconds. Update schedules RandomizarItem with
 * Invoke, and randomizou keeps just one call pending until RandomizarItem clears it. Each spawn
 * picks rope, wood or a can and a height. The item then enters from the screen edge that the
 * current at that height flows away from, so the wave carries it across.
 */
using UnityEngine;

public class GeradorItens : MonoBehaviour
{
    public ItemLata lataPrefab;
    public ItemCorda cordaPrefab;
    public ItemMadeira madeiraPrefab;
    
    // Se está fazendo o randomize
    bool randomizou;

    Onda onda1;
    Onda2 onda2;
    Onda3 onda3;
    Onda4 onda4;

    // Start is called before the first frame update
    void Start()
    {
        onda1 = GameObject.Find("onda1").GetComponent<Onda>();
        onda2 = GameObject.Find("onda2").GetComponent<Onda2>();
        onda3 = GameObject.Find("onda3").GetComponent<Onda3>();
        onda4 = GameObject.Find("onda4").GetComponent<Onda4>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!randomizou)
        {
            randomizou = true;
            Invoke("RandomizarItem", Random.Range(1f,3f));
        }
    }

    void RandomizarItem()
    {
        randomizou = false;
        // Int Range excludes the maximum, so item is 0, 1 or 2 with equal odds.
        int item = Random.Range(0, 3);

        // Randomiza a altura
        int altura = Random.Range(96, 320);
        // A height of 200 falls in the onda2 band; if that lane's speed is -1.7, the sign is -1
        // and the item starts at x 640, drifting left.
        float lado = ChecarLado(altura);
        Vector3 posicao = new Vector3();
        if(lado == 1f)
        posicao.x = 0;
        else
        posicao.x = 640f;
        posicao.y = altura;


        if(item == 0)
        InstanciarCorda(posicao);
        else if(item == 1)
        InstanciarMadeira(posicao);
        else
        InstanciarLata(posicao);
    }

    float ChecarLado(int altura)
    {
        // Four 64-unit bands cover heights 96 to 319, and anything from 288 up goes to onda4.
        if(altura >= 96 && altura < 160)
        return Mathf.Sign(onda1.velocidadeOnda);
        else if(altura >= 160 && altura < 224)
        return Mathf.Sign(onda2.velocidadeOnda);
        else if(altura >= 224 && altura < 288)
        return Mathf.Sign(onda3.velocidadeOnda);
        else
        return Mathf.Sign(onda4.velocidadeOnda);
    }

    void InstanciarCorda(Vector3 posicao)
    {
        Instantiate(cordaPrefab, posicao, Quaternion.identity);
    }
    void InstanciarMadeira(Vector3 posicao)
    {
        Instantiate(madeiraPrefab, posicao, Quaternion.identity);
    }
    void InstanciarLata(Vector3 posicao)
    {
        Instantiate(lataPrefab, posicao, Quaternion.identity);
    }
}
