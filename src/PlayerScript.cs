/*
 * Handles the local player's build mode. Pressing B toggles it. While it is on, the ObjectGhost
 * mesh is shown, PlacementGhost follows the point under the mouse, and a left click asks the
 * scene's GameManager to spawn a "GrowPot" there. Scene objects are looked up by name in every
 * Update until each one is found. Non-owned copies turn off their camera in Start and skip all
 * input handling.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerScript : NetworkBehaviour
{
    private NetworkObject NetObject;
    [SerializeField] private GameObject Camera;
    private GameObject GameManager;

    private GameObject MostRecentInteractable;

    public bool IsBuildMode = false;

    private GameObject PlacementGhost;
    private GameObject ObjectGhost;

    // Use this for initialization
    void Start()
    {
        NetObject = GetComponent<NetworkObject>();

        // Turning off other players' cameras leaves each client rendering only from its own
        // player.
        if (!NetObject.IsOwner)
        {
            Camera cam = gameObject.GetComponentInChildren<Camera>();

            if (cam != null)
            {
                cam.enabled = false;
            }
        }
    }

    public void DoInvokeSpawnItem(string Item, Vector3 Position)
    {
        // Nothing spawns before Update has found an object named "GameManager".
        if (GameManager != null)
        {
            GameManager.GetComponent<GameManager>().InvokeSpawnItem(Item, Position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The lookups repeat each frame while an object is missing, so objects that appear later
        // are still picked up.
        if (PlacementGhost == null)
        {
            PlacementGhost = GameObject.Find("PlacementGhostPrefab");
        }

        if (ObjectGhost == null)
        {
            ObjectGhost = GameObject.Find("ObjectGhost");
        }

        if (GameManager == null)
        {
            GameManager = GameObject.Find("GameManager");
        }

        // Only the owning client reads input and drives build mode.
        if (NetObject.IsOwner)
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                IsBuildMode = !IsBuildMode;
            }

            if (IsBuildMode)
            {

                if (ObjectGhost != null)
                {
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = true;
                }

                RaycastHit hit;
                // The ray goes through the mouse position, not the screen centre.
                Ray ray = Camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                bool hasHit = Physics.Raycast(ray, out hit);

                if (hasHit)
                {
                    Debug.DrawLine(Camera.transform.position, hit.point);
                }

                if (hasHit && Input.GetMouseButtonDown(0))
                {
                    // Spawning needs both a hit and a click in the same frame.
                    DoInvokeSpawnItem("GrowPot", hit.point);
                }

                if (PlacementGhost != null)
                {
                    PlacementGhost.transform.position = hit.point;
                }
            }
            else
            {
                if (ObjectGhost != null)
                {
                    ObjectGhost.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
    }
}
