using UnityEngine;

/// <summary>
/// Shows pot info while the camera ray hits a pot on the tool layers within rayDistance. Hides it
/// when the ray misses.
/// </summary>
public class PlayerToolUIRayCheck : MonoBehaviour
{
    [SerializeField] private Transform playerCamera;
    [SerializeField] private float rayDistance;
    [SerializeField] private LayerMask toolLayerMask;

    [SerializeField] private InventoryManagerSyveren player;

    [SerializeField] private ControlScript lastInteracted;

    void Start()
    {
        player = gameObject.GetComponent<InventoryManagerSyveren>();
    }

    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(playerCamera.position, playerCamera.forward, out hit, rayDistance, toolLayerMask))
        {
            // Sends only while the panel is hidden or shows another pot, so the info goes out once
            // per look-at rather than every frame, and the pot looked at before is reset. The pot
            // must also carry a ControlScript, or SetPlayer throws.
            if(hit.collider.gameObject.GetComponent<BasicPotNetworked>() && (ToolInfoUIManager.instance.isHiding || lastInteracted != hit.collider.gameObject.GetComponent<ControlScript>()))
            {
                if(lastInteracted != null)
                {
                    lastInteracted.Reset();
                }
                hit.collider.gameObject.GetComponent<BasicPotNetworked>().SendUIInfo();
                lastInteracted = hit.collider.gameObject.GetComponent<ControlScript>();
                lastInteracted.SetPlayer(player);


            }
        }
        else
        {
            // On a miss, the last pot is reset and forgotten only if the panel was showing.
            if(!ToolInfoUIManager.instance.isHiding)
            {
                ToolInfoUIManager.instance.HideUI();
                if(lastInteracted != null)
                {
                    lastInteracted.Reset();
                    lastInteracted = null;
                }
            }
        }
    }
}
