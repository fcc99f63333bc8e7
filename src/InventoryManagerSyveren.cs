/*
 * Keeps the local player's item slots, a selected index from 0 to 8, and the Item at that index.
 * Start fills the UI slot labels and has PlayerInHand create a hidden hand object for each filled
 * slot, then shows the selected one. Each frame, GetInputs reads the scroll wheel and keys 1 to 9.
 * Every change goes through SetCurentItem, which updates the hand object, the UI highlight and
 * currentItem together.
 */
using UnityEngine;
using Unity.Netcode;
using Steamworks.Data;

public class InventoryManagerSyveren : NetworkBehaviour
{
    [SerializeField] private Item[] inventory;
    public Item currentItem;
    [SerializeField] private int selection;

    private void Start()
    {
        for (int i = 0; i < inventory.Length; i++)
        {
            if (inventory[i] != null)
            {

                // Stackable items add their amount to the label, so itemName "Seed" with ammount 3
                // shows as "Seed X 3". Both branches create the hand object the same way.
                if (inventory[i].stackableData)
                {
                    Debug.Log("stackable");
                    InventoryUIManager.instance.UpdateItemSlot(inventory[i].itemName + " X " + inventory[i].stackableData.ammount, i);
                    gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[i].prefab, i, NetworkManager.Singleton.LocalClientId);
                }
                else
                {
                    InventoryUIManager.instance.UpdateItemSlot(inventory[i].itemName, i);
                    gameObject.GetComponent<PlayerInHand>().SetInventoryObject(inventory[i].prefab, i, NetworkManager.Singleton.LocalClientId);
                }
            }
        }



        // Runs after every filled slot has its hand object, so the selected slot has something to
        // show. An empty slot leaves the hand showing nothing.
        gameObject.GetComponent<PlayerInHand>().SetInHandObject(this.selection); 
    }

    private void Update()
    {
        GetInputs();
    }

    void GetInputs()
    {
        if (Input.mouseScrollDelta.y > 0.1f)
        {
            // Scrolling wraps at both ends: up from 8 gives 0, and down from 0 gives 8. The checks
            // are independent, so when several fire in one frame, the last one decides the
            // selection.
            if (selection == 8)
            {
                selection = 0;
            }
            else
            {
                selection += 1;
            }

            SetCurentItem();
        }

        if (Input.mouseScrollDelta.y < -0.1f)
        {

            if (selection == 0)
            {
                selection = 8;
            }
            else
            {
                selection -= 1;
            }

            SetCurentItem();
        }

        // Number keys 1 to 9 choose slots 0 to 8 directly.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            selection = 0;
            SetCurentItem();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            selection = 1;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            selection = 2;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            selection = 3;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            selection = 4;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            selection = 5;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            selection = 6;
            SetCurentItem();
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            selection = 7;
            SetCurentItem();
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            selection = 8;
            SetCurentItem();
        }
    }

    public void SetCurentItem()
    {
        gameObject.GetComponent<PlayerInHand>().SetInHandObject(selection);
        InventoryUIManager.instance.UpdateSelection(selection);

        // selection can reach 8, so inventory needs at least nine entries, or this index throws.
        currentItem = inventory[selection];
    }
}
