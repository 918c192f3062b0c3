/*
 * Builds the warrior test area around x 40 in level 0 and drives it with scripted input. Run
 * walks, swims in a water trigger, jumps at a ledge, picks up the sword and clicks, printing
 * animator and physics values after each. SwordStates plays the pick-up and sword-movement states
 * from Update in place of an Animator Controller. WorldScene.Build calls Build with its camera, so
 * this area exists only as part of level 0.
 */
using UnityEngine;

// Level 0's warrior with its sword, labels, camera, ground, pool and ledge.
public static class WarriorScene
{
    static GameObject Box(string name, float x, float y, float z, Vector3 size, string tag = "Untagged")
    {
        // Each box is a root object at world x, y, z with a BoxCollider of the given size and the
        // given tag.
        var g = Program.Make(name, new Vector3(x, y, z));
        g.tag = tag;
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    public static void Build(Transform camera)
    {
        Box("Ground", 40, -0.5f, 0, new Vector3(20, 1, 20));
        Box("Pool", 40, 3, 5, new Vector3(10, 0, 10), "Water").collider.isTrigger = true;
        Box("Ledge", 40, 1.75f, 7, new Vector3(4, 3.5f, 2));
        var warrior = Program.Make("Warrior", new Vector3(40, 0, -5));
        warrior.AddComponent<Animator>();
        warrior.AddComponent<Rigidbody>();
        var capsule = warrior.AddComponent<CapsuleCollider>();
        // The capsule runs from the feet to 1.8 units up: its centre is 0.9 above the origin and
        // its height is 1.8.
        capsule.center = Vector3.up * 0.9f;
        capsule.height = 1.8f;
        warrior.AddComponent<Character3rdPerson>().relativeCamera = camera;
        warrior.AddComponent<SwordStates>();
        var body = Program.Make("Body", Vector3.zero, warrior.transform).transform;
        Vector3 side = Vector3.right * 0.3f, top = Vector3.up * 1.8f;
        // A single quad 0.6 wide and 1.8 tall, made of two triangles, serves as the body mesh.
        body.gameObject.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new[] { -side, side, top - side, top + side }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
        Program.Make("LeftHand", Vector3.up * 0.8f - side, body);
        Program.Make("RightHand", Vector3.up * 0.8f + side, body);
        // The sword lies 0.5 to the warrior's right at ground level, tagged Sword and with its own
        // Rigidbody.
        var sword = Box("Sword", 40.5f, 0.05f, -5, new Vector3(0.1f, 0.1f, 1), "Sword");
        sword.AddComponent<Rigidbody>();
        var label = sword.AddComponent<LabelTransform>();
        label.relativeCamera = camera;
        label.text = "Sword";
        var labels = new GameObject("Labels").AddComponent<TestWorldLabels>();
        labels.sword = sword.transform;
        labels.warrior = warrior.transform;
        labels.relativeCamera = camera;
        camera.gameObject.AddComponent<CharacterCamera>().character = warrior.transform;
    }

    static void Say(string what) => System.Console.WriteLine("Warrior " + what);

    static void Press(string button, int steps)
    {
        // The button is held for the whole span and released afterwards, so scripts see it down
        // throughout.
        Input.SetButton(button, true);
        Program.Steps(steps);
        Input.SetButton(button, false);
    }

    static void Walk(int steps)
    {
        Input.SetAxis("Vertical", 1);
        Program.Steps(steps);
        Input.SetAxis("Vertical", 0);
    }

    public static void Run()
    {
        Application.LoadLevel(0);
        var warrior = GameObject.Find("Warrior").transform;
        var animator = warrior.GetComponent<Animator>();
        Walk(150);
        Say($"walks: Speed Input {animator.GetFloat("Speed Input"):F2}, Rotation Input {animator.GetFloat("Rotation Input"):F2}");
        warrior.position = new Vector3(40, 0.3f, 3);
        Program.Steps(100);
        Say($"swims: layer 3 {animator.GetLayerWeight(3):F2}, drag {warrior.rigidbody.drag}, gravity {warrior.rigidbody.useGravity}");
        warrior.position = new Vector3(40, 1, 5.5f);
        Press("Jump", 50);
        // Read here so the print shows Dangle as it was after the jump, before the walk that
        // follows.
        bool dangled = animator.GetBool("Dangle");
        Walk(100);
        Say($"dangles {dangled}, climbs to {warrior.position}, Climb {animator.GetBool("Climb")}");
        warrior.position = new Vector3(40, 0, -5);
        // 75 frames of 0.02 s are 1.5 s, longer than the 1 s pick-up clip that SwordStates waits
        // on.
        Press("Fire1", 1);
        Program.Steps(75);
        Say($"takes the sword: in {GameObject.Find("Sword").transform.parent}, {warrior.GetComponent<LabelTransform>().text}");
        // 110 frames at 0.02 s hold the left mouse button for 2.2 s.
        Input.SetMouseButton(0, true);
        Program.Steps(110);
        Input.SetMouseButton(0, false);
        Say($"clicks: label gone {warrior.GetComponent<LabelTransform>() == null}, camera at +{Camera.main.transform.position - warrior.position}");
    }
}

// The missing Animator Controller: "Sword" starts the pick-up, whose 1 s clip ends in sword movement.
public class SwordStates : MonoBehaviour
{
    void Update()
    {
        var animator = GetComponent<Animator>();
        var state = animator.GetCurrentAnimatorStateInfo(0);
        // A nameHash of 0 is taken as no state yet, so the Sword flag starts the pick-up. Once the
        // pick-up's normalizedTime reaches 1, one full play, the sword movement state follows.
        if (state.nameHash == 0 && animator.GetBool("Sword")) animator.Play("Stand.Pick Up Sword");
        else if (state.nameHash == Character3rdPerson.statePickUpSword && state.normalizedTime >= 1) animator.Play("Stand.Sword Movement");
    }
}
