/*
 * Initialises the Steam client and enables the lobby manager only when a user is logged on. An
 * initialisation error is logged, and the check still runs.
 */
using UnityEngine;
using Steamworks;

public class SteamStartUp : MonoBehaviour
{
    public SteamLobbyManager lobbyManager;
    void Start()
    {
        try
        {
            SteamClient.Init(480, true);
        }
        catch (System.Exception e)
        {
            Debug.LogError(string.Format("Steam did not start up correctly, Exception: {0} ({1})", e, this.name));
        }

        if (SteamClient.IsLoggedOn)
        {
            Debug.Log("Steam has logged in" + " (" + this.name + ")");
        }  
        else
        {
            return;
        }

        // If the lobby manager starts disabled, its Start, which reads SteamClient, first runs
        // here.
        lobbyManager.enabled = true;

    }
}
