using UnityEngine;
using Unity.Netcode;

/// <summary>
/// A placed grow pot. Shows its own info on the tool info panel.
/// </summary>
public class BasicPotNetworked : NetworkBehaviour
{
    public SeedPot seedPotData;

    public void SendUIInfo()
    {
        ToolInfoUIManager.instance.ShowUI("Seed Pot: " + seedPotData.seedPotType.ToString());
    }
}
