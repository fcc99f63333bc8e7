using UnityEngine;
using Unity.Netcode;

/// <summary>
/// Item asset whose data references below hold the per-subtype settings.
/// </summary>
[CreateAssetMenu(fileName = "Item-", menuName = "Items/Item", order = 1)]
// A basic item that cant be stacked, use Stachable Item for that
public class Item : ScriptableObject
{
    [Header("Item Default Info")]
    [Tooltip("The printed name in game")] public string itemName;
    [Tooltip("True if the item can be placed in the world")] public bool CanBePlaced = false;
   [Tooltip("An enum to easily define the use of the item")] public ItemType itemType;
    /* 
     * 0 = GrowingMedium
     * 1 = Watering Can
     * 2 = Seed
     * 3 = Light Stand
     * 4 = Grow Light
     * 5 = GrowPot
     * 6 = Clippers
     * 
     * SMALL - ( 1 . big * 5 . small)
     * 7 = Not Dried Plant
     * 8 = Product - On a grow stand [Mounted(Drying) / Not Mounetd(Not Dried)]
     * 9 = Packaged Product, Small
     * 10 = Packaged Product, Big
     * 
     * DISPLAY
     * 11 = Grow Stand (Can Take Product and display)
     */
    [Tooltip("The prefab that will be used, if (CanBePlaced) used as the placed prefab else visuals in hand")] public GameObject prefab;
    /// <summary>
    /// Unity stores enums by index, so this order gives the 0 to 11 listed above; reordering
    /// changes the meaning of saved assets.
    /// </summary>
    public enum ItemType 
    {
        GrowingMedium,
        WateringCan,
        Seed,
        LightStand,
        GrowLight,
        GrowPot,
        Clippers,
        NotDriedPlant,
        Product,
        PackagedProductSmall,
        PackagedProductBig,
        GrowStand
    };
    //Sub Item Types, for distinction in uses / properties

    [Header("Item Data")]
    public Seed seedData;
    public SeedPot seedPotData;
    public Stackable stackableData;
    public GrowLight growLightData;
    public GrowingMedium growingMediumData;
    public Clippers clippersData;
    public Product productData;
}
