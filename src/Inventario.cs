/*
 * Keeps a three-slot inventory as enum values stored in ints, mirrored by three UI images that
 * Start finds by name. Pickups fill the first empty slot. At the raft, Jangada calls UsarItens to
 * hand each wood or rope over and then RemoverItens to empty the slots, because UsarItens leaves
 * the slots as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventario : MonoBehaviour
{
    /// <summary>
    /// Enum order must match the sprites array indices.
    /// </summary>
    public enum itens {vazio, madeira, corda};

    public Sprite spriteVazio;
    public Sprite spriteMadeira;
    public Sprite spriteCorda;
    // { spriteVazio, spriteMadeira, spriteCorda}
    Sprite[] sprites;

    public int[] inventario;

    Image[] slotsUI;
    // {Slot1, Slot2, Slot3}



    // Start is called before the first frame update
    void Start()
    {
        inventario = new int[3];
        slotsUI = new Image[3];
        GameObject slot1 = GameObject.Find("InventorySlot1");
        GameObject slot2 = GameObject.Find("InventorySlot2");
        GameObject slot3 = GameObject.Find("InventorySlot3");
        slotsUI[0] = slot1.transform.GetChild(0).GetComponent<Image>();
        slotsUI[1] = slot2.transform.GetChild(0).GetComponent<Image>();
        slotsUI[2] = slot3.transform.GetChild(0).GetComponent<Image>();

        sprites = new Sprite[3];
        sprites[0] = spriteVazio;
        sprites[1] = spriteMadeira;
        sprites[2] = spriteCorda;
    }

    /// <summary>
    /// Returns false when all three slots are full, and the rope and wood pickups then stay in the
    /// world.
    /// </summary>
    public bool AdicionarItem(itens item)
    {
        for(int i = 0; i < inventario.Length; i++)
        {
            if(inventario[i] == (int)itens.vazio)
            {
                inventario[i] = (int)item;
                // Casting the enum indexes sprites, so madeira (1) shows spriteMadeira.
                slotsUI[i].sprite = sprites[(int)item];
                return true;
            }
        }
        return false;
    }

    public void RemoverItens()
    {
        inventario[0] = (int)itens.vazio;
        inventario[1] = (int)itens.vazio;
        inventario[2] = (int)itens.vazio;
        slotsUI[0].sprite = spriteVazio;
        slotsUI[1].sprite = spriteVazio;
        slotsUI[2].sprite = spriteVazio;
    }

    public void UsarItens()
    {
       for(int i = 0; i < inventario.Length; i++)
       {
           if(inventario[i] == (int)itens.madeira)
           {
               // The raft is found by name for each slot, so two wood slots call AdicionarMadeira
               // twice.
               GameObject.Find("Jangada").GetComponent<Jangada>().AdicionarMadeira();
           }
           else if(inventario[i] == (int)itens.corda)
           {
               GameObject.Find("Jangada").GetComponent<Jangada>().AdicionarCorda();
           }
       }
    }
}
