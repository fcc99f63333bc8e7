/*
 * Shows a pickup prompt above a dropped-item block when the local player is close enough. Pressing
 * F moves the block's stored item into the inventory. It finds the manager and canvas objects by
 * name and takes the local player from the manager's LocalPlayerObject. It asks the server to
 * remove the block only after the inventory accepts the item.
 */
using UnityEngine;
using Unity.Netcode;

public class InteractBlock : NetworkBehaviour
{
    private NetworkObject LocalPlayerObject;

    [SerializeField] GameObject GameManager;
    GameObject MainCanvas;
    [SerializeField] GameObject InteractText;

    [SerializeField] float DistanceToInteract = 3f;

    public InventoryItem TheStoredItem = new InventoryItem();
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // Looks the objects up by name each frame until they are found, because spawned blocks
        // have no scene references.
        if (GameManager == null)
        { 
            GameManager = GameObject.Find("GameManager");
        }
        if (MainCanvas == null)
        { 
            MainCanvas = GameObject.Find("MainCanvas");

        }
        if (LocalPlayerObject == null)
        {
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        }
        else 
        { 
            // For example, with DistanceToInteract at 3, a player 2.5 units away sees the prompt
            // and one 3.1 units away hides it.
            if((LocalPlayerObject.transform.position - this.transform.position).magnitude <= DistanceToInteract) 
            {
                InteractText.GetComponent<TMPro.TMP_Text>().text = "Press F To Pick Up ( " + TheStoredItem.GetName() + " | " + TheStoredItem.GetQuantity().ToString() + "X)";
                InteractText.transform.LookAt(LocalPlayerObject.transform.position);
                // LookAt points the text's forward axis at the player. The 180-degree turn flips
                // it so the readable side faces them.
                InteractText.transform.Rotate(Vector3.up, 180);
                InteractText.SetActive(true);
                if (Input.GetKeyDown(KeyCode.F) && MainCanvas != null) 
                {
                    // A full inventory returns false, which leaves the block in the world.
                    if (MainCanvas.GetComponent<InventoryManager>().PickUpItem(TheStoredItem))
                    {
                        GameManager.GetComponent<GameManager>().DeleteNetworkObjectRpc(this.NetworkObjectId);
                    }
                }
            }
            else 
            {
                InteractText.SetActive(false);
            }
        }
    }
}
