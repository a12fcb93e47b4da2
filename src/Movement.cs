/*
 * A first-person controller. Each frame, any held WASD keys move the body through
 * CharacterController.SimpleMove along its flattened forward or right axis. R snaps the body back
 * to where it began. Mouse Y pitches the camera object, and mouse X yaws the body, so movement
 * follows only the yaw.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    private CharacterController controller;
    private Vector3 startingPos;
    public GameObject cam;
    public float speed;
    private float camSens = 2f;
    private float xRot;
    private bool freezeRotation = false;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
        Cursor.lockState = CursorLockMode.Locked; //Locks the cursor to the center of the screen.
        startingPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        //Handles momevemnt
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            if (Input.GetKey(KeyCode.W))
            {
                // SimpleMove treats the vector as a per-second velocity and applies gravity
                // itself, so y is zeroed and speed is in units per second.
                controller.SimpleMove(new Vector3(transform.forward.x * speed, 0, transform.forward.z * speed));
            }
            if (Input.GetKey(KeyCode.S))
            {
                controller.SimpleMove(new Vector3(transform.forward.x * -speed, 0, transform.forward.z * -speed));
            }
            if (Input.GetKey(KeyCode.A))
            {
                controller.SimpleMove(new Vector3(transform.right.x * -speed, 0, transform.right.z * -speed));
            }
            if (Input.GetKey(KeyCode.D))
            {
                controller.SimpleMove(new Vector3(transform.right.x * speed, 0, transform.right.z * speed));
            }
        }
        else
        {
            // Calling with zero while idle keeps gravity acting on the controller.
            controller.SimpleMove(Vector3.zero);
        }

        //Resetting for scene.
        if (Input.GetKey(KeyCode.R))
        {
            transform.position = startingPos;
        }

        //Camera movement
        xRot = Mathf.Clamp(xRot - Input.GetAxis("Mouse Y"), -60, 60);
        if (!freezeRotation)
        {
            // xRot is held within ±60 and then scaled by 1.5, so the ±90 clamp is never reached;
            // e.g. xRot 40 gives 60 degrees of pitch.
            cam.transform.localRotation = Quaternion.Euler(Mathf.Clamp(xRot * 1.5f, -90, 90), 0, 0);
            // Only yaw is scaled by camSens; pitch uses the raw axis value with the 1.5 factor
            // above.
            transform.Rotate(Vector3.up * Input.GetAxis("Mouse X") * camSens);
        }

    }
}
