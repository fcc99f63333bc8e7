/*
 * Defines an asset type, created from the editor menu, that marks a clippers item as either manual
 * or automatic.
 */
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "Clippers-", menuName = "Item Data/Clippers Data", order = 1)]
public class Clippers : ScriptableObject
{
    [Header("Automatic Or Not")]
    public ClippersType clippersType;
    public enum ClippersType 
    { 
        Manual,
        Automatic
    };
}
