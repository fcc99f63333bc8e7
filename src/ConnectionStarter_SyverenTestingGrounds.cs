/*
 * Starts Netcode when the scene starts: as host when startAsHost is ticked, otherwise as a client.
 */
using UnityEngine;
using Unity.Netcode;

public class ConnectionStarter_SyverenTestingGrounds : MonoBehaviour
{
    public bool startAsHost;
    void Start()
    {
        if(startAsHost)
        {
            NetworkManager.Singleton.StartHost();
        }
        else
        {
            NetworkManager.Singleton.StartClient();
        }
    }
}
