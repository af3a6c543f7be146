/*
 * Copies the raft's wood and rope totals into two UI texts every frame, so the counters follow
 * Jangada.
 */
using UnityEngine;
using UnityEngine.UI;


public class AtualizaScore : MonoBehaviour
{
    public Text madeiraText;
    public Text cordaText;
    public Jangada jangada;

    // Update is called once per frame
    void Update()
    {
        madeiraText.text = jangada.madeiraTotal.ToString();
        cordaText.text = jangada.cordaTotal.ToString();
    }
}
