using UnityEngine;

/// <summary>
/// Levers must be used in the order of the digit ending each name, 1 to 3; a wrong one restarts the
/// count at 0.
/// </summary>
public class Levers : MonoBehaviour
{
    public GameObject myLever; //What lever is supposed to be pulled
    public GameObject door;
    private Collider checkCollider; //Checks what object is next to levers.
    private bool canOpenDoor = false;

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (checkCollider != null)
            {
                // The next valid lever ends in leversPulled + 1.
                if (Objectives.leversPulled +  1 == int.Parse(gameObject.name.Substring(gameObject.name.Length - 1)))
                {
                    Objectives.leversPulled++;
                    Debug.Log(Objectives.leversPulled);
                    if (Objectives.leversPulled == 3)
                        Debug.Log("Done!");
                }
                else //Must reset from the beginning
                {
                    Objectives.leversPulled = 0; //Reset

                }
            }

            if (canOpenDoor)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the collider named "Hitbox" lets the lever be used.
    /// </summary>
    void OnTriggerEnter(Collider other) //Allows for pulling the lever, checks if player is near lever
    {
        if (other.name == "Hitbox")
            checkCollider = other;
    }

    void OnTriggerExit(Collider other)
    {
        if (other == checkCollider)
            checkCollider = null;
    }

    private void OnCollisionEnter(Collision collision) //Checks if door can open.
    {
        // The cage opens only while the Hitbox touches it and the held item's name is "Crowbar".
        if (gameObject.name == "CageDoor")
        {
            if (collision.gameObject.name == "Hitbox")
                if (Objectives.currentItem == "Crowbar")
                    canOpenDoor = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "Hitbox")
            canOpenDoor = false;
        Debug.Log(canOpenDoor);
    }
}

public class Objectives
{
    public static int leversPulled = 0; //Used to check if lever pulling/door activation is correct.
    public static GameObject door;
    public static string currentItem;
    public static bool swap = false;
}
