/*
 * Holds an item's name and count and consumes amounts from it. A name of "" marks a slot as empty
 * for the inventory.
 */
using UnityEngine;
using Unity.Netcode;

public class InventoryItem
{
    //Name Pretty Much Defines The Item
    //Quantity is how many of said item
    string ItemName;
    int Quantity;
    public string GetName()
    { return ItemName; }
    public void SetName(string n)
    { ItemName = n; }
    public int GetQuantity()
    { return Quantity; }
    public void SetQuantity(int Q)
    { Quantity = Q; }
    /// <summary>
    /// The count passes when it is equal to the amount. For example, a quantity of 1 can consume 1.
    /// </summary>
    public bool CheckIfCanConsume(int ConsumeAmount) 
    {
        if (Quantity >= ConsumeAmount)
        { return true; }
        return false;
    }
    public bool Consume(int ConsumeAmount)
    {
        if (Quantity >= ConsumeAmount) 
        { 
            Quantity -= ConsumeAmount;
            // For example, a quantity of 1 minus 1 gives 0 and clears the name to "". A failed
            // consume changes nothing and returns false.
            if (Quantity <= 0) 
            { ItemName = ""; }
            return true;
        }
        return false;
    }

    //Constructors

    public InventoryItem() 
    { 

    }

    /// <summary>
    /// Neither value is checked, so any name and count are stored as given.
    /// </summary>
    public InventoryItem(string N, int Q)
    { 
        ItemName = N;
        Quantity = Q;
    }
    ~InventoryItem() 
    {
    }
}
