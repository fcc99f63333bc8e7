/*
 * Checks the Steam lobby flow: sign-in and lobby display, offline start-up, friends joining,
 * invites and starting the game as host or client. Commands such as "joins", "invite" and "starts"
 * act as a named friend, and a following "frame" lets the scene react before the checks. The
 * helpers read the lobby manager's static instance and the live member-name texts on each call.
 */
using System;
using System.Linq;
using Netcode.Transports.Facepunch;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    static SteamLobbyManager Manager => SteamLobbyManager.instance;
    static NetworkManager Net => Scene.Find<NetworkManager>("NetworkManager");
    /// <summary>
    /// Reads every live text object named MemberName, so the result follows the member list
    /// currently on screen.
    /// </summary>
    static string[] MemberNames() => Engine.Live<TMP_Text>().Where(t => t.name == "MemberName").Select(t => t.text).ToArray();

    [Fact]
    public void SignInCreatesALobbyShownWithItsOwnerAndMember()
    {
        Scene.Open("lobby");
        Assert.Equal("Lobby ID: " + Manager.currentLobby.Id, Scene.Text("LobbyID"));
        Assert.Equal("Lobby Owner Name: Player", Scene.Text("LobbyOwnerName"));
        Assert.Equal(new[] { "Player" }, MemberNames());
        Assert.NotNull(GameObject.Find("StartGameButton"));
    }

    [Fact]
    public void OfflineSteamLogsTheErrorAndLeavesTheLobbyManagerOff()
    {
        Environment.SetEnvironmentVariable("STEAM_OFFLINE", "1");
        // Scene.Open returns the start-up log, and the finally block clears the variable so later
        // tests run with Steam online.
        try { Assert.Contains("Error: Steam did not start up correctly", Scene.Open("lobby")); }
        finally { Environment.SetEnvironmentVariable("STEAM_OFFLINE", null); }
        Assert.False(Scene.Find<SteamLobbyManager>("SteamLobbyManager").enabled);
    }

    [Fact]
    public void AJoiningFriendRebuildsTheMemberList()
    {
        Scene.Open("lobby", "joins Ann", "frame");
        Assert.Equal(new[] { "Player", "Ann" }, MemberNames());
    }

    [Fact]
    public void AnInviteEntersTheFriendsLobbyAndTheirStartConnectsAsClient()
    {
        Scene.Open("lobby", "invite Bob");
        Assert.Equal("Bob", Scene.Text("FriendName"));
        Scene.Run("button JoinFriend");
        Assert.Equal("Bob", Manager.currentLobby.Owner.Name);
        // Only the lobby owner gets a start button, and after joining, Bob is the owner.
        Assert.Null(GameObject.Find("StartGameButton"));
        Scene.Run("starts Bob", "frame");
        // A client connects through the transport to the lobby owner's Steam ID.
        Assert.Equal(Manager.currentLobby.Owner.Id.Value, Scene.Find<FacepunchTransport>("NetworkManager").targetSteamId);
        Assert.True(Net.IsClient && !Net.IsHost);
        Assert.NotNull(GameObject.Find("InHandText"));
        Assert.Null(GameObject.Find("StartingPanel"));
    }

    [Fact]
    public void AnInviteButtonIsGoneAfterTwentySeconds()
    {
        // After 19 seconds the invite is still shown, and one more second removes it, so it lasts
        // 20 seconds.
        Scene.Open("lobby", "invite Bob", "wait 19");
        Assert.NotNull(GameObject.Find("InviteButton"));
        Scene.Run("wait 1");
        Assert.Null(GameObject.Find("InviteButton"));
    }

    [Fact]
    public void JoiningALobbyWhoseGameHasStartedLoadsTheGameAtOnce()
    {
        // Bob starts before the join, so joining a started lobby connects at once instead of
        // waiting for a start.
        Scene.Open("lobby", "invite Bob", "starts Bob", "button JoinFriend", "frame");
        Assert.True(Net.IsClient);
    }

    [Fact]
    public void TheOwnerStartsTheGameAsHostAndMarksTheLobbyStarted()
    {
        Scene.Open("lobby");
        var panel = Manager.gameStartingPNL;
        // Two frames let the host start and the lobby data and log be written.
        string log = Scene.Run("button StartGame", "frame", "frame");
        Assert.True(panel.activeSelf);
        Assert.True(Net.IsHost);
        Assert.Equal("Yes", Manager.currentLobby.GetData("Has Started"));
        Assert.Contains("Game is starting for other players", log);
        Assert.NotNull(GameObject.Find("InHandText"));
    }
}
