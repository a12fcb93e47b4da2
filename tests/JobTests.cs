/*
 * Plays input lines through Program.Play on the scene Program.Build makes, then checks object
 * state, the static GameInfo and Objectives fields, or what was printed. xUnit makes a new
 * instance per test, so the constructor resets those static fields and rebuilds the scene each
 * time. Because that state is shared by all tests, parallel runs are turned off for the assembly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, then the rules they rest on, played through the example's scene.</summary>
public class JobTests
{
    /// <summary>
    /// Resets the game's static fields first, since they outlive each test, then rebuilds the
    /// scene.
    /// </summary>
    public JobTests()
    {
        (GameInfo.hasBow, GameInfo.closeDoor, GameInfo.target, GameInfo.doorPoints) = (false, true, 0, 0);
        (Objectives.leversPulled, Objectives.door, Objectives.currentItem, Objectives.swap) = (0, null, null, false);
        Program.Build();
    }

    /// <summary>Plays the lines and returns what was printed.</summary>
    private static string Play(params string[] lines)
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        foreach (var line in lines)
            Program.Play(line);
        return output.ToString();
    }

    private static Animator Animator(string name) => Find(name).GetComponent<Animator>();

    /// <summary>
    /// The sum of the three axis differences must be under 0.001, so an expected 0.433 matches 0.5
    /// × 0.8660.
    /// </summary>
    private static void Near(float x, float y, float z, Vector3 actual) =>
        Assert.True(System.Math.Abs(actual.x - x) + System.Math.Abs(actual.y - y) + System.Math.Abs(actual.z - z) < 0.001f, $"found {actual}");

    [Fact]
    public void Walk_MovesAlongForwardAndRight_OneMoveAFrame()
    {
        var player = Find("Player").transform;
        // Each frame is 0.1 s at speed 5, so one move is 0.5 units: W gives 0.5 × (0.87, 0, 0.5) =
        // (0.433, 0, 0.25).
        Play("mouse 30 0"); // Turned 60°: forward (0.87, 0, 0.5), right (0.5, 0, -0.87).
        Play("W");
        Near(0.433f, 1, 0.25f, player.position);
        // Only the first SimpleMove of a frame counts, so with two keys held one wins: here S
        // takes the player back to the start, and below A wins over D.
        Play("S D");
        Near(0, 1, 0, player.position);
        Play("D");
        Near(0.25f, 1, -0.433f, player.position);
        Play("A D");
        Near(0, 1, 0, player.position);
    }

    [Fact]
    public void Look_LocksCursor_TurnsPlayer_PitchAndXRotStopAtClamp()
    {
        var camera = Find("Camera").transform;
        // The numbers fit 2° of yaw per unit of mouse x (45 → 90) and -1.5° of pitch per unit of
        // mouse y (-20 → 30).
        Play("mouse 45 -20");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(90, Find("Player").transform.eulerAngles.y, 3);
        Assert.Equal(30, camera.localEulerAngles.x, 3);
        // 30 + 80 × 1.5 = 150 stops at 90; then 90 - 70 × 1.5 = -15, which reads back in 0..360 as
        // 345.
        Play("mouse 0 -80");
        Assert.Equal(90, camera.localEulerAngles.x, 3);
        Play("mouse 0 70");
        Assert.Equal(345, camera.localEulerAngles.x, 3);
    }

    [Fact]
    public void Reset_PutsPlayerBackAtStart()
    {
        Play("W", "D", "R");
        Near(0, 1, 0, Find("Player").transform.position);
    }

    [Fact]
    public void EquipBow_OnFirstFrame_Once()
    {
        // After a 90° turn, forward is (1, 0, 0) and right is (0, 0, -1), so the expected spot is
        // the player's (0, 1, 0) plus half of each.
        var log = Play("mouse 45 0", "");
        var bow = Find("bow").transform;
        Assert.True(GameInfo.hasBow);
        Assert.Same(Find("Player").transform, bow.parent);
        Near(0.5f, 1, -0.5f, bow.position);
        Near(0, 0, 0, bow.localEulerAngles);
        // Two frames play, yet "Looping!" is printed only once.
        Assert.Single(log.Split('\n'), line => line == "Looping!");
        Assert.Contains("Bow rotation :", log);
    }

    [Fact]
    public void BowPickup_WithSpace_OnlyInsideBowTrigger()
    {
        Play("");
        // The first frame equips the bow, so the flag is cleared to test pickup alone; leaving the
        // rock's trigger does not cancel being inside the bow's.
        GameInfo.hasBow = false;
        Play("Space", "");
        Assert.False(GameInfo.hasBow);
        Play("enter Player bow", "exit Player Rock", "Space", "");
        Assert.True(GameInfo.hasBow);
        GameInfo.hasBow = false;
        Play("exit Player bow", "Space", "");
        Assert.False(GameInfo.hasBow);
    }

    [Fact]
    public void DrawAndShoot_ParentsArrowToBow_ThenLaunchesIt()
    {
        // Holding T draws the bow, with the arrow 2 ahead of it; the next frame without T looses
        // the arrow.
        Play("", "T");
        var arrow = Find("arrow");
        Assert.Same(Find("bow").transform, arrow.transform.parent);
        Near(0, 0, 2, arrow.transform.localPosition);
        Assert.True(Animator("bow").GetBool("bowDrawn"));
        Assert.True(arrow.GetComponent<Animator>().GetBool("arrowDrawn"));
        var position = arrow.transform.position;
        Play("");
        Assert.False(Animator("bow").GetBool("bowDrawn"));
        // The arrow is unparented in place with velocity (0, 0, 50); the stub Rigidbody adds force
        // / mass, and mass is 1.
        Assert.Null(arrow.transform.parent);
        Near(position.x, position.y, position.z, arrow.transform.position);
        Near(0, 0, 50, arrow.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void ChangeScene_LoadsFirstLevel_OnlyForArrow()
    {
        Play("", "enter bow scene1");
        Assert.Null(SceneManager.loadedScene);
        Assert.Contains("scene loaded: firstLevel", Play("enter arrow scene1"));
    }

    [Fact]
    public void SlidingDoor_OpensOnHit_ClosesAfterTwoSeconds()
    {
        var (wall, collider) = (Animator("SlidingWall"), Find("SlidingWall").GetComponent<BoxCollider>());
        // "wait 1" is a single 1 s frame after the hit; the later 1.5 s brings the total to 2.5 s,
        // past two seconds.
        Play("", "enter arrow DoorLever", "wait 1");
        Assert.True(wall.GetBool("Open"));
        Assert.False(wall.GetBool("Close"));
        Assert.False(collider.enabled);
        Play("wait 1.5");
        Assert.True(wall.GetBool("Close"));
        Assert.False(wall.GetBool("Open"));
        Assert.True(collider.enabled);
    }

    [Fact]
    public void RopeBridge_DropsBridge_DestroysRope_AndDoorStaysOpen()
    {
        Play("", "enter arrow DoorLever", "enter arrow rope", "wait 3");
        Assert.True(Animator("Bridge").GetBool("dropBridge"));
        Assert.Equal(false, Animator("Bridge").parameters["Close"]);
        Assert.False(GameInfo.closeDoor);
        Assert.False(Find("SlidingWall").activeSelf);
        Assert.True(Find("Bridge").GetComponent<BoxCollider>().enabled);
        Assert.Null(Find("rope"));
        Assert.True(Animator("SlidingWall").GetBool("Open"));
        Assert.False(Animator("SlidingWall").GetBool("Close"));
        // After the rope is cut, another hit on the lever no longer logs.
        Assert.DoesNotContain("This is working", Play("enter arrow DoorLever"));
    }

    [Fact]
    public void Crystals_SpinAsHintsForEachTarget()
    {
        var log = Play("");
        Assert.Contains("Target " + GameInfo.target, log);
        Assert.InRange(GameInfo.target, 0, 4);
        // There is one row per target and one column per crystal, giving the expected rotspeed of
        // crystals 0 to 4; crystal 4 stays 0 in every row.
        var speeds = new[]
        {
            new[] { 2.5f, 1, 1, 0, 0 }, new[] { 1, 2.5f, 1, 1, 0 }, new[] { 1f, 1, 1, 1, 0 },
            new[] { 1, 1, 2.5f, 1, 0 }, new[] { 0, 1, 1, 2.5f, 0 },
        };
        for (int target = 0; target < 5; target++)
        {
            GameInfo.target = target;
            Play("");
            Assert.Equal(speeds[target], Enumerable.Range(0, 5).Select(k => Animator("crystal" + k).GetFloat("rotspeed")));
        }
    }

    [Fact]
    public void TargetPuzzle_ThreeRightHitsOpenDoors()
    {
        Play("");
        for (int points = 1; points <= 3; points++)
        {
            GameInfo.target = 3;
            // Seeds and reads a draw, then reseeds so the same draw repeats when the hit picks a
            // new target; the assert below expects that value.
            UnityEngine.Random.InitState(points);
            int roll = UnityEngine.Random.Range(0, 5);
            UnityEngine.Random.InitState(points);
            Assert.StartsWith("3", Play("enter arrow target3"));
            Assert.Equal((points, roll), (GameInfo.doorPoints, GameInfo.target));
            // Check i is shown only while i < points: after two hits, checks 0 and 1 are shown.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i < points), Enumerable.Range(0, 3).Select(i => Find("check" + i).activeSelf));
        }
        Assert.True(Find("Doors").activeSelf);
        // The doors are hidden only on the next frame.
        Play("");
        Assert.False(Find("Doors").activeSelf);
    }

    [Fact]
    public void TargetPuzzle_WrongTargetResetsPointsAndCheckmarks()
    {
        Play("");
        for (int hit = 0; hit < 2; hit++)
        {
            // Set again before each hit, because a right hit draws a new target.
            GameInfo.target = 1;
            Play("enter arrow target1");
        }
        Assert.Equal(2, GameInfo.doorPoints);
        GameInfo.target = 1;
        // Target 4 while target 1 is set is a wrong hit: points drop from 2 to 0 and every
        // checkmark is hidden.
        Play("enter arrow target4");
        Assert.Equal(0, GameInfo.doorPoints);
        Assert.DoesNotContain(Enumerable.Range(0, 3), i => Find("check" + i).activeSelf);
    }

    [Fact]
    public void KillPlayer_FormZeroDropsFloor()
    {
        Play("send DoorLever killPlayer 1");
        Assert.True(Find("Floor").activeSelf);
        Play("send DoorLever killPlayer 0");
        Assert.False(Find("Floor").activeSelf);
    }

    /// <summary>
    /// The hitbox enters, an unrelated exit must not cancel that, Space is held for one frame and
    /// released on the next, and then the hitbox leaves.
    /// </summary>
    private static string PullLever(string lever) => Play($"enter Hitbox {lever}", $"exit bow {lever}", "Space", "", $"exit Hitbox {lever}");

    [Fact]
    public void Levers_InOrder_CountToDone()
    {
        var log = PullLever("lever1") + PullLever("lever2") + PullLever("lever3");
        Assert.Equal(3, Objectives.leversPulled);
        Assert.Contains("Done!", log);
    }

    [Fact]
    public void Levers_WrongOneResets_AndNothingWithoutHitbox()
    {
        PullLever("lever1");
        // Space with no hitbox inside changes nothing, pulling lever3 out of order resets the
        // count to 0, and the player's own collider entering does not count.
        Play("Space", "");
        Assert.Equal(1, Objectives.leversPulled);
        PullLever("lever3");
        Assert.Equal(0, Objectives.leversPulled);
        Play("enter Player lever1", "Space", "");
        Assert.Equal(0, Objectives.leversPulled);
    }

    [Fact]
    public void CageDoor_OpensWithCrowbarWhileTouching_NotWithoutOrOnceParted()
    {
        // Without the crowbar, touch and Space do nothing; with it, parting before Space also does
        // nothing; an unrelated untouch keeps the contact, so the door is hidden.
        Play("", "touch Hitbox CageDoor", "Space", "", "untouch Hitbox CageDoor");
        Assert.True(Find("CageDoor").activeSelf);
        Play("enter Player Crowbar", "Space", "", "touch Hitbox CageDoor", "untouch Hitbox CageDoor", "Space", "");
        Assert.True(Find("CageDoor").activeSelf);
        Play("touch Hitbox CageDoor", "untouch bow CageDoor", "Space", "");
        Assert.False(Find("CageDoor").activeSelf);
    }

    [Fact]
    public void Pickup_HidesItemBelow_AndDropBringsItBack()
    {
        var crowbar = Find("Crowbar").transform;
        Assert.Contains("Crowbar", Play("enter Player Crowbar", "Space", ""));
        // Picking up moves the item 20 below (5, 0, 7); T drops it back to y 0.
        Near(5, -20, 7, crowbar.position);
        Assert.Equal("Crowbar", Objectives.currentItem);
        Play("T", "");
        Near(5, 0, 7, crowbar.position);
        Assert.Null(Objectives.currentItem);
    }

    [Fact]
    public void Pickup_IgnoresOtherLayers_ClearsOnExit_AndRefusesSecondItem()
    {
        // The bow, left on layer 0, is ignored, and leaving the crowbar's trigger forgets it;
        // while the crowbar is held, the rock stays at (5, 0, 4).
        Play("enter Player bow", "Space", "");
        Assert.Null(Objectives.currentItem);
        Play("enter Player Crowbar", "exit Player Crowbar", "Space", "");
        Assert.Null(Objectives.currentItem);
        Play("enter Player Crowbar", "exit Player bow", "Space", "", "enter Player Rock", "Space", "");
        Assert.Equal("Crowbar", Objectives.currentItem);
        Near(5, 0, 4, Find("Rock").transform.position);
    }

    [Fact]
    public void MapSwap_MovesLayersWhileSwapIsSet()
    {
        Transform upper = Find("UpperLayer").transform, lower = Find("LowerLayer").transform;
        Play("");
        Near(0, 0, 0, upper.position);
        // After one frame the lower layer sits at -20; toggling swap exchanges the two layers.
        Near(0, -20, 0, lower.position);
        Play("swap", "");
        Near(0, -20, 0, upper.position);
        Near(0, 0, 0, lower.position);
    }
}
