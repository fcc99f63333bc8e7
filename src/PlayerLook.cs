/*
 * Gives the owning player mouse look. Vertical movement pitches camera_location, and horizontal
 * movement turns the whole player body. On spawn, only the owner locks the cursor and moves its
 * camera into place. Every other copy hides its camera and disables this script. Escape frees or
 * relocks the cursor and pauses or resumes looking.
 */
using UnityEngine;
using Unity.Netcode;

public class PlayerLook : NetworkBehaviour
{
    [Header("Look Settings")]
    [SerializeField] private float mouse_sencitivity = 100;

    [SerializeField] private Transform camera_location;

    [SerializeField] private bool can_look;

    [SerializeField] private Camera playerCamera;

    float x_rotation = 0.001f;

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();

        // Disabling the script on non-owned copies stops their Update, so only the local player
        // reads the mouse.
        enabled = IsOwner;

        if (IsOwner)
        {
            Cursor.lockState = CursorLockMode.Locked;
            can_look = true;
            playerCamera.transform.position = camera_location.position;
        }
        else
        {
            playerCamera.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Cursor.lockState == CursorLockMode.Locked)
            {
                Cursor.lockState = CursorLockMode.None;
            }
            else if (Cursor.lockState == CursorLockMode.None)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
         
            


            // can_look flips on each Escape press, so the view stays still while the cursor is
            // free.
            can_look = !can_look;
        }

        if(can_look)
        {
            Look();
        }

    }

    

    void Look()
    {
        float x_delta = Input.GetAxis("Mouse X") * mouse_sencitivity * Time.fixedDeltaTime;
        float y_delta = Input.GetAxis("Mouse Y") * mouse_sencitivity * Time.fixedDeltaTime;

       

        x_rotation -= y_delta;
        // Pitch is clamped to ±90 degrees so the view cannot flip over. For example, at 88, a
        // y_delta of -5 would give 93 and is held at 90.
        x_rotation = Mathf.Clamp(x_rotation, -90, 90);

        camera_location.transform.localRotation = Quaternion.Euler(x_rotation, 0, 0);


        transform.Rotate(Vector3.up * x_delta);
    }

   

}
