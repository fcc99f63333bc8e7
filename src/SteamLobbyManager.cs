/*
 * Keeps one lobby manager for the whole session and tracks the Steam lobby from creation until the
 * game starts. Start creates a lobby right away. Entering any lobby stores it in currentLobby,
 * refreshes the member list and shows the start button only to the owner. The owner's StartGame
 * loads the game scene, where SteamConnectionStarter hosts and sets the lobby's game server. Other
 * members then load the scene through OnLobbyGameCreated, or through the "Has Started" flag if
 * they enter afterwards. Invites appear as temporary join buttons.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using Unity.Netcode;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SteamLobbyManager : NetworkBehaviour
{
    public string steamName;

    public SteamId steamID;

    public int maxPlayers;

    public Lobby currentLobby;

    public string gameScene;

    public static SteamLobbyManager instance;

    public Button startGameBTN;

    public GameObject steamInvites;
    public SteamInviteBTN inviteBTNPrefab;
    public GameObject gameStartingPNL;
    void Start()
    {
        if(instance)
        {
            // A second copy destroys only this component, not its GameObject.
            Destroy(this);
            return;
        }

        instance = this;

        // Surviving scene loads lets SteamConnectionStarter read currentLobby in the game scene.
        DontDestroyOnLoad(this.gameObject);

        SteamMatchmaking.OnLobbyEntered += OnLobbyEntered;
        SteamMatchmaking.OnLobbyInvite += OnLobbyInvite;
        SteamMatchmaking.OnLobbyGameCreated += OnLobbyGameCreated;
        SteamMatchmaking.OnLobbyMemberJoined += OnLobbyMemberJoined;

        steamName = SteamClient.Name;

        steamID = SteamClient.SteamId;

        // The call is not awaited. Entering the new lobby reaches OnLobbyEntered, which stores
        // currentLobby.
        SteamMatchmaking.CreateLobbyAsync(maxPlayers);
    }

    private void OnLobbyMemberJoined(Lobby lobby, Friend friend)
    {
        currentLobby = lobby;
        Debug.Log(friend.Name + " joined the lobby" + " (" + this.name + ")");

        UpdateMembersList();
    }

    private void OnLobbyGameCreated(Lobby lobby, uint arg2, ushort arg3, SteamId steamID)
    {
        

        // The owner loaded the scene in StartGame, so only the other members load it here.
        if(currentLobby.IsOwnedBy(SteamClient.SteamId) == false)
        {
            Debug.Log("Game is starting" + " (" + this.name + ")");
            SceneManager.LoadScene(gameScene, LoadSceneMode.Single);
        }
        else
        {
            Debug.Log("Game is starting for other players" + " (" + this.name + ")");
         
        }
    }

    private void OnLobbyInvite(Friend friend, Lobby lobby)
    {
        Debug.Log(friend.Name + " invited you to " + lobby.Owner.Name + "'s lobby" + " (" + this.name + ")");
        SteamInviteBTN invite = Instantiate(inviteBTNPrefab, steamInvites.transform);
        invite.inviteLobby = lobby;
        invite.friendNameText.text = friend.Name;

        // The invite button removes itself after 20 seconds.
        Destroy(invite.gameObject, 20);

    }

    private void OnLobbyEntered(Lobby lobby)
    {
        currentLobby = lobby;
        Debug.Log("You have joined " + lobby.Owner.Name + "'s lobby" + " (" + this.name + ")");

        UpdateMembersList();

        startGameBTN.gameObject.SetActive(currentLobby.IsOwnedBy(SteamClient.SteamId));

        // The owner opens the lobby to friends. A member entering after the host has set "Has
        // Started" goes straight to the game scene.
        if (currentLobby.IsOwnedBy(SteamClient.SteamId))
        {
            currentLobby.SetFriendsOnly();
            currentLobby.SetJoinable(true);
        }
        else if(currentLobby.GetData("Has Started") == "Yes")
        {
            Debug.Log("Game is starting" + " (" + this.name + ")");

            SceneManager.LoadScene(gameScene, LoadSceneMode.Single);
        }
    }

    public void UpdateMembersList()
    {
        // The lobby UI is gone once the game scene has loaded.
        if (SteamLobbyUIManager.instance != null)
        {
            SteamLobbyUIManager.instance.UpdateMemberList(currentLobby, currentLobby.Id.ToString(), currentLobby.Owner.Name);
        }
    }

    public void StartGame()
    {
        if(currentLobby.IsOwnedBy(SteamClient.SteamId))
        {
            Debug.Log("You are starting the game" + " (" + this.name + ")");
            gameStartingPNL.SetActive(true);
            SceneManager.LoadScene(gameScene, LoadSceneMode.Single);
        }
    }
}
