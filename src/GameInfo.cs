/*
 * Static fields shared by the bow and scene scripts, kept across scene loads.
 */
using UnityEngine;

public class GameInfo{
    public static bool hasBow = false;
    public static bool closeDoor = true;
    public static int target;
    public static int doorPoints;
}
