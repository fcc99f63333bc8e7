/*
 * Connects or hosts a session and spawns or removes networked world objects when clients ask the
 * server. It keeps each dropped item's name and quantity in step on every peer. Clients call the
 * server RPCs to spawn grow pots and dropped items or to remove pickup blocks. The server then
 * broadcasts each block's stored item through UpdateInteractBlockRpc, once when a block spawns and
 * again for all blocks whenever a client connects. Other scripts read LocalPlayerObject, which
 * Update fills in once the local player exists.
 */
using UnityEngine;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : NetworkBehaviour
{
    public NetworkObject LocalPlayerObject;

    public GameObject NetworkManagerGameObject;
    NetworkManager NManager;
    NetworkObject NetObject;

    private string AddressInput = "";
    private string PortInput = "";

    public GameObject AddressInputField;
    public GameObject PortInputField;

    [Header("Prefabs")]
    [SerializeField] NetworkObject GrowPotPrefab;
    [SerializeField] NetworkObject WorldDropItem;

    /// <summary>
    /// Runs on the server. Spawning only happens when that server is also the host, so a dedicated
    /// server only prints "Is Not Host". Any Item value other than "GrowPot" is ignored.
    /// </summary>
    [Rpc(SendTo.Server)]
    public void SpawnItemRpc(string Item, Vector3 Position)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        if (NetworkManager.Singleton.IsHost)
        { 
            print("Creating " + Item + " At " + Position.ToString());
            if (Item == "GrowPot" && GrowPotPrefab != null)
            {
                NetworkObject NetObj = Instantiate(GrowPotPrefab);
                NetObj.transform.position = Position;
                NetObj.Spawn();
            }
        }
        else 
        { 
            print("Is Not Host");
        }
    }
    [Rpc(SendTo.Server)]
    public void DeleteNetworkObjectRpc(ulong NetObjectID)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        // Rejects unknown IDs, player objects and objects without an InteractBlock. A request can
        // therefore only remove pickup blocks.
        if (!NetworkManager.SpawnManager.SpawnedObjects.TryGetValue(NetObjectID, out NetworkObject TargetObject)
            || TargetObject == null
            || TargetObject.IsPlayerObject
            || TargetObject.GetComponent<InteractBlock>() == null)
        {
            print("Cannot Destroy NetObject: " + NetObjectID.ToString());
            return;
        }
        print("Destroying NetObject: " + NetObjectID.ToString());
        try 
        { 
            Destroy(TargetObject.gameObject);
            Destroy(TargetObject);
        }
        catch (System.Exception e) 
        {
            print(e);
        }
    }
    /// <summary>
    /// Sent to every peer, including the host. Each receiver looks the object up by ID in its own
    /// spawned table, so the object must already be spawned there.
    /// </summary>
    [Rpc(SendTo.Everyone)]
    public void UpdateInteractBlockRpc(ulong NetObjectID, string Type, int Quantity)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetName(Type);
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetQuantity(Quantity);
    }
    [Rpc(SendTo.Server)]
    public void SpawnWorldDropItemRpc(string Item, string Type, Vector3 Position)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        if (NetworkManager.Singleton.IsHost)
        {
            print("Creating " + Item + " At " + Position.ToString());
            NetworkObject NetObj = null;
            if (Item == "WorldDropItem" && WorldDropItem != null)
            {
                NetObj = Instantiate(WorldDropItem);
                NetObj.transform.position = Position;
                // Spawn comes before the update RPC because it assigns the NetworkObjectId that
                // the RPC uses to find the block. The quantity is always sent as 1.
                NetObj.Spawn();
                UpdateInteractBlockRpc(NetObj.NetworkObjectId, Type, 1);
            }
            
        }
        else
        {
            print("Is Not Host");
        }
    }
    public void InvokeSpawnItem(string Item, Vector3 Position) 
    { 
        SpawnItemRpc(Item, Position);
    }
    //Buttons
    public void ClientButton()
    {
        if (NManager != null) 
        {
            NManager.StartClient();
        }
    }
    public void HostButton()
    {
        if (NManager != null)
        {
            NManager.StartHost();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // If the referenced object has no NetworkManager, NManager stays null and both buttons do
        // nothing.
        NManager = NetworkManagerGameObject.GetComponent<NetworkManager>();
        NetObject = GetComponent<NetworkObject>();
        if (NManager != null)
        {
            NManager.OnClientConnectedCallback += OnClientConnected;
        }
    }
    //The Server Sends The Dropped Items' Name & Quantity Again, So A Client That Joins Later Has Them Too
    void OnClientConnected(ulong ClientID)
    {
        // Only the server holds the true stored items. It resends all of them to everyone, so
        // clients that were already connected receive them again.
        if (!NManager.IsServer)
        {
            return;
        }
        foreach (NetworkObject SpawnedObject in NManager.SpawnManager.SpawnedObjects.Values)
        {
            if (SpawnedObject.GetComponent<InteractBlock>() != null)
            {
                InventoryItem StoredItem = SpawnedObject.GetComponent<InteractBlock>().TheStoredItem;
                UpdateInteractBlockRpc(SpawnedObject.NetworkObjectId, StoredItem.GetName(), StoredItem.GetQuantity());
            }
        }
    }
    //IP & Port Values Changed From Input
    public void OnValueChanged()
    {
        AddressInput = AddressInputField.GetComponent<TMP_InputField>().text;
        PortInput = PortInputField.GetComponent<TMP_InputField>().text;
        // The port must parse as a ushort. For example, "7777" is applied, while "70000" or an
        // empty field returns early and leaves the transport unchanged.
        if (!ushort.TryParse(PortInput, out ushort Port))
        {
            return;
        }
        NetworkManagerGameObject.GetComponent<UnityTransport>().SetConnectionData(AddressInput, Port, null);
    }
    // Update is called once per frame
    void Update()
    {
        // Polls every frame until the local player object exists, because it does not exist yet
        // before StartClient or StartHost.
        if (LocalPlayerObject == null && NManager != null) 
        {
            LocalPlayerObject = NManager.LocalClient.PlayerObject;
        }

    }
}
