/*
 * Drives the game's scenes through typed commands and checks the networking, camera, building,
 * inventory and pot-info behaviour through scene objects and logged text. Each test opens a scene
 * with Scene.Open, whose second word picks host or client mode and which runs four frames before
 * the given commands. Later steps go through Scene.Run, which returns everything written to the
 * console, so log checks use Assert.Contains. The static helpers read the singleton NetworkManager
 * and the local player each time they are called, so they always see the scene that is currently
 * open.
 */
using System;
using System.Linq;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using Xunit;

public class GameTests
{
    static NetworkManager Net => NetworkManager.Singleton;
    static NetworkObject Player => Net.LocalClient.PlayerObject;
    static InventoryManager Canvas => Scene.Find<InventoryManager>("MainCanvas");
    /// <summary>
    /// Takes degrees, so the expected facing values below can be written as angles.
    /// </summary>
    static double Sin(double degrees) => Math.Sin(degrees * Math.PI / 180);
    /// <summary>
    /// SingleOrDefault gives null when no object has that name and throws when two do, so tests
    /// that spawn a second pot use Last instead.
    /// </summary>
    static NetworkObject Spawned(string name) => Net.SpawnManager.SpawnedObjects.Values.SingleOrDefault(o => o.name == name);

    [Theory]
    [InlineData("testing host", true)]
    [InlineData("testing client", false)]
    public void TestingGroundsStartsAHostOrAClientWithItsPlayer(string start, bool host)
    {
        Scene.Open(start);
        Assert.Equal(host, Net.IsHost);
        Assert.True(Net.IsClient && Player.IsOwner && Player.IsPlayerObject);
    }

    [Fact]
    public void DirectConnectTakesTheTypedAddressAndANumericPortThenHosts()
    {
        // The "x" port is a non-numeric entry; the later Host log shows the port typed after it,
        // 7778.
        Scene.Open("direct", "type address 127.0.0.2", "type port x");
        // Typing alone leaves the transport on its default address; only pressing Host applies the
        // typed address, as the next log line shows.
        Assert.Equal("127.0.0.1", Scene.Find<UnityTransport>("NetworkManager").ConnectionData.Address);
        Assert.Contains("Host listening on 127.0.0.2:7778", Scene.Run("type port 7778", "button Host", "frame"));
        Assert.Equal(Player, Scene.Find<GameManager>("GameManager").LocalPlayerObject);
    }

    [Fact]
    public void LookTurnsTheBodyAndPitchesTheCameraWithinNinetyDegrees()
    {
        Scene.Open("testing client", "look 10 -10");
        var camera = Player.GetComponentInChildren<Camera>().transform;
        // Each look unit turns 2 degrees here: "look 10 -10" yaws the body 20 degrees, so
        // forward.x is sin(20°) ≈ 0.342, and pitches the camera 20 degrees down.
        Assert.Equal(Sin(20), Player.transform.forward.x, 3);
        Assert.Equal(-Sin(20), camera.forward.y, 3);
        Scene.Run("look 0 -100");
        // "look 0 -100" would pitch a further 200 degrees down, but the pitch is clamped at
        // straight down, so forward.y is exactly -1.
        Assert.Equal(-1, camera.forward.y, 3);
        Scene.Run("key Escape", "look 10 0");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // With the cursor unlocked by Escape, the look is ignored and the yaw stays at 20 degrees;
        // after a second Escape it adds 20, giving 40.
        Assert.Equal(Sin(20), Player.transform.forward.x, 3);
        Scene.Run("key Escape", "look 10 0");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(Sin(40), Player.transform.forward.x, 3);
        var other = Net.SpawnManager.SpawnedObjects.Values.Single(o => o.IsPlayerObject && !o.IsOwner);
        // Only the owning player has a camera, so the host's player seen from the client has none.
        Assert.Null(other.GetComponentInChildren<Camera>());
    }

    [Fact]
    public void BuildModeShowsTheGhostAndAClickPlacesAGrowPotWhereTheRayHits()
    {
        Scene.Open("testing host", "look 0 -20", "key B");
        var ghost = Scene.Find<MeshRenderer>("ObjectGhost");
        var placement = GameObject.Find("PlacementGhostPrefab").transform.position;
        Assert.True(ghost.enabled);
        // Pitching 40 degrees down from a camera 1.6 above the ground puts the ray's hit at 1.6 /
        // tan(40°) ≈ 1.907 forward.
        Assert.Equal(1.6 / Math.Tan(40 * Math.PI / 180), placement.z, 3);
        Scene.Run("click", "key B");
        Assert.Equal(placement, Spawned("GrowPot").transform.position);
        Assert.False(ghost.enabled);
    }

    [Fact]
    public void AClientsPlacementIsAnsweredIsNotHost()
    {
        // A client's click is not spawned; the only trace is the "Is Not Host" log.
        Assert.Contains("Is Not Host", Scene.Open("testing client", "look 0 -20", "key B", "click"));
        Assert.Null(Spawned("GrowPot"));
    }

    [Fact]
    public void CanvasHotbarSelectsUsesAndDropsTheSelectedItem()
    {
        Scene.Open("testing host", "key Alpha2");
        // Hotbar keys are one-based while SlotItems is zero-based: Alpha2 puts the marker on
        // Slot2, and Alpha3 later selects index 2.
        Assert.Equal("Seed\n[1X]", Scene.Text("Slot3Label"));
        Assert.Equal(GameObject.Find("Slot2").transform.position, GameObject.Find("SlotMarker").transform.position);
        Assert.Contains("Used Consumable WateringCan", Scene.Run("key G"));
        // The watering can held one use, so a second G is refused.
        Assert.Contains("Cannot Use Consumable, None Left!", Scene.Run("key G"));
        Scene.Run("key Alpha3", "key X");
        var stored = Spawned("WorldDropItem").GetComponent<InteractBlock>().TheStoredItem;
        Assert.Equal(("Seed", 1), (stored.GetName(), stored.GetQuantity()));
        Assert.Equal(0, Canvas.SlotItems[2].GetQuantity());
        Assert.Equal(Player.transform.position, Spawned("WorldDropItem").transform.position);
    }

    [Fact]
    public void ADroppedItemShowsItsTextNearbyAndFPutsItBack()
    {
        Scene.Open("testing host");
        // With these slots filled, the test expects the later Fertilizer drop to stay in the world
        // after F, since no slot is free for it.
        for (int i = 6; i < 9; i++) Canvas.SlotItems[i] = new InventoryItem("Hoverboard", 1);
        // Two extra frames let the drop spawn and the nearby-item text appear.
        Scene.Run("key Alpha3", "key X", "frame", "frame");
        var drop = Spawned("WorldDropItem");
        Assert.Equal("Press F To Pick Up ( Seed | 1X)", Scene.Text("InteractText"));
        Player.transform.position = new Vector3(10, 1, 0);
        Scene.Run("frame");
        Assert.Null(GameObject.Find("InteractText"));
        Player.transform.position = new Vector3(0, 1, 0);
        Scene.Run("key F");
        Assert.Equal(("Seed", 1), (Canvas.SlotItems[2].GetName(), Canvas.SlotItems[2].GetQuantity()));
        // A destroyed Unity object compares as false, so this checks that the drop was destroyed,
        // not merely hidden.
        Assert.False(drop);
        Assert.DoesNotContain(drop.NetworkObjectId, Net.SpawnManager.SpawnedObjects.Keys);
        Scene.Find<GameManager>("GameManager").SpawnWorldDropItemRpc("WorldDropItem", "Fertilizer", Player.transform.position);
        Scene.Run("frame", "key F");
        Assert.Equal("Fertilizer", Spawned("WorldDropItem").GetComponent<InteractBlock>().TheStoredItem.GetName());
    }

    [Fact]
    public void DeleteRefusesPlayersAndObjectsWithoutAnInteractBlock()
    {
        Scene.Open("testing host", "look 0 -20", "key B", "click");
        var pot = Spawned("GrowPot");
        // The player and the pot have no InteractBlock, so both deletes are refused and both
        // objects stay alive.
        Scene.Find<GameManager>("GameManager").DeleteNetworkObjectRpc(Player.NetworkObjectId);
        Scene.Find<GameManager>("GameManager").DeleteNetworkObjectRpc(pot.NetworkObjectId);
        Assert.True(Player && pot);
        Assert.Equal(pot, Spawned("GrowPot"));
    }

    [Fact]
    public void PickUpAddsToTheSameNameElseFillsTheFirstEmptySlot()
    {
        Scene.Open("testing host");
        // Consuming the single item in slots 1 and 4 empties them, which gives a name of "".
        Canvas.SlotItems[1].Consume(1);
        Canvas.SlotItems[4].Consume(1);
        // GrowingMedium stacks onto slot 0, which already holds 1, giving 3; Fertilizer goes to
        // the first empty slot, 1, and slot 4 stays empty.
        Canvas.PickUpItem(new InventoryItem("GrowingMedium", 2));
        Canvas.PickUpItem(new InventoryItem("Fertilizer", 1));
        Assert.Equal(3, Canvas.SlotItems[0].GetQuantity());
        Assert.Equal("Fertilizer", Canvas.SlotItems[1].GetName());
        Assert.Equal("", Canvas.SlotItems[4].GetName());
    }

    [Fact]
    public void PlayerHotbarLabelsItsSlotsAndScrollingWrapsTheSelection()
    {
        Scene.Open("testing host");
        var inventory = Player.GetComponent<InventoryManagerSyveren>();
        Assert.Equal("Seed X 5", Scene.Text("HotbarSlot1Label"));
        Assert.Equal("Grow Pot", Scene.Text("HotbarSlot2Label"));
        // Scrolling down from the first slot wraps to slot 9, which is empty, so nothing is held
        // and no model is shown.
        Scene.Run("scroll -1");
        Assert.Null(inventory.currentItem);
        Assert.Equal(GameObject.Find("HotbarSlot9").transform.position, GameObject.Find("HotbarMarker").transform.position);
        Assert.Null(GameObject.Find("Seed Model"));
        Scene.Run("scroll 1");
        Assert.Equal("Seed", inventory.currentItem.itemName);
        Scene.Run("key Alpha2");
        Assert.Equal("Grow Pot", inventory.currentItem.itemName);
        Assert.NotNull(GameObject.Find("Grow Pot Model"));
        Assert.Null(GameObject.Find("Seed Model"));
        Player.GetComponent<PlayerInHand>().SetInventoryObject(Engine.Prefab("Light Model"), 4, 0);
        Scene.Run("key Alpha1");
        Assert.Null(GameObject.Find("Grow Pot Model"));
    }

    [Fact]
    public void LookingAtAPotShowsItsInfoOnceAndLookingAwayHidesIt()
    {
        Scene.Open("testing host", "look 0 -20", "key B", "click", "key B");
        var control = Spawned("GrowPot").GetComponent<ControlScript>();
        Assert.Equal("Seed Pot: Basic", Scene.Text("ToolInfoText"));
        Assert.Equal(Player.GetComponent<InventoryManagerSyveren>(), control.player);
        // Clearing the text and running a frame checks that the info is written once on looking at
        // the pot, not rewritten every frame.
        Scene.Find<TMPro.TMP_Text>("ToolInfoText").text = "";
        Scene.Run("frame");
        Assert.Equal("", Scene.Text("ToolInfoText"));
        Scene.Run("look 0 20");
        Assert.Null(GameObject.Find("ToolInfoPanel"));
        Assert.Null(control.player);
        // The second pot is placed after a 20 degree turn, so looking back 10 units later moves
        // the ray from the new pot to the first.
        Scene.Run("look 0 -20", "key B", "look 10 0", "click", "key B", "frame");
        // Two pots now exist, so Last picks the newer one instead of the single-object helper.
        var next = Net.SpawnManager.SpawnedObjects.Values.Last(o => o.name == "GrowPot").GetComponent<ControlScript>();
        Assert.NotEqual(control, next);
        Assert.Null(control.player);
        Assert.NotNull(next.player);
        Scene.Run("look -10 0");
        Assert.Equal(Player.GetComponent<InventoryManagerSyveren>(), control.player);
        Assert.Null(next.player);
    }
}
