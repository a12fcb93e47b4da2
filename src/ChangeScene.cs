/*
 * One script serves several scene objects and picks its behaviour from the GameObject's name:
 * "scene1", "DoorLever", "rope", and names made of "crystal" or "target" plus one trailing digit.
 * Arrows entering a trigger drive every action. The static GameInfo fields connect the instances:
 * target (0 to 4) decides how the crystals spin and which target counts. doorPoints counts
 * consecutive correct hits. closeDoor lets the rope keep the lever's door open. Three correct hits
 * in a row hide the doors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    private Animator animator;
    float timer;
    bool runTimer;
    public GameObject animatorObject;
    public GameObject slidingWallObject;
    public GameObject bridgeObject;
    public GameObject doors;
    public GameObject floor;
    public GameObject[] checkmarks;
    // Start is called before the first frame update
    public void Start()
    {
        // The lever and rope animate another assigned object, while each crystal animates itself.
        if (gameObject.name == "DoorLever" || gameObject.name == "rope")
        {
            animator = animatorObject.GetComponent<Animator>();
        }else if (gameObject.name.Substring(0, gameObject.name.Length -1) == "crystal")
        {
            animator = gameObject.GetComponent<Animator>();
            // Only crystal0 seeds the target, so it is chosen once per load rather than once per
            // crystal; the int Range excludes 5, giving 0 to 4.
            if (gameObject.name == "crystal0")
            {
                GameInfo.target = Random.Range(0, 5);
                Debug.Log("Target " + GameInfo.target.ToString());
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "arrow")
        {
            if (gameObject.name == "scene1")
            {
                SceneManager.LoadScene("firstLevel");
            }
            // Once the rope has deactivated the sliding wall, hitting the lever does nothing.
            if (gameObject.name == "DoorLever" && slidingWallObject.activeInHierarchy)
            {
                Debug.Log("This is working");
                // Resetting timer and setting runTimer starts the two-second countdown in Update.
                // The wall's collider is off while the door is open.
                runTimer = true;
                animator.SetBool("Open", true);
                animator.SetBool("Close", false);
                slidingWallObject.GetComponent<BoxCollider>().enabled = false;
                timer = 0;
            }

            if(gameObject.name == "rope") //Drops the bridge and destroys the rope object.
            {
                animator.SetBool("dropBridge", true);
                // Setting closeDoor false stops Update from ever re-closing the door, and the wall
                // is removed entirely.
                GameInfo.closeDoor = false;
                animator.SetBool("Close", false);
                slidingWallObject.SetActive(false);
                bridgeObject.GetComponent<BoxCollider>().enabled = true;
                Destroy(gameObject);
            }

            if (gameObject.name.Substring(0, gameObject.name.Length - 1) == "target") //To make sure the name is correct first.
            {
                Debug.Log(GameInfo.target);
                // The trailing digit is compared with the target, e.g. hitting "target3" while
                // target is 3 raises doorPoints from 0 to 1.
                if (gameObject.name.Substring(gameObject.name.Length - 1) == GameInfo.target.ToString()) //Player hit correct one
                    GameInfo.doorPoints++;
                else
                    GameInfo.doorPoints = 0; //Restart from beginning

                // Shows the first doorPoints marks, e.g. 2 points turns on checkmarks[0] and [1]
                // and turns off [2]. The array needs at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    if (i <= GameInfo.doorPoints - 1)
                        checkmarks[i].SetActive(true);
                    else
                        checkmarks[i].SetActive(false);
                }

                // A new target is picked after every hit, right or wrong, and may repeat the
                // previous value.
                GameInfo.target = Random.Range(0, 5); //New target
            }
        }
    }

    public void Update()
    {
        if (runTimer && GameInfo.closeDoor) //So if GameInfo.closeDoor is false the door should stay open.
        {
            timer += Time.deltaTime;
            // Two seconds after the hit, the door closes and its collider blocks again.
            if (timer > 2f)
            {
                animator.SetBool("Close", true);
                animator.SetBool("Open", false);
                slidingWallObject.GetComponent<BoxCollider>().enabled = true;
                runTimer = false;
            }
        }else if (gameObject.name.Substring(0, gameObject.name.Length - 1) == "crystal") //This is to make sure that the object name is correct. Then, animations determined by what the target is.
        {
            // Each target value sets one fast crystal and several normal ones; the rest stop. For
            // example, target 2 passes -1 as fast, so no crystal spins fast, 0 to 3 turn normally
            // and 4 stops.
            if (GameInfo.target == 0)
                crystalRotation(GameInfo.target, 0, 1, 2);
            else if (GameInfo.target == 1)
                crystalRotation(GameInfo.target, 1, 0, 2, 3);
            else if (GameInfo.target == 2)
                crystalRotation(GameInfo.target, -1, 0, 1, 2, 3);
            else if (GameInfo.target == 3)
                crystalRotation(GameInfo.target, 2, 0, 1, 3);
            else if (GameInfo.target == 4)
                crystalRotation(GameInfo.target, 3, 1, 2);
        }

        // doorPoints is shared, so whichever instance runs here hides the doors it references.
        if (GameInfo.doorPoints == 3)
        {
            doors.SetActive(false);
        }
    }

    /// <summary>
    /// Only form 0 has an effect: it deactivates the assigned floor; other values do nothing.
    /// </summary>
    public void killPlayer(int form)
    {
        if (form == 0) //Disable floor
        {
            floor.SetActive(false);
        }
    }

    /// <summary>
    /// The unused slots default to -1, which no single-digit crystal index can match. Speeds
    /// written to "rotspeed" are 2.5 for fast, 1 for normal and 0 otherwise.
    /// </summary>
    public void crystalRotation(int target, int fast, int normal1, int normal2, int normal3 = -1, int normal4 = -1) //Animator stuff here, for crystals: fast, normal, slow.
    {
        // The name must end in a digit, or int.Parse throws.
        int thisCrystal = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1)); //This is so that I know which crystal I'm looking at.
        if (thisCrystal == fast)
            animator.SetFloat("rotspeed", 2.5f);
        else if (thisCrystal == normal1 || thisCrystal == normal2 || thisCrystal == normal3 || thisCrystal == normal4)
            animator.SetFloat("rotspeed", 1f);
        else //Since luckily there are only 3 speeds.
            animator.SetFloat("rotspeed", 0f);
    }
}
