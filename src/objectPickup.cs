using UnityEngine;

public class MapSwap : MonoBehaviour
{
    /// <summary>
    /// Vertical offset between the two map layers. A negative value first moves the object by that
    /// amount, so swapping moves it back up.
    /// </summary>
    public float swapValue = 20;
    private Vector3 original;
    private Vector3 swapped;
    private void Start()
    {
        if (swapValue < 0)
        {
            transform.position = transform.position + new Vector3(0, swapValue, 0);
        }
        original = transform.position;
        // Positions are stored once; Update snaps the object every frame, so other movement is
        // overwritten.
        swapped = new Vector3(transform.position.x, transform.position.y - swapValue, transform.position.z); //Depth is Y
    }


    // Update is called once per frame
    void Update()
    {
        if (Objectives.swap)
        {
            gameObject.transform.position = swapped;
        }
        else
        {
            gameObject.transform.position = original;
        }
    }
}

/// <summary>
/// Holds a single item at a time by moving it 20 units along Y out of play and back again.
/// </summary>
public class ObjectManagment : MonoBehaviour
{

    private GameObject otherObject; //When the Object comes into collision with player.
    private GameObject currentObject; //For when I need to swap back, grabs "Object" object from otherObject.

    //Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T) && currentObject != null)
        {
            // The item is dropped with +20 Y, the reverse of the -20 pickup, wherever the player
            // has moved.
            currentObject.transform.position = currentObject.transform.position + new Vector3(0, 20, 0);
            currentObject = null;
            Objectives.currentItem = null;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Only works when no item is already held, so a second pickup never loses the first.
            if (otherObject != null && currentObject == null)
            {
                currentObject = otherObject;
                currentObject.transform.position = currentObject.transform.position + new Vector3(0, -20, 0);
                Objectives.currentItem = currentObject.name;
            }

            Debug.Log(Objectives.currentItem);

        }
    }

    private void OnTriggerEnter(Collider other) //Triggers when player comes in contact with an item collider.
    {
        if (other.gameObject.layer == 10) //The layer for Pickups. Not using 11 (between top and bottom) because you could be there.
        {
            otherObject = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other) //Triggers when player leaves collider.
    {
        if (other.gameObject == otherObject)
            otherObject = null;
    }

}
