// Stand-in for Steam and its Facepunch.Steamworks API (Steamworks, Steamworks.Data): not Steam. The
// user signs in as STEAM_USER (default Player), or fails as with no Steam client when STEAM_OFFLINE
// is set; lobbies live in memory, their callbacks come on the next frame, and OtherPlayers plays the
// friends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Steamworks.Data;
using UnityEngine;

namespace Steamworks
{
    public struct SteamId
    {
        public ulong Value;
        public static implicit operator ulong(SteamId id) => id.Value;
        public static implicit operator SteamId(ulong value) => new SteamId { Value = value };
        public override string ToString() => Value.ToString();
    }

    public struct Friend
    {
        public SteamId Id;
        public Friend(SteamId id) { Id = id; }
        public string Name => Steam.names.GetValueOrDefault(Id);
    }

    public static class SteamClient
    {
        public static bool IsLoggedOn { get; internal set; }
        public static SteamId SteamId { get; internal set; }
        public static string Name => new Friend(SteamId).Name;

        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEAM_OFFLINE")))
                throw new Exception("The Steam client is not running");
            SteamId = Steam.User(Environment.GetEnvironmentVariable("STEAM_USER") ?? "Player").Id;
            IsLoggedOn = true;
        }
    }

    public static class SteamMatchmaking
    {
        public static Action<Lobby> OnLobbyEntered;
        public static Action<Friend, Lobby> OnLobbyInvite;
        public static Action<Lobby, uint, ushort, SteamId> OnLobbyGameCreated;
        public static Action<Lobby, Friend> OnLobbyMemberJoined;

        public static Task<Lobby?> CreateLobbyAsync(int maxMembers = 100)
        {
            // maxMembers is ignored, so a lobby here takes any number of members, where Steam caps
            // it at that count. The task is already complete on return.
            var lobby = Steam.Create(Steam.Me);
            Steam.Raise(lobby, () => OnLobbyEntered?.Invoke(lobby));
            return Task.FromResult<Lobby?>(lobby);
        }
    }

    /// <summary>The friends: each acts in the lobby service as the local user does.</summary>
    public static class OtherPlayers
    {
        /// <summary>That friend, in a lobby of their own, invites you.</summary>
        public static void Invite(string name)
        {
            var friend = Steam.User(name);
            var lobby = Steam.Create(friend);
            Engine.Later(() => SteamMatchmaking.OnLobbyInvite?.Invoke(friend, lobby));
        }

        public static void JoinYourLobby(string name)
        {
            var lobby = Steam.Lobbies().LastOrDefault(Steam.HasMe);
            lobby.Add(Steam.User(name));
        }

        /// <summary>That friend, owner of a lobby, starts the game in it.</summary>
        public static void StartGame(string name)
        {
            var lobby = Steam.Lobbies().LastOrDefault(l => l.IsOwnedBy(Steam.User(name).Id));
            lobby.SetData("Has Started", "Yes");
            lobby.SetGameServer(lobby.Owner.Id);
        }
    }

    internal class LobbyState
    {
        public SteamId Owner;
        public bool Joinable;
        public readonly List<Friend> Members = new List<Friend>();
        public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
    }

    /// <summary>The lobby service's memory.</summary>
    internal static class Steam
    {
        static ulong lastId = 76561197960265728;
        internal static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();
        internal static readonly Dictionary<ulong, LobbyState> lobbies = new Dictionary<ulong, LobbyState>();

        internal static Friend User(string name)
        {
            ulong id = names.FirstOrDefault(n => n.Value == name).Key;
            if (id == 0) names[id = ++lastId] = name;
            return new Friend(id);
        }

        internal static Lobby Create(Friend owner)
        {
            var state = new LobbyState { Owner = owner.Id, Joinable = true };
            state.Members.Add(owner);
            lobbies[++lastId] = state;
            return new Lobby(lastId);
        }

        internal static Friend Me => new Friend(SteamClient.SteamId);
        internal static bool HasMe(Lobby lobby) => lobby.Members.Contains(Me);
        internal static IEnumerable<Lobby> Lobbies() => lobbies.Keys.Select(id => new Lobby(id)).ToList();

        /// <summary>Callbacks reach the local user on the next frame, and only from a lobby they are in.</summary>
        internal static void Raise(Lobby lobby, Action callback)
        {
            if (HasMe(lobby)) Engine.Later(callback);
        }

        internal static void Reset()
        {
            names.Clear();
            lobbies.Clear();
            SteamClient.IsLoggedOn = false;
            SteamClient.SteamId = default;
            SteamMatchmaking.OnLobbyEntered = null;
            SteamMatchmaking.OnLobbyInvite = null;
            SteamMatchmaking.OnLobbyGameCreated = null;
            SteamMatchmaking.OnLobbyMemberJoined = null;
        }
    }
}

namespace Steamworks.Data
{
    public struct Lobby
    {
        public SteamId Id;
        internal Lobby(SteamId id) { Id = id; }

        LobbyState State => Steam.lobbies.GetValueOrDefault(Id) ?? new LobbyState();
        public Friend Owner => new Friend(State.Owner);
        public IEnumerable<Friend> Members => State.Members.ToList();
        public bool IsOwnedBy(SteamId k) => Steam.lobbies.ContainsKey(Id) && State.Owner.Value == k.Value;

        public void Join()
        {
            var lobby = this;
            Add(Steam.Me);
            Steam.Raise(this, () => SteamMatchmaking.OnLobbyEntered?.Invoke(lobby));
        }

        internal void Add(Friend member)
        {
            var lobby = this;
            if (Members.Contains(member) || !State.Joinable) return;
            State.Members.Add(member);
            if (!member.Equals(Steam.Me))
                Steam.Raise(this, () => SteamMatchmaking.OnLobbyMemberJoined?.Invoke(lobby, member));
        }

        public void Leave()
        {
            State.Members.Remove(Steam.Me);
            // Leaving does not move ownership: Owner stays the user who left, whereas Steam hands
            // the lobby to a remaining member.
            if (State.Members.Count == 0) Steam.lobbies.Remove(Id);
        }

        public bool SetData(string key, string value) { State.Data[key] = value; return true; }
        public string GetData(string key) => State.Data.GetValueOrDefault(key) ?? "";
        /// <summary>
        /// Does nothing here; in Steam it makes the lobby visible to friends only.
        /// </summary>
        public bool SetFriendsOnly() => true;
        public bool SetJoinable(bool b) { State.Joinable = b; return true; }

        public void SetGameServer(SteamId steamServer)
        {
            var lobby = this;
            Steam.Raise(this, () => SteamMatchmaking.OnLobbyGameCreated?.Invoke(lobby, 0, 0, steamServer));
        }
    }
}
