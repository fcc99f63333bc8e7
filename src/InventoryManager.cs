/*
 * Runs a nine-slot hotbar and refreshes its labels every frame. Keys 1–9 select a slot, G consumes
 * one item from it and X drops one item into the world. Dropping asks the server, through
 * GameManager, to spawn a pickup block, then takes one from the slot locally. InteractBlock calls
 * PickUpItem, which merges the picked-up item into a matching stack or fills an empty slot.
 */
using UnityEngine;
using Unity.Netcode;

public class InventoryManager : NetworkBehaviour
{
    NetworkObject LocalPlayerObject;

    [SerializeField] GameObject GameManager;

    public GameObject SlotMarker;
    public GameObject[] Slots;
    public InventoryItem[] SlotItems;
    int Selection = 0;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the roll is 1 to 10. Every case is
    /// covered, so the result is never "".
    /// </summary>
    string GetRandomItemName()
    {
        string S = "";
        switch (Random.Range(1, 11))
        {
            case 1:
                S = "Space Weed";
                break;
            case 2:
                S = "GrowingMedium";
                break;
            case 3:
                S = "Seed";
                break;
            case 4:
                S = "WateringCan";
                break;
            case 5:
                S = "Fuel Tank";
                break;
            case 6:
                S = "Antimatter Tank";
                break;
            case 7:
                S = "Clippers";
                break;
            case 8:
                S = "Hoverboard";
                break;
            case 9:
                S = "LightStand";
                break;
            case 10:
                S = "Light";
                break;
        }
        return S;
    }
    // Start is called before the first frame update
    void Start()
    {
        // There are nine slots to match the Alpha1–Alpha9 keys, so Slots needs at least nine
        // entries.
        SlotItems = new InventoryItem[9];
        for (int i = 0; i < SlotItems.Length; i++) 
        { 
            // The quantity is drawn from 1 to 9 because the upper bound is exclusive.
            SlotItems[i] = new InventoryItem(GetRandomItemName(), Random.Range(1,10));
            Slots[i].GetComponentInChildren<TMPro.TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";
        }
        // These overwrite the first six random items with one of each tool. The labels written in
        // the loop are corrected by the next Update.
        SlotItems[0] = new InventoryItem("GrowingMedium", 1);
        SlotItems[1] = new InventoryItem("WateringCan", 1);
        SlotItems[2] = new InventoryItem("Seed", 1);
        SlotItems[3] = new InventoryItem("Light", 1);
        SlotItems[4] = new InventoryItem("LightStand", 1);
        SlotItems[5] = new InventoryItem("Clippers", 1);
    }
    /// <summary>
    /// The spawned block carries only the name, and GameManager stores its quantity as 1. One unit
    /// is removed here to match.
    /// </summary>
    void DropItem() 
    {
        if (LocalPlayerObject != null && SlotItems[Selection].CheckIfCanConsume(1))
        { 
            GameManager.GetComponent<GameManager>().SpawnWorldDropItemRpc("WorldDropItem", SlotItems[Selection].GetName(), LocalPlayerObject.transform.position);
            SlotItems[Selection].Consume(1);
        }
    }
    void UseInHand() 
    { 
        if(LocalPlayerObject != null) 
        {
            string ItemName = SlotItems[Selection].GetName();
            // An emptied slot has the name "" rather than null, so it reaches the check below and
            // fails it with a quantity of 0.
            if (ItemName != null)
            {
                if (SlotItems[Selection].CheckIfCanConsume(1))
                {
                    SlotItems[Selection].Consume(1);
                    print("Used Consumable " + ItemName);
                }
                else
                { print("Cannot Use Consumable, None Left!"); }
            }
        }
    }

    /// <summary>
    /// A matching stack takes priority. For example, if slot 2 is empty and slot 4 holds "Seed" x2,
    /// picking up "Seed" x4 skips slot 2, because Array.Exists finds slot 4, and makes slot 4 hold
    /// 6. With no match, the first "" slot takes the item. With neither, the method returns false.
    /// </summary>
    public bool PickUpItem(InventoryItem I) 
    {
        bool Success = false;
        for (int i = 0; i < SlotItems.Length; i++)
        { 
            if(SlotItems[i].GetName() == I.GetName()) //Checks For Equal Items
            {
                if (!Success) 
                {
                    SlotItems[i].SetQuantity(SlotItems[i].GetQuantity() + I.GetQuantity());
                    Success = true;
                }
            }
            else if(SlotItems[i].GetName() == "" && !Success && !System.Array.Exists(SlotItems, S => S.GetName() == I.GetName())) //Checks For Empty, When No Slot Holds Equal Items
            { 
                SlotItems[i].SetName(I.GetName());
                SlotItems[i].SetQuantity(I.GetQuantity());
                Success = true;
            }
        }
        print("Was Able To Pickup: " + Success.ToString() + " ( " + I.GetName() + " | " + I.GetQuantity().ToString() + ")");
        return Success;
    }
    // Update is called once per frame
    void Update()
    {
        // Labels are rebuilt every frame, so changes made by any method show without extra calls.
        for (int i = 0; i < SlotItems.Length; i++)
        {
            if (SlotItems[i].GetName() != "")
            {
                Slots[i].GetComponentInChildren<TMPro.TMP_Text>().text = SlotItems[i].GetName() + "\n[" + SlotItems[i].GetQuantity().ToString() + "X]";
            }
            else 
            {
                Slots[i].GetComponentInChildren<TMPro.TMP_Text>().text = "";
            }
        }
        if (LocalPlayerObject == null)
        {
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1)) 
        { 
            Selection = 0;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) 
        { 
            Selection = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) 
        { 
            Selection = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) 
        { 
            Selection = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) 
        { 
            Selection = 4;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6)) 
        { 
            Selection = 5;
        }
        if (Input.GetKeyDown(KeyCode.Alpha7)) 
        { 
            Selection = 6;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8)) 
        { 
            Selection = 7;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9)) 
        { 
            Selection = 8;
        }

        if (Input.GetKeyDown(KeyCode.G)) 
        { 
            UseInHand();
        }
        if (Input.GetKeyDown(KeyCode.X)) 
        { 
            DropItem();
        }

        // The marker follows the selected slot, which stays in the range 0–8.
        SlotMarker.transform.position = Slots[Selection].transform.position;
    }
}
