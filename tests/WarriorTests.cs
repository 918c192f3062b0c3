/*
 * Plays scene 0's warrior through the input axes and buttons, stepping frames and then reading
 * animator parameters, layer weights, the rigidbody and bone positions. Load releases all input
 * before loading, so nothing held in one test carries into the next. The assertions read animator
 * layer 1 after crouching and landing, layer 2 in the air, layer 3 in the water and layer 4 with
 * the sword held.
 */
using UnityEngine;
using Xunit;

// The warrior of level 0 (Character3rdPerson, CharacterCamera, TestWorldLabels), driven as a player would.
public class WarriorTests
{
    /// <summary>
    /// Set by Load; xUnit makes a new instance for each test, so these fields are not shared
    /// between tests.
    /// </summary>
    Transform warrior;
    Animator animator;
    const string AttackLabel = "Click and hold left mouse button to perform a continuous attack.";

    void Load()
    {
        // Input is shared across tests, so every axis and button is zeroed, and one step taken,
        // before the scene loads.
        foreach (var axis in new[] { "Vertical", "Horizontal", "Mouse X", "Mouse Y", "Mouse ScrollWheel" }) Input.SetAxis(axis, 0);
        foreach (var button in new[] { "Fire1", "Fire2", "Fire3", "Jump" }) Input.SetButton(button, false);
        Input.SetMouseButton(0, false);
        Program.Steps(1);
        Host.Load(0);
        warrior = GameObject.Find("Warrior").transform;
        animator = warrior.GetComponent<Animator>();
    }

    /// <summary>
    /// With steps 0 this only changes the button state, leaving the next step to see it.
    /// </summary>
    static void Hold(string button, bool down, int steps)
    {
        Input.SetButton(button, down);
        Program.Steps(steps);
    }

    [Fact]
    public void WalkingFollowsTheAxesTwiceWhileSprintingAndTheCameraAngle()
    {
        Load();
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", -0.5f);
        Program.Steps(150);
        // Full vertical and half-left horizontal input; the rotation input is expected at -2.
        Assert.Equal(1, animator.GetFloat("Speed Input"), 2);
        Assert.Equal(-0.5f, animator.GetFloat("Strafe Input"), 2);
        Assert.Equal(-2, animator.GetFloat("Rotation Input"), 2);
        // Holding Fire2 doubles both values: speed goes from 1 to 2 and strafe from -0.5 to -1.
        Hold("Fire2", true, 150);
        Assert.Equal(2, animator.GetFloat("Speed Input"), 2);
        Assert.Equal(-1, animator.GetFloat("Strafe Input"), 2);
    }

    [Fact]
    public void CrouchJumpAirAndLandingCrouch()
    {
        Load();
        // Fire3 toggles crouch on each press: the first press raises layer 1 to full and the
        // second drops it, with a one-step release between.
        Hold("Fire3", true, 20);
        Assert.Equal(1, animator.GetLayerWeight(1), 2);
        Hold("Fire3", false, 1);
        Hold("Fire3", true, 20);
        Assert.Equal(0, animator.GetLayerWeight(1), 2);
        Hold("Fire3", false, 1);
        // Pressing Jump only crouches, with layer 1 above zero and no lift; the upward speed of 5
        // comes on release.
        Hold("Jump", true, 1);
        Assert.Equal(0, warrior.rigidbody.velocity.y);
        Assert.True(animator.GetLayerWeight(1) > 0);
        Hold("Jump", false, 1);
        Assert.Equal(5, warrior.rigidbody.velocity.y);
        // Two units up, the warrior is airborne and layer 2 is full after 50 steps; placed just
        // above the ground and falling at 5, it lands into a full crouch in one step.
        warrior.position = new Vector3(40, 2, -5);
        Program.Steps(50);
        Assert.Equal(1, animator.GetLayerWeight(2), 2);
        warrior.position = new Vector3(40, 0.3f, -5);
        warrior.rigidbody.velocity = Vector3.down * 5;
        Program.Steps(1);
        Assert.Equal(1, animator.GetLayerWeight(1), 2);
    }

    [Fact]
    public void SwimmingUnderTheSurfaceJumpingOutAndLeaving()
    {
        Load();
        var body = warrior.rigidbody;
        // Inside the pool, holding Fire3 dives: layer 3 full, drag 5, gravity off, vertical swim
        // input -1.
        warrior.position = new Vector3(40, 0.3f, 3);
        Hold("Fire3", true, 100);
        Assert.Equal(1, animator.GetLayerWeight(3), 1);
        Assert.Equal(5, body.drag);
        Assert.False(body.useGravity);
        Assert.Equal(-1, animator.GetFloat("Swim Vertical Input"), 1);
        Hold("Fire3", false, 0);
        // Jump swims up with input +1 but gives no vertical speed below the surface; one step at
        // height 1 gives the jump-out speed of 3.
        Hold("Jump", true, 100);
        Assert.Equal(1, animator.GetFloat("Swim Vertical Input"), 1);
        Assert.Equal(0, body.velocity.y);
        warrior.position = new Vector3(40, 1, 3);
        Program.Steps(1);
        Assert.Equal(3, body.velocity.y);
        Hold("Jump", false, 0);
        // Back on dry ground, drag and gravity are restored.
        warrior.position = new Vector3(40, 0, -5);
        Program.Steps(1);
        Assert.Equal(0, body.drag);
        Assert.True(body.useGravity);
    }

    [Fact]
    public void LedgeDangleLetGoAndClimb()
    {
        Load();
        warrior.position = new Vector3(40, 1, 5.5f);
        // From (40, 1, 5.5) one Jump step grabs the ledge, and releasing lets go.
        Hold("Jump", true, 1);
        Assert.True(animator.GetBool("Dangle"));
        Hold("Jump", false, 1);
        Assert.False(animator.GetBool("Dangle"));
        // Holding Jump for 50 steps grabs again and hangs with the right hand 0.13 below and 0.05
        // short of the ledge edge at height 3.5 and z 6.
        Hold("Jump", true, 50);
        var hand = animator.GetBoneTransform(HumanBodyBones.RightHand).position;
        Assert.Equal(3.5f - 0.13f, hand.y, 2);
        Assert.Equal(6 - 0.05f, hand.z, 2);
        Hold("Jump", false, 0);
        // Pushing forward starts the climb, which ends within 95 steps with the warrior on top:
        // height 3.5 and z between 6 and 8.
        Input.SetAxis("Vertical", 1);
        Program.Steps(1);
        Assert.True(animator.GetBool("Climb"));
        Program.Steps(95);
        Assert.False(animator.GetBool("Climb"));
        Assert.Equal(3.5f, warrior.position.y, 2);
        Assert.InRange(warrior.position.z, 6, 8);

        // A ledge too thin for the body ray: the grab keeps the ledge's own point.
        Load();
        var ledge = GameObject.Find("Ledge").GetComponent<BoxCollider>();
        ledge.transform.position = new Vector3(40, 3.45f, 7);
        ledge.size = new Vector3(4, 0.05f, 2);
        warrior.position = new Vector3(40, 1, 5.5f);
        Hold("Jump", true, 1);
        Assert.True(animator.GetBool("Dangle"));

        // A ledge whose edge is at the world origin, with the floor there put away.
        Load();
        GameObject.Find("Ground").SetActive(false);
        // Shifting by (40, 3.5, 6) moves the edge from (40, 3.5, 6) to the origin; the warrior at
        // (0, -2.5, -0.5) keeps the first case's offset from it.
        foreach (var name in new[] { "Ledge", "Pool" }) GameObject.Find(name).transform.position -= new Vector3(40, 3.5f, 6);
        warrior.position = new Vector3(0, -2.5f, -0.5f);
        Hold("Jump", true, 50);
        Assert.True(animator.GetBool("Dangle"));
        Input.SetAxis("Vertical", 1);
        Program.Steps(1);
        Assert.True(animator.GetBool("Climb"));
    }

    [Fact]
    public void SwordPickUpSwordModeAttackAndHoldLayer()
    {
        Load();
        var sword = GameObject.Find("Sword").transform;
        // One Fire1 step near the sword picks it up: its rigidbody is gone and its collider is
        // off.
        Hold("Fire1", true, 1);
        Assert.Null(sword.GetComponent<Rigidbody>());
        Assert.False(sword.GetComponent<Collider>().enabled);
        Assert.True(animator.GetBool("Sword"));
        Hold("Fire1", false, 75);
        // After 75 steps it hangs from the right hand bone, within 0.05 of the default local
        // position.
        Assert.Equal(animator.GetBoneTransform(HumanBodyBones.RightHand), sword.parent);
        Assert.True(Vector3.Distance(sword.localPosition, Character3rdPerson.defaultSwordLocalHandPosition) < 0.05f);
        Assert.True(animator.GetBool("Stance"));
        // Stance drops within 250 idle steps, leaving layer 4 at 0.6; a new Fire1 press brings
        // stance back and lowers that layer below 0.5.
        Program.Steps(250);
        Assert.False(animator.GetBool("Stance"));
        Assert.Equal(0.6f, animator.GetLayerWeight(4), 2);
        Hold("Fire1", true, 5);
        Assert.True(animator.GetBool("Sword") && animator.GetBool("Stance"));
        Assert.True(animator.GetLayerWeight(4) < 0.5f);
    }

    [Fact]
    public void AWarriorStartingWithASwordInHandHasIt()
    {
        Load();
        // Parenting the sword to the hand directly, with no pick-up, is still expected to give the
        // 0.6 hold weight.
        GameObject.Find("Sword").transform.parent = animator.GetBoneTransform(HumanBodyBones.RightHand);
        Program.Steps(50);
        Assert.Equal(0.6f, animator.GetLayerWeight(4), 2);
    }

    [Fact]
    public void CameraFollowsOrbitsZoomsAndStaysInFrontOfColliders()
    {
        Load();
        var camera = Camera.main.transform;
        var orbit = camera.GetComponent<CharacterCamera>();
        Program.Steps(100);
        // Once settled, the camera sits 2 up and 3 − 2 × 0.2 = 2.6 along x from the warrior, and
        // looks at the point one unit above it.
        Vector3 offset = camera.position - warrior.position;
        Assert.Equal(2, offset.y, 2);
        Assert.Equal(3 - 2 * 0.2f, offset.x, 2);
        Assert.True(Vector3.Dot(camera.forward, (Vector3.up - offset).normalized) > 0.999f);
        // At (37, 0, 7) the camera is expected to be pulled in to between x 37 and 38 within a
        // single step.
        warrior.position = new Vector3(37, 0, 7);
        Program.Steps(1);
        Assert.InRange(camera.position.x, 37, 38);
        warrior.position = new Vector3(40, 0, -5);
        // 45 steps of Mouse X turn the camera round until it sits straight behind on -z, with no x
        // offset.
        Input.SetAxis("Mouse X", 1);
        Program.Steps(45);
        Input.SetAxis("Mouse X", 0);
        Program.Steps(1);
        offset = camera.position - warrior.position;
        Assert.Equal(0, offset.x, 2);
        Assert.True(offset.z < -2);
        // 300 steps of downward Mouse Y and scroll are expected to stop at height 11 to 12 and
        // distance 10; the opposite inputs stop at height -5 to -4 and distance 3.
        Input.SetAxis("Mouse Y", -1);
        Input.SetAxis("Mouse ScrollWheel", -1);
        Program.Steps(300);
        Assert.InRange(orbit.height, 11, 12);
        Assert.Equal(10, orbit.currentDistance, 2);
        Input.SetAxis("Mouse Y", 1);
        Input.SetAxis("Mouse ScrollWheel", 1);
        Program.Steps(300);
        Assert.InRange(orbit.height, -5, -4);
        Assert.Equal(3, orbit.currentDistance, 2);
    }

    [Fact]
    public void WarriorLabelAfterPickUpGoesAfterAClick()
    {
        Load();
        var sword = GameObject.Find("Sword");
        Hold("Fire1", true, 1);
        Hold("Fire1", false, 20);
        // Picking up the sword removes its label and shows the attack hint.
        Assert.Null(sword.GetComponent<LabelTransform>());
        Assert.Contains(GUI.labels, l => l.text == AttackLabel);
        Input.SetMouseButton(0, true);
        Program.Steps(1);
        Input.SetMouseButton(0, false);
        // The hint is still shown 96 steps from the click and is gone by 106.
        Program.Steps(95);
        Assert.Contains(GUI.labels, l => l.text == AttackLabel);
        Program.Steps(10);
        Assert.DoesNotContain(GUI.labels, l => l.text == AttackLabel);
    }
}
