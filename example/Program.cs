// The example program: it does the host's part that Unity would do. It builds the lobby and game
// scenes from the project's real classes, then runs one frame per command typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using Netcode.Transports.Facepunch;
using Steamworks;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

public static class Example
{
    public static void Main(string[] args)
    {
        // With no arguments the lobby opens as host; the role word changes only testing mode, the
        // one place where Game reads its host flag.
        Open(args.Length > 0 ? args[0] : "lobby", args.Length > 1 ? args[1] : "host");
        // Three frames run before the first command, so Start has run and callbacks that Start
        // queues with Engine.Later have fired before any input.
        for (int i = 0; i < 3; i++) Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // A failing command is reported and the loop goes on. When Run throws, its
            // Engine.Frame is skipped, so that command costs no frame.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("cannot run '" + line + "': " + e.Message); }
        }
    }

    /// <summary>Opens "lobby", "testing" (as "host" or "client") or "direct", as the game starts.</summary>
    public static void Open(string mode, string role = "host")
    {
        Engine.Reset();
        // SceneManager.LoadScene("Game") only records the name, and Engine.Frame calls this entry
        // at the end of that frame. So in lobby mode the game scene is built with mode "lobby" and
        // gets the Steam connection starter.
        Engine.Scenes["Game"] = () => Game(mode, role == "host");
        if (mode == "lobby") Lobby();
        else Game(mode, role == "host");
    }

    /// <summary>Runs one command, then one frame.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            // A name outside KeyCode, such as "key Q", makes Enum.Parse throw before any frame. A
            // press lasts one frame, because Frame ends with Input.Clear.
            case "key": Input.Press(Enum.Parse<KeyCode>(arg)); break;
            case "click": Input.Click(0); break;
            case "look":
                string[] d = arg.Split(' ');
                Input.SetAxis("Mouse X", float.Parse(d[0]));
                Input.SetAxis("Mouse Y", float.Parse(d[1]));
                break;
            case "scroll": Input.mouseScrollDelta = new Vector2(0, float.Parse(arg)); break;
            case "wait":
                // Run's own frame is the last one, hence the count from 1. "wait 1" gives 1 / 0.02
                // = 50, so 49 frames here plus one.
                for (int i = 1; i < float.Parse(arg) / Time.fixedDeltaTime; i++) Engine.Frame();
                break;
            case "button": Button(arg); break;
            case "type":
                string[] field = arg.Split(' ', 2);
                // Any first word other than "address" writes to the port field. Find sees only
                // active scene objects, so in the lobby scene it gives null and this throws.
                GameObject.Find(field[0] == "address" ? "AddressInputField" : "PortInputField").GetComponent<TMP_InputField>().text = field.Length > 1 ? field[1] : "";
                GameObject.Find("GameManager").GetComponent<GameManager>().OnValueChanged();
                break;
            case "invite": OtherPlayers.Invite(arg); break;
            case "joins": OtherPlayers.JoinYourLobby(arg); break;
            case "starts": OtherPlayers.StartGame(arg); break;
            case "show":
                // Newlines are escaped so each text prints on one line. Texts under an inactive
                // object, such as the hidden tool info text, are left out.
                foreach (var text in Engine.Live<TMP_Text>()) Console.WriteLine("[" + text.name + "] " + text.text.Replace("\n", "\\n"));
                break;
            case "frame": break;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        Engine.Frame();
    }

    static void Button(string name)
    {
        // This is null in the lobby scene, so Host and Client then throw. JoinFriend throws when
        // no invite button is live.
        var game = GameObject.Find("GameManager")?.GetComponent<GameManager>();
        if (name == "Host") game.HostButton();
        else if (name == "Client") game.ClientButton();
        else if (name == "StartGame") SteamLobbyManager.instance.StartGame();
        else if (name == "JoinFriend") Engine.Live<SteamInviteBTN>().First().JoinFriend();
        else Console.WriteLine("no button " + name);
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Fields come as name-value pairs, as in "maxPlayers", 4. AddComponent has already run Awake,
    /// so Awake sees them unset and Start, on the next frame, sees them.
    /// </summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static TMP_Text Text(string name, Transform parent, bool active = true) => Make(name, parent, active).AddComponent<TMP_Text>();

    static void Lobby()
    {
        var canvas = Make("LobbyCanvas").transform;
        // Prefabs are out of the scene, so these, their child texts and their components get no
        // Awake, Start or Update; they serve only as templates.
        var invite = Engine.Prefab("InviteButton");
        var card = Engine.Prefab("MemberCard");
        Add<SteamMemberCard>(card, "plaverNameTXT", Text("MemberName", card.transform));
        Add<SteamLobbyUIManager>(Make("SteamLobbyUIManager"), "lobbyID", Text("LobbyID", canvas), "lobbyOwnerName", Text("LobbyOwnerName", canvas),
            "memberCardPrefab", card.GetComponent<SteamMemberCard>(), "memberCards", new List<GameObject>(), "MembersListTransform", Make("Members", canvas).transform);
        var manager = Add<SteamLobbyManager>(Make("SteamLobbyManager"), "maxPlayers", 4, "gameScene", "Game",
            "startGameBTN", Make("StartGameButton", canvas, false).AddComponent<UnityEngine.UI.Button>(), "steamInvites", Make("Invites", canvas),
            "inviteBTNPrefab", Add<SteamInviteBTN>(invite, "friendNameText", Text("FriendName", invite.transform)), "gameStartingPNL", Make("GameStartingPanel", canvas, false));
        // Its Awake already ran in AddComponent. While disabled it gets no Start or Update from
        // Engine.Frame.
        manager.enabled = false;
        Add<SteamStartUp>(Make("SteamStartUp"), "lobbyManager", manager);
    }

    static void Game(string mode, bool host)
    {
        var net = Make("NetworkManager");
        net.AddComponent<NetworkManager>().NetworkConfig.PlayerPrefab = Player();
        net.AddComponent<UnityTransport>();
        net.AddComponent<FacepunchTransport>();

        var pot = Engine.Prefab("GrowPot");
        // Layer 6 is the only layer in the 1 << 6 mask that Player gives PlayerToolUIRayCheck. So
        // its 5-unit ray can hit pots but not the floor on layer 0.
        pot.layer = 6;
        Add<BoxCollider>(pot, "size", new Vector3(0.5f, 0.5f, 0.5f));
        Add<BasicPotNetworked>(pot, "seedPotData", ScriptableObject.CreateInstance<SeedPot>());
        pot.AddComponent<ControlScript>();
        var drop = Engine.Prefab("WorldDropItem");
        Add<InteractBlock>(drop, "InteractText", Text("InteractText", drop.transform, false).gameObject);

        var game = Make("GameManager");
        game.AddComponent<NetworkObject>();
        var canvas = Make("MainCanvas");
        var address = Make("AddressInputField", canvas.transform);
        var port = Make("PortInputField", canvas.transform);
        address.AddComponent<TMP_InputField>();
        port.AddComponent<TMP_InputField>();
        Add<GameManager>(game, "NetworkManagerGameObject", net, "AddressInputField", address, "PortInputField", port,
            "GrowPotPrefab", pot.AddComponent<NetworkObject>(), "WorldDropItem", drop.AddComponent<NetworkObject>());
        Add<InventoryManager>(canvas, "GameManager", game, "SlotMarker", Make("SlotMarker", canvas.transform), "Slots", Slots("Slot", canvas.transform));
        Add<InventoryUIManager>(canvas, "SlotMarker", Make("HotbarMarker", canvas.transform), "Slots", Slots("HotbarSlot", canvas.transform));
        var info = Make("ToolInfoPanel", canvas.transform, false);
        Add<ToolInfoUIManager>(canvas, "infoPanel", info, "infoText", Text("ToolInfoText", info.transform));
        var inHand = Text("InHandText", canvas.transform, false);
        inHand.text = "In hand";
        var starting = Make("StartingPanel", canvas.transform);

        Make("ObjectGhost").AddComponent<MeshRenderer>().enabled = false;
        Make("PlacementGhostPrefab");
        var floor = Make("Floor");
        // The floor box spans y from -1 to 0 and x and z from -50 to 50, just below the player at
        // y 1.
        floor.transform.position = new Vector3(0, -0.5f, 0);
        Add<BoxCollider>(floor, "size", new Vector3(100, 1, 100));

        if (mode == "lobby") Add<SteamConnectionStarter>(Make("SteamConnectionStarter"), "inHandTXT", inHand, "startingGamePNL", starting);
        if (mode == "testing") Add<ConnectionStarter_SyverenTestingGrounds>(Make("ConnectionStarter"), "startAsHost", host);
    }

    /// <summary>
    /// Array index 0 holds Slot1, and each slot sits 50 units right of the last. Its label child is
    /// what InventoryUIManager.UpdateItemSlot finds.
    /// </summary>
    static GameObject[] Slots(string name, Transform parent) => Enumerable.Range(1, 9).Select(i =>
    {
        var slot = Make(name + i, parent);
        slot.transform.position = new Vector3(i * 50, 0, 0);
        Text(name + i + "Label", slot.transform);
        return slot;
    }).ToArray();

    static GameObject Player()
    {
        var player = Engine.Prefab("Player");
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<NetworkObject>();
        var mount = Make("CameraMount", player.transform);
        mount.transform.localPosition = new Vector3(0, 0.6f, 0);
        var camera = Make("Camera", mount.transform).AddComponent<Camera>();
        Add<PlayerScript>(player, "Camera", camera.gameObject);
        Add<PlayerLook>(player, "camera_location", mount.transform, "playerCamera", camera);
        Add<InventoryManagerSyveren>(player, "inventory", new[] { Item("Seed", 5), Item("Grow Pot"), Item("Watering Can"), Item("Clippers"), null, null, null, null, null });
        Add<PlayerInHand>(player, "InventoryObjects", new GameObject[9], "playerHandTransform", Make("Hand", player.transform).transform);
        Add<PlayerToolUIRayCheck>(player, "playerCamera", camera.transform, "rayDistance", 5f, "toolLayerMask", (LayerMask)(1 << 6));
        return player;
    }

    // An Item asset; its model is a blank placeholder.
    static Item Item(string name, int stack = 0)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.itemName = name;
        item.prefab = Engine.Prefab(name + " Model");
        if (stack > 0)
        {
            item.stackableData = ScriptableObject.CreateInstance<Stackable>();
            item.stackableData.ammount = stack;
        }
        return item;
    }
}
