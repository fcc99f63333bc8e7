/*
 * Defines an asset type that records how many uses a growing medium lasts, from one to three.
 */
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "GrowingMedium-", menuName = "Item Data/GrowingMedium Data", order = 1)]
public class GrowingMedium : ScriptableObject
{
    [Header("How Long Will It Last")]
    public GrowingMediumType growingMediumType;
    public enum GrowingMediumType
    { 
        OneTimeUse,
        TwoTimeUse,
        ThreeTimeUse
    };
}
