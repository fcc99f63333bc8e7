/*
 * Leaves SteamLobbyManager's current lobby and joins inviteLobby, which OnLobbyInvite assigns.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using TMPro;

public class SteamInviteBTN : MonoBehaviour
{
    public Lobby inviteLobby;
    public TMP_Text friendNameText;

    public void JoinFriend()
    {
        SteamLobbyManager.instance.currentLobby.Leave();
        inviteLobby.Join();
        
    }
}
