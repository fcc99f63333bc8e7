/*
 * Defines an asset type that records a grow light's quality: basic, normal or high quality.
 */
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "GrowLight-", menuName = "Item Data/GrowLight Data", order = 1)]
public class GrowLight : ScriptableObject
{
    [Header("Effects Speed Of Growth")]
    public GrowLightType growLightType;
    public enum GrowLightType
    { 
        Basic,
        Normal,
        HighQuality
    };
}
