/*
 * Attaches a bow to the player and fires arrows from it. Start sets the shared GameInfo.hasBow
 * flag, so on the first Update the bow is placed beside the player and parented to it once.
 * Pressing T spawns an arrow on the bow and starts the draw animations. Releasing T launches that
 * arrow and frees it from the bow. Trigger events near an object named "bow" arm a Space-key
 * pickup that sets the same flag.
 */
using UnityEngine;

public class Bow : MonoBehaviour
{
    public GameObject bow;
    public GameObject player;
    public GameObject arrow;

    private GameObject newArrow;
    private bool bowLoop = true;
    private bool canGetBow = false;
    private bool canShoot = false;
    private Vector3 vectorZero = Vector3.zero;

    private void Start()
    {
        GameInfo.hasBow = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (canGetBow && Input.GetKeyDown(KeyCode.Space)) //Right now, this sets up if you have the bow at the start.
            GameInfo.hasBow = true;

        if (GameInfo.hasBow)
        {
            if (bowLoop) //Basically the start of the player's holding the bow.
            {
                Debug.Log("Looping!");
                // The world-space offset is half a unit to the player's right and half forward.
                // SetParent keeps the world position, so that offset becomes the bow's local
                // offset.
                bow.transform.position = player.transform.position + player.transform.right / 2 + player.transform.forward / 2;
                bow.transform.SetParent(player.transform);
                Debug.Log("Bow rotation :" + bow.transform.eulerAngles.ToString());
                bow.transform.localEulerAngles = Vector3.zero;
                // Clearing the flag makes the attach block run only once per component lifetime.
                bowLoop = false;
            }
            if (Input.GetKeyDown(KeyCode.T)) //Drawing the bow.
            {
                canShoot = true;
                // Each press creates a fresh arrow; the name "arrow" is what ChangeScene's trigger
                // checks before reacting.
                newArrow = Instantiate(arrow);
                newArrow.name = "arrow";
                bow.GetComponent<Animator>().SetBool("bowDrawn", true);
                newArrow.GetComponent<Animator>().SetBool("arrowDrawn", true);
                newArrow.transform.SetParent(bow.transform);
                // The arrow sits 2 units along the bow's local forward axis, scaled by the bow's
                // transform.
                newArrow.transform.localPosition = new Vector3(0, 0, 2f);
                newArrow.transform.localEulerAngles = Vector3.zero;
            }
            if (Input.GetKeyUp(KeyCode.T))
            {
                bow.GetComponent<Animator>().SetBool("bowDrawn", false);
                // The impulse follows the player's facing, not the arrow's own rotation.
                // Unparenting afterwards lets the arrow fly on its own instead of moving with the
                // bow.
                newArrow.GetComponent<Rigidbody>().AddForce(player.transform.forward * 50f, ForceMode.Impulse);
                newArrow.transform.SetParent(null);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The pickup is armed only while the player holds no bow; leaving the trigger clears it
        // either way.
        if (GameInfo.hasBow == false && other.name == "bow")
        {
            canGetBow = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "bow")
        {
            canGetBow = false;
        }
    }

    private void shoot()
    {

    }
}
