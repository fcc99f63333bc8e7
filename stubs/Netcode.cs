// Stand-in for Netcode for GameObjects (Unity.Netcode), its Unity transport
// (Unity.Netcode.Transports.UTP) and the Facepunch Steam transport (Netcode.Transports.Facepunch):
// not Netcode. One process, no sockets: a client is taken in by a host that this stand-in plays, and
// RPCs run where they are called.
using System;
using System.Collections.Generic;
using System.Linq;
using Netcode.Transports.Facepunch;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace Unity.Netcode
{
    public enum SendTo { Server, Everyone }
    public class RpcAttribute : Attribute { public RpcAttribute(SendTo target) { } }

    public class NetworkConfig { public GameObject PlayerPrefab; }
    public class NetworkClient { public NetworkObject PlayerObject; }

    public class NetworkSpawnManager
    {
        public readonly Dictionary<ulong, NetworkObject> SpawnedObjects = new Dictionary<ulong, NetworkObject>();
        internal ulong lastId;
    }

    public abstract class NetworkTransport : MonoBehaviour { }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public NetworkConfig NetworkConfig = new NetworkConfig();
        public NetworkClient LocalClient { get; } = new NetworkClient();
        public NetworkSpawnManager SpawnManager { get; } = new NetworkSpawnManager();
        public bool IsHost { get; private set; }
        public bool IsServer => IsHost;
        public bool IsClient => IsListening;
        public bool IsListening { get; private set; }
        public ulong LocalClientId { get; private set; }
        public event Action OnServerStarted;
        public event Action<ulong> OnClientConnectedCallback;

        void Awake() => Singleton = this;
        public bool StartHost() => Begin(true);
        public bool StartClient() => Begin(false);

        bool Begin(bool host)
        {
            if (IsListening) return false;
            ulong steamId = GetComponent<FacepunchTransport>()?.targetSteamId ?? 0;
            var data = GetComponent<UnityTransport>().ConnectionData;
            Debug.Log((host ? "Host listening on " : "Client connecting to ")
                + (steamId != 0 ? "Steam ID " + steamId : data.Address + ":" + data.Port));
            IsListening = true;
            IsHost = host;
            LocalClientId = host ? 0UL : 1UL;
            // StartClient here also spawns the host's player, client 0, and then its own, with no
            // connection. In Netcode a client receives both from the server once connected.
            if (!host) SpawnPlayer(0);
            LocalClient.PlayerObject = SpawnPlayer(LocalClientId);
            if (host) OnServerStarted?.Invoke();
            OnClientConnectedCallback?.Invoke(LocalClientId);
            return true;
        }

        NetworkObject SpawnPlayer(ulong clientId)
        {
            var player = Instantiate(NetworkConfig.PlayerPrefab).GetComponent<NetworkObject>();
            player.OwnerClientId = clientId;
            player.IsPlayerObject = true;
            player.Spawn();
            return player;
        }
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong NetworkObjectId { get; private set; }
        public ulong OwnerClientId { get; internal set; }
        public bool IsPlayerObject { get; internal set; }
        public bool IsOwner => NetworkObjectId != 0 && OwnerClientId == NetworkManager.Singleton.LocalClientId;

        /// <summary>
        /// Spawn runs on a client here too; in Netcode only the server may spawn, and a client gets
        /// NotServerException.
        /// </summary>
        public void Spawn()
        {
            var spawns = NetworkManager.Singleton.SpawnManager;
            NetworkObjectId = ++spawns.lastId;
            spawns.SpawnedObjects[NetworkObjectId] = this;
            foreach (var b in gameObject.components.OfType<NetworkBehaviour>().ToList()) b.OnNetworkSpawn();
        }

        internal override void Gone() => NetworkManager.Singleton?.SpawnManager.SpawnedObjects.Remove(NetworkObjectId);
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public NetworkObject NetworkObject => GetComponent<NetworkObject>();
        public ulong NetworkObjectId => NetworkObject.NetworkObjectId;
        public bool IsOwner => NetworkObject && NetworkObject.IsOwner;
        public virtual void OnNetworkSpawn() { }
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : NetworkTransport
    {
        public struct ConnectionAddressData { public string Address; public ushort Port; public string ServerListenAddress; }

        public ConnectionAddressData ConnectionData = new ConnectionAddressData { Address = "127.0.0.1", Port = 7777 };

        public void SetConnectionData(string ipv4Address, ushort port, string listenAddress = null) =>
            ConnectionData = new ConnectionAddressData { Address = ipv4Address, Port = port, ServerListenAddress = listenAddress };
    }
}

namespace Netcode.Transports.Facepunch
{
    public class FacepunchTransport : Unity.Netcode.NetworkTransport { public ulong targetSteamId; }
}
