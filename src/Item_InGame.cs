/*
 * Links a scene object to an Item through its public item field.
 */
using UnityEngine;

public class Item_InGame : MonoBehaviour
{
    public Item item;
}
