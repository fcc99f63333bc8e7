using UnityEngine;

/// <summary>
/// The player hotbar's UI: a label per slot and a marker on the selected slot.
/// </summary>
public class InventoryUIManager : MonoBehaviour
{
    public static InventoryUIManager instance;

    public GameObject SlotMarker;
    public GameObject[] Slots;

    void Awake()
    {
        instance = this;
    }

    public void UpdateItemSlot(string itemName, int index)
    {
        Slots[index].GetComponentInChildren<TMPro.TMP_Text>().text = itemName;
    }

    public void UpdateSelection(int index)
    {
        SlotMarker.transform.position = Slots[index].transform.position;
    }
}
