/*
 * Starts networking in the game scene using the Steam lobby that SteamLobbyManager carried over.
 * The transport targets the lobby owner. The owner starts as host and every other member starts as
 * a client. Once the server is up, the host publishes the start in the lobby so the other members
 * follow it in.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using Netcode.Transports.Facepunch;
using Unity.Netcode;
using TMPro;

public class SteamConnectionStarter : MonoBehaviour
{

    public Lobby currentLobby;
    public TMP_Text inHandTXT;
    public GameObject startingGamePNL;
    private void Start()
    {
        // These handlers are subscribed before starting, so the start calls below can reach them.
        NetworkManager.Singleton.OnServerStarted += OnServerStarted;
        NetworkManager.Singleton.OnClientConnectedCallback += OnClientConnectedCallback;

        if (SteamLobbyManager.instance)
        {
            currentLobby = SteamLobbyManager.instance.currentLobby;
            // Clients connect to the lobby owner's Steam ID, so the owner must be the one that
            // hosts.
            NetworkManager.Singleton.GetComponent<FacepunchTransport>().targetSteamId = currentLobby.Owner.Id;
        

            if (currentLobby.IsOwnedBy(SteamClient.SteamId))
            {
                NetworkManager.Singleton.StartHost();
            }
            else
            {
                NetworkManager.Singleton.StartClient();
            }
        }
    }

    void OnClientConnectedCallback(ulong obj)
    {
        // Runs on any connection: the in-hand text appears and the starting panel hides.
        inHandTXT.gameObject.SetActive(true);
        startingGamePNL.SetActive(false);
    }


    private void OnServerStarted()
    {
        if(currentLobby.IsOwnedBy(SteamClient.SteamId))
        {
            // This sets the lobby's game server. The "Has Started" flag is what
            // SteamLobbyManager.OnLobbyEntered checks for members who enter later.
            currentLobby.SetGameServer(SteamClient.SteamId);
            currentLobby.SetData("Has Started", "Yes");
            Debug.Log("Has game started " + currentLobby.GetData("Has Started") + " (" + this.name + ")");
            Debug.Log("Sent game started callback, and set lobby data (" + this.name + ")"); 
        }
    }
}
