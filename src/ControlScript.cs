using UnityEngine;

/// <summary>
/// Keeps the player who is looking at this object.
/// </summary>
public class ControlScript : MonoBehaviour
{
    public InventoryManagerSyveren player;

    public void SetPlayer(InventoryManagerSyveren newPlayer)
    {
        player = newPlayer;
    }

    public void Reset()
    {
        player = null;
    }
}
