using UnityEngine;
using Unity.Netcode;

[CreateAssetMenu(fileName = "Product-", menuName = "Item Data/Product Data", order = 1)]
// A basic item like an (Item) but you can stack this one
public class Product : ScriptableObject
{
    public Quality quality;
    /// <summary>
    /// New Product assets start with an amount of 1.
    /// </summary>
    public int ammount = 1;
    public enum Quality 
    {
        Low,
        Standard,
        High,
        Imaculate
    };
}
