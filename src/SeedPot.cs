/*
 * Defines an asset type that records a seed pot's kind: basic, water retaining or air pot.
 */
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "SeedPot-", menuName = "Item Data/SeedPot Data", order = 1)]
public class SeedPot : ScriptableObject
{
    [Header("Seed Pot Settings")]
    [Tooltip("What type, water retaining will slow drying and air pot will improve quality")] public SeedPotType seedPotType;
    public enum SeedPotType
    { 
        Basic,
        WaterRetaining,
        AirPot
    };
}
