/*
 * Builds the "AgentEscape" level as objects, components and cross references, then drives it
 * without a display and prints what the game scripts do. Build creates the camera, tagged props, a
 * player carrying two controllers, its hand-held items, the UI joysticks, buttons and bars, a HUD
 * and a level switch handler, and keeps the player in the static Player field. Run selects level
 * 6, loads the level by name and then reads Player, so it relies on that load having run Build,
 * which Program registers under this name. It then alternates joystick touches or sent messages
 * with fixed frame counts, printing animator values, positions and flags after each phase.
 */
using UnityEngine;

// Level 2 "AgentEscape": the player with its controllers, the joysticks, buttons and bars, and the props it handles.
public static class GameplayScene
{
    /// <summary>
    /// Set by Build and read by Run after the level loads, so it holds the player built most
    /// recently.
    /// </summary>
    public static GameObject Player;

    /// <summary>
    /// Wraps Program.Make with loose coordinates: x, y and z become the local position under
    /// parent, or the world position when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) => Program.Make(name, new Vector3(x, y, z), parent);

    /// <summary>
    /// A button is an empty root with a child named Collider holding a BoxCollider; Run reads that
    /// child collider's enabled flag to tell whether the super move button has come back.
    /// </summary>
    static GameObject Button(string name)
    {
        var button = Make(name);
        Make("Collider", button.transform).AddComponent<BoxCollider>();
        return button;
    }

    /// <summary>
    /// Deactivates and returns the same object, so the call can wrap a Make inline.
    /// </summary>
    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    public static void Build()
    {
        // At (-6, 6, 0) with Euler(45, 90, 0) the camera looks toward +x, tilted 45 degrees down;
        // the MainCamera tag is what Camera.main filters on.
        var camera = Make("Main Camera", null, -6f, 6f, 0f);
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(45f, 90f, 0f);
        camera.AddComponent<Camera>();
        Make("PullPushSound").AddComponent<AudioSource>().tag = "PullPushSound";
        Make("BrokenSink", null, 2f, 0f, 3f).tag = "BrokenSink";
        var tutorial = Make("Tutorial").AddComponent<tutorialScripts>();
        tutorial.blackScreen = Make("BlackScreen", tutorial.transform);
        Make("Guard", null, 1f, 0f, 0f).AddComponent<Animator>();
        // The Bullet template sits under this inactive parent, so it is not active in the
        // hierarchy while the muzzle holds it as FireController.bullet.
        var prefabs = Hidden(Make("Prefabs"));
        var bullet = Make("Bullet", prefabs.transform);
        bullet.tag = "Bullet";

        var player = Player = Make("Player");
        // Both controllers share the player object: c takes the animator, sounds, weapons and UI,
        // and c1 takes the NavMeshAgent, weapon objects and entry target.
        var c = player.AddComponent<Controller3DExample>();
        var c1 = player.AddComponent<Controller3DExample1>();
        c.playerAnim = player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterController>();
        player.AddComponent<CapsuleCollider>();
        c1.Agent = player.AddComponent<NavMeshAgent>();
        // Each AddComponent call adds a separate AudioSource, so footsteps, firing and super move
        // sounds get three distinct sources.
        c.footsteps = player.AddComponent<AudioSource>();
        c.firingSound = player.AddComponent<AudioSource>();
        c.superMoveSound = player.AddComponent<AudioSource>();
        c.runThreshold = 0.7f;
        c.Rotation_offset = 20f;
        Make("KillRange", player.transform, 0f, 0f, 1f).AddComponent<KillEnemyRange>();
        var hand = Make("RightHand", player.transform, 0.3f, 1f, 0.2f).transform;
        var r = c.eventReceiver = player.AddComponent<AttackAnimationEventReciever>();
        // Later lines index this array, so order matters: 0 Extinguisher (parent of Spray), 1
        // Hose, 2 EmptyHand, the only one that starts active, and 3 SuperMove, which gets a
        // WeaponCollisionCheck.
        r.playerHandComponents = new[] { Hidden(Make("Extinguisher", hand)), Hidden(Make("Hose", hand)), Make("EmptyHand", hand), Hidden(Make("SuperMove", hand)) };
        r.playerHandComponents[3].AddComponent<WeaponCollisionCheck>();
        // The spray collider hangs one unit in front of the extinguisher and starts disabled.
        c.temp = Make("Spray", r.playerHandComponents[0].transform, 0f, 0f, 1f).AddComponent<BoxCollider>();
        c.temp.enabled = false;
        // Both controllers share the same three hand objects, Weapon1 to Weapon3; the one
        // assignment chain in the loop gives c their WeaponCollisionCheck components and c1 their
        // GameObjects.
        c.weapons = new WeaponCollisionCheck[3];
        c1.weapons = new GameObject[3];
        for (int i = 0; i < 3; i++)
            c1.weapons[i] = (c.weapons[i] = Make("Weapon" + (i + 1), hand).AddComponent<WeaponCollisionCheck>()).gameObject;
        c.gun = Hidden(Make("Gun", hand));
        // The muzzle sits half a unit ahead on the hidden gun and is handed the inactive Bullet
        // template.
        c.fireController = Make("Muzzle", c.gun.transform, 0f, 0f, 0.5f).AddComponent<FireController>();
        c.fireController.bullet = bullet;
        c.laser = Make("Laser", c.gun.transform);
        c.mobile = Hidden(Make("Mobile", hand));
        c.sinktohide = Make("Sink", hand);
        // Without gravity the held sink does not fall, and as a trigger its collider gets no
        // collision response; is_sink_in_hand marks it as held from the start.
        c.sinktohide.AddComponent<Rigidbody>().useGravity = false;
        c.sinktohide.AddComponent<BoxCollider>().isTrigger = true;
        c.is_sink_in_hand = true;
        c.DoorToUnlock = Make("Door", null, 0f, 0f, 5f);
        // FreezeAll sets every position and rotation constraint flag, so physics cannot move the
        // door.
        c.DoorToUnlock.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        c.DoorToUnlock.AddComponent<AudioSource>();
        c.ClimbDownPoint = Make("ClimbDownPoint", null, 0f, 1f, 2f).transform;
        c.ClimbDownPoint.rotation = Quaternion.Euler(0f, 90f, 0f);
        c1.Target = Make("EntryPoint", null, 0f, 0f, 4f).transform;
        var follow = c.CameraFollowObject = camera.AddComponent<Follow>();
        follow.target = player.transform;

        var ui = Make("UI");
        // MovementJoystick and playerjoystick are one CNJoystick, so a touch written through
        // either field reaches both.
        c.MovementJoystick = c.playerjoystick = Make("MovementJoystick", ui.transform).AddComponent<CNJoystick>();
        // The firing joystick object starts inactive, yet Run writes its touch value directly.
        c.firingJoystick = Hidden(Make("FiringJoystick", ui.transform)).AddComponent<CNJoystick>();
        // Each assignment inside the array sets a controller field; SetParent with
        // worldPositionStays false moves the buttons under UI and keeps their local position at
        // zero.
        foreach (var b in new[] { c.SuperMoveButton = Button("SuperMoveButton"), c.KickButton = Button("KickButton"), c.PunchButton = Button("PunchButton"), c.ComboButton = Button("ComboButton") })
            b.transform.SetParent(ui.transform, false);
        r.FireExtingusherButton = Make("FireExtinguisherButton", ui.transform);
        c.HandAnim = Make("HandAnim", ui.transform);
        c.SuperMoveBar = Make("SuperMoveBar", ui.transform).AddComponent<tk2dUIProgressBar>();
        c.fireExtBar = Make("FireExtBar", ui.transform).AddComponent<tk2dUIProgressBar>();
        c.clip = Make("ExtinguisherClip", ui.transform).AddComponent<tk2dClippedSprite>();

        LMC.isTestMode = true;
        var script = player.AddComponent<PlayerScript>();
        script.controlScript = c;
        script.guns = new[] { c.gun };
        var hud = Make("HUD", ui.transform).AddComponent<HudScript>();
        // The level complete screen starts inactive; Run checks its activeSelf after
        // OnLevelComplete.
        hud.levelCompleteScreen = Hidden(Make("LevelComplete", hud.transform)).AddComponent<LevelCompleteFailScript>();
        var levels = Make("LevelSwitchHandler").AddComponent<LevelSwitchHandler>();
        levels.player = script;
        levels.hud = hud;
        // Two SAD starting points, the second turned 180 degrees; lvlData sets SADLevelPosition to
        // 1, and Run prints whether SADstartingPos[1] is shown after Continue.
        levels.SADstartingPos = new[] { Make("SADStart0", null, -3f).transform, Make("SADStart1", null, -3f, 0f, 3f).transform };
        levels.SADstartingPos[1].rotation = Quaternion.Euler(0f, 180f, 0f);
        levels.PABstartingPos = new[] { Make("PABStart0", null, 3f, 0f, -3f).transform };
        levels.lvlData = new LevelData { SADLevelPosition = 1 };
    }

    public static void Run()
    {
        // Constants are reset before Selected_Level is set, and both come before the load.
        Constants.reset();
        Constants.Selected_Level = 6;
        Application.LoadLevel("AgentEscape");
        var c = Player.GetComponent<Controller3DExample>();
        var anim = c.playerAnim;
        // Stick straight up for 5 frames of the default 0.02 s, which is 0.1 s of input.
        c.MovementJoystick.touch = new Vector2(0f, 1f);
        Program.Steps(5);
        System.Console.WriteLine("AgentEscape: stick up -> facing " + Player.transform.forward + ", Translate " + anim.GetFloat("Translate") + ", State " + anim.GetInteger("State"));
        // Movement is released before firing so the two phases do not overlap.
        c.MovementJoystick.touch = Vector2.zero;
        c.firingJoystick.touch = new Vector2(1f, 0f);
        // 25 frames are 0.5 s; the bullets are then counted by their tag.
        Program.Steps(25);
        System.Console.WriteLine("Firing right -> yaw " + Player.transform.eulerAngles.y + ", bullets " + GameObject.FindGameObjectsWithTag("Bullet").Length);
        c.firingJoystick.touch = Vector2.zero;
        // One idle frame lets the scripts see the released firing stick before the super move
        // starts.
        Program.Steps(1);
        Player.SendMessage("OnSuperMoveStart");
        // 620 frames of 0.02 s are 12.4 s, which pass before the attack type, bar value and button
        // collider are read.
        Program.Steps(620);
        System.Console.WriteLine("Super move: AttackType " + anim.GetInteger("AttackType") + ", bar " + c.SuperMoveBar.Value.ToString("0.00") + ", button back " + c.SuperMoveButton.GetComponentInChildren<BoxCollider>().enabled);
        Player.GetComponent<Controller3DExample1>().togglePosition();
        // 100 frames, or 2 s, pass before the position is printed.
        Program.Steps(100);
        System.Console.WriteLine("togglePosition -> player at " + Player.transform.position);
        // FindObjectOfType returns the handler that Build created, already wired to the player
        // script and HUD.
        var levels = Object.FindObjectOfType<LevelSwitchHandler>();
        levels.setStartingPosition();
        levels.startMovement();
        System.Console.WriteLine("Level start: player at " + Player.transform.position + ", facing " + Player.transform.eulerAngles.y);
        levels.OnLevelComplete();
        System.Console.WriteLine("Level complete: screen shown " + levels.hud.levelCompleteScreen.gameObject.activeSelf + ", control " + c.enabled + ", escape level " + PreferenceManager.getEscapeLevel());
        // The Continue press goes through SendMessage on the screen's GameObject, reaching
        // OnContinueButtonPressed on its components.
        levels.hud.levelCompleteScreen.SendMessage("OnContinueButtonPressed");
        System.Console.WriteLine("Continue: control " + c.enabled + ", starting point shown " + levels.SADstartingPos[1].gameObject.activeSelf);
    }
}
