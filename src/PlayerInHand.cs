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
        GameObject oldObject = InventoryObjects[index];
        InventoryObjects[index] = Instantiate(newObject, playerHandTransform);

        // It becomes current while none is, which gives SetInHandObject an object to hide on its
        // first call, and when it replaces the current one.
        if (currentActiveObject == null || currentActiveObject == oldObject)
        {
            currentActiveObject = InventoryObjects[index];
        }

        InventoryObjects[index].SetActive(false);

        // The object it replaces leaves the hand.
        if (oldObject != null)
        {
            Destroy(oldObject);
        }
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
