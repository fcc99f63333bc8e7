/*
 * Defines an asset type that records a seed's strain and the product prefab returned on harvest.
 */
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "Seed-", menuName = "Item Data/Seed Data", order = 1)]
public class Seed : ScriptableObject
{
    [Header("Strain")]
    public SeedType seedType;
    public enum SeedType { SpaceWeed, Indica, Sateva };
    [Tooltip("The product returned when harvested")] public GameObject productPrefab;
}
