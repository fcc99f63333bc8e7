using UnityEngine;

public class PlayerInHand : MonoBehaviour
{

    [SerializeField] private GameObject[] InventoryObjects;
    [SerializeField] private GameObject currentActiveObject;
    [SerializeField] private Transform playerHandTransform;

    /// <summary>
    /// The index must lie within InventoryObjects. The new object is parented to the hand and
    /// starts hidden.
    /// </summary>
    public void SetInventoryObject(GameObject newObject, int index, ulong clientID)
    {
        InventoryObjects[index] = Instantiate(newObject, playerHandTransform);

        // Recording it as current, while none is, gives SetInHandObject an object to hide on its first call.
        if (currentActiveObject == null)
        {
            currentActiveObject = InventoryObjects[index];
        }

        InventoryObjects[index].SetActive(false);
    }

    /// <summary>
    /// Hides the current object first. For an empty slot nothing is shown, and current stays the
    /// hidden object.
    /// </summary>
    public void SetInHandObject(int index)
    {
        currentActiveObject.SetActive(false);

        if (InventoryObjects[index] != null)
        {
            InventoryObjects[index].SetActive(true);

            currentActiveObject = InventoryObjects[index];
        }
    }
}
