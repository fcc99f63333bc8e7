using System;
using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "Stackable-", menuName = "Item Data/Stackable Data", order = 1)]
// A basic item like an (Item) but you can stack this one
public class Stackable : ScriptableObject
{
    [Header("Stackable Options")]
    [Range(1, 20)] public int maxAmount;
    public int ammount = 1;
}
