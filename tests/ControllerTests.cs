/*
 * Tests the player controller on a loaded scene. Every test first calls Load, which clears saved
 * prefs and static Constants, picks a level and an equipped item, loads scene 2 and runs one step.
 * The test then drives the controller through joystick touches, messages sent to the player and
 * direct method calls. Between actions it advances Program.Steps and checks animator parameters,
 * Constants flags and object states. The controller and its animator sit in static fields that
 * each Load replaces, so nothing here may read them before Load runs.
 */
using UnityEngine;
using Xunit;

public class ControllerTests
{
    static GameObject P => GameplayScene.Player;

    static Controller3DExample c;
    static Animator a;

    /// <summary>
    /// Clearing PlayerPrefs and resetting Constants comes first because these are statics shared by
    /// all tests, and flags set by one test would otherwise leak into the next.
    /// </summary>
    static void Load(int level = 1, int item = 0)
    {
        PlayerPrefs.DeleteAll();
        PreferenceManager.setItemEquipped(item);
        Constants.reset();
        Constants.Selected_Level = level;
        Host.Load(2);
        Program.Steps(1);
        c = P.GetComponent<Controller3DExample>();
        a = c.playerAnim;
    }

    /// <summary>
    /// The touch offset stays on the joystick until it is changed again, so later steps keep
    /// reading the same deflection.
    /// </summary>
    static void Stick(CNAbstractController joystick, float x, float y, int steps = 1)
    {
        joystick.touch = new Vector2(x, y);
        Program.Steps(steps);
    }

    static GameObject Hand(int i) => c.eventReceiver.playerHandComponents[i];

    [Fact]
    public void Moving()
    {
        Load();
        Stick(c.MovementJoystick, 0f, 1f, 5);
        Assert.Equal(1f, P.transform.forward.x, 2);
        Assert.True(a.GetFloat("Translate") == 6f && a.GetInteger("State") == 1 && c.CameraFollowObject.State == Follow.ObjecState.ENABLED);
        c.footsteps.Play();
        // (0, 0.5) reads as half deflection: the stub's GetAxis divides the touch by max(length
        // 0.5, DragRadius 1) = 1, giving Vertical 0.5. Translate is expected to halve from 6 to 3.
        Stick(c.MovementJoystick, 0f, 0.5f);
        Assert.True(a.GetFloat("Translate") == 3f && a.GetInteger("State") == 0 && !c.footsteps.isPlaying && c.CameraFollowObject.State == Follow.ObjecState.DISABLED);
        Constants.inTruck = true;
        Program.Steps(1);
        Assert.Equal(3f, a.GetFloat("walkInTruck"));
        // The stick is still at half deflection here, yet jamming the joystick is expected to drop
        // walkInTruck to 0.
        c.JamJoystick = true;
        Program.Steps(1);
        Assert.Equal(0f, a.GetFloat("walkInTruck"));
        c.JamJoystick = false;
        // An attack is started before the last stick move, and the player is still expected to
        // turn toward +x afterwards.
        c.OnAtackStart();
        Stick(c.MovementJoystick, 1f, 0f, 5);
        Assert.Equal(1f, P.transform.forward.x, 2);
    }

    [Fact]
    public void Firing()
    {
        // Level 6 is loaded because the firing joystick and the gun are expected to be active from
        // the start there.
        Load(6);
        Assert.True(c.firingJoystick.gameObject.activeSelf && c.gun.activeSelf);
        Stick(c.firingJoystick, 1f, 0f);
        Assert.True(a.GetBool("fire") && Constants.is_playerFiring && Constants.playerHasGun);
        int Bullets() => GameObject.FindGameObjectsWithTag("Bullet").Length;
        Assert.Equal(0, Bullets());
        // With the stick still held, 24 more steps are expected to leave four or five objects
        // tagged Bullet in the scene.
        Program.Steps(24);
        Assert.InRange(Bullets(), 4, 5);
        Assert.Equal(200f, P.transform.eulerAngles.y, 1);
        Stick(c.firingJoystick, 0f, 0f);
        // (0, 0) gives zero on both axes, since GetAxis divides by max(0, 1) = 1. Releasing the
        // stick must clear all firing state and mute the firing sound.
        Assert.False(a.GetBool("fire") || Constants.is_playerFiring || Constants.playerHasGun || !c.firingSound.mute);
    }

    [Fact]
    public void LadderAndPipe()
    {
        Load();
        var body = P.GetComponent<Rigidbody>();
        Constants.isHangingWithObject = Constants.isladder = true;
        Stick(c.MovementJoystick, 0f, 1f);
        Assert.True(a.GetFloat("MoveWithLadder") == 6f && body.constraints == RigidbodyConstraints.FreezeRotation);
        Stick(c.MovementJoystick, 0f, 0f);
        // FreezeAll with FreezePositionY removed leaves the body free only to move vertically
        // while the stick is idle on the ladder.
        Assert.True(a.GetFloat("MoveWithLadder") == 0f && body.constraints == (RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY));
        Constants.isladder = false;
        Constants.isPipeClimb = true;
        // Selected_Level is changed after the scene has loaded, so only code that reads it each
        // frame sees the pipe tutorial level.
        Constants.Selected_Level = Constants.pipeTutorialLevel;
        Stick(c.MovementJoystick, 0f, -1f);
        Assert.True(a.GetFloat("MoveWithPipes") == 0f && body.constraints == RigidbodyConstraints.FreezeRotation);
    }

    [Fact]
    public void AttacksAndSuperMove()
    {
        Load();
        // Each tuple holds the start message, the end message and the AttackType expected in
        // between. Stab shares OnAtackEnd with the punch.
        foreach (var (start, end, type) in new[] { ("OnAtackStart", "OnAtackEnd", 0), ("OnKickAtackStart", "OnKickAtackEnd", 1), ("OnStabAtackStart", "OnAtackEnd", 5), ("OnDownDefenseStart", "OnDownDefenseEnd", 2) })
        {
            // Going through SendMessage invokes the method by name on every MonoBehaviour of the
            // player, not just on the controller.
            P.SendMessage(start);
            Assert.True(a.GetBool("Attacking") && a.GetInteger("AttackType") == type);
            P.SendMessage(end);
            Assert.False(a.GetBool("Attacking"));
        }
        // With attacks disabled and no enemy in range, neither stab nor strangle may set
        // Attacking.
        Constants.AttackEnabled = false;
        c.OnStabAtackStart();
        c.OnStrangleAtackStart();
        Assert.False(a.GetBool("Attacking"));
        var range = P.GetComponentInChildren<KillEnemyRange>();
        // The chained assignment puts the scene's Guard into the kill range and keeps it for the
        // death check below.
        var guard = range.EnemyInKillRange = GameObject.Find("Guard");
        c.OnStrangleAtackStart();
        Assert.True(a.GetInteger("AttackType") == 6 && range.EnemyInKillRange == null);
        Assert.Equal(KillEnemyRange.STRANGLED, guard.GetComponent<Animator>().GetInteger("Death"));
        // A button counts as on when the first BoxCollider found on it or its children is enabled.
        bool On(GameObject button) => button.GetComponentInChildren<BoxCollider>().enabled;
        c.OnSuperMoveStart();
        Assert.True(a.GetInteger("AttackType") == 3 && Hand(3).activeSelf && !Hand(2).activeSelf);
        Assert.Same(Hand(3).GetComponent<WeaponCollisionCheck>(), c.eventReceiver.weapon);
        Assert.False(On(c.PunchButton) || On(c.ComboButton) || On(c.SuperMoveButton) || c.playerjoystick.enabled || c.HandAnim.activeSelf);
        // After 52 steps the super move is expected to be over and the buttons restored. Its bar
        // then drains from about 0.9 to below 0.001 over 600 more steps, and the super move button
        // comes back on.
        Program.Steps(52);
        Assert.True(On(c.PunchButton) && On(c.ComboButton) && c.playerjoystick.enabled && !On(c.SuperMoveButton) && !a.GetBool("Attacking"));
        Assert.InRange(c.SuperMoveBar.Value, 0.85f, 0.93f);
        Program.Steps(600);
        Assert.True(c.SuperMoveBar.Value < 0.001f && On(c.SuperMoveButton));
    }

    [Fact]
    public void PullPushAndClimb()
    {
        Load();
        var sink = c.sinktohide;
        var body = sink.GetComponent<Rigidbody>();
        var agent = P.GetComponent<NavMeshAgent>();
        c.OnPull();
        Assert.True(Constants.PullButtonPressed && GameObject.Find("PullPushSound").GetComponent<AudioSource>().isPlaying);
        // The step counts 51, then 102 more, mark the points where the pull is expected to have
        // ended and, later, the sink to have been thrown free with gravity.
        Program.Steps(51);
        Assert.True(!Constants.PullButtonPressed && GameObject.Find("BrokenSink").transform.position == sink.transform.position);
        Program.Steps(102);
        Assert.True(sink.transform.parent == null && body.useGravity && body.velocity.z > 0f && !c.is_sink_in_hand);
        c.OnPush();
        c.OnClimb();
        Program.Steps(75);
        // After 75 steps of climbing the player should stand at a height of 0.25, checked to one
        // decimal place.
        Assert.Equal(0.25f, P.transform.position.y, 1);
        Assert.False(agent.enabled || c.playerjoystick.enabled || !Constants.PushButtonPressed);
        Program.Steps(180);
        Assert.True(c.ClimbDownPoint.position == P.transform.position && agent.enabled && c.playerjoystick.enabled && !Constants.PushButtonPressed);
        Assert.Equal(90f, P.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ToolsHackingAndDoor()
    {
        Load(Constants.KeyTutorialLevel);
        // File stays false here because InDoorCollider is only set afterwards. The later direct
        // OnFile call then succeeds.
        foreach (var m in new[] { "OnWrench", "HitWithRod", "HitWithHammer", "OnJump", "OnFile" }) P.SendMessage(m);
        Assert.True(a.GetBool("Wrench") && a.GetBool("Rod") && a.GetBool("Hammer") && a.GetBool("Jump") && !a.GetBool("File"));
        Constants.InDoorCollider = true;
        c.OnFile();
        Assert.True(a.GetBool("File"));
        c.JamJoystick = true;
        c.StartHacking();
        // JamJoystick is set by hand beforehand, so the 255 steps test that hacking releases it.
        Program.Steps(255);
        Assert.False(c.JamJoystick);
        c.JamJoystick = true;
        c.OnDoorUnlocked();
        Program.Steps(152);
        var door = c.DoorToUnlock;
        Assert.True(door.GetComponent<Rigidbody>().constraints == 0 && door.GetComponent<AudioSource>().isPlaying && !c.JamJoystick);
        Assert.True(Constants.firsttimedoorunlocked && Constants.tutorialIncremental == 1);
    }

    [Fact]
    public void FireFighting()
    {
        Load();
        c.clearFireWithExtinguisher();
        Assert.True(Hand(0).activeSelf && !Hand(2).activeSelf && c.temp.enabled && a.GetBool("clearFireWithExtinguisher"));
        Program.Steps(525);
        // The clip corner's y is expected to reach 0.45 after 525 steps and to return to 1 once
        // 600 more steps have ended the extinguishing.
        Assert.Equal(0.45f, c.clip.clipTopRight.y, 2);
        Program.Steps(600);
        Assert.Equal(1f, c.clip.clipTopRight.y);
        Assert.False(c.eventReceiver.FireExtingusherButton.activeSelf || Hand(0).activeSelf || c.temp.enabled || a.GetBool("clearFireWithExtinguisher"));
        c.clearFireWithHose();
        Assert.True(Hand(1).activeSelf && a.GetBool("clearFireWithHose"));
        c.stopFireWithHose();
        Assert.False(Hand(1).activeSelf || a.GetBool("clearFireWithHose"));
    }

    [Fact]
    public void IdleAndWin()
    {
        Load();
        // last starts at 0, so the first pick only has to fall in 1 to 3. Every later pick must
        // also differ from the one before, and idleAnim must return to 0 within 21 steps.
        for (int i = 0, last = 0; i < 10; i++)
        {
            c.ChangeIdelAnim();
            int idle = a.GetInteger("idleAnim");
            Assert.True(idle >= 1 && idle <= 3 && idle != last);
            last = idle;
            Program.Steps(21);
            Assert.Equal(0, a.GetInteger("idleAnim"));
        }
        c.WinAnim();
        Assert.True(c.mobile.activeSelf && c.JamJoystick && a.GetBool("playerVictory"));
        c.ReLivePlayerAnim();
        Assert.False(c.JamJoystick);
        c.StopPlayerAnim();
        Assert.True(c.JamJoystick);
    }

    [Fact]
    public void WeaponsAndTogglePosition()
    {
        // Equipped item 2 is set before loading. The test expects it to show as the second entry
        // of Controller3DExample1's weapons, while eventReceiver starts with the first weapon of
        // Controller3DExample.
        Load(1, 2);
        Assert.Same(c.weapons[0], c.eventReceiver.weapon);
        var c1 = P.GetComponent<Controller3DExample1>();
        var w = c1.weapons;
        Assert.True(w[1].activeSelf && !w[0].activeSelf && !w[2].activeSelf);
        c.UpdateWeapon(2);
        Assert.True(c.eventReceiver.weapon == c.weapons[2] && w[2].activeSelf);
        // After 70 steps the toggled target is expected to sit exactly at the player's position.
        c1.togglePosition();
        Program.Steps(70);
        Assert.True(c1.Target.position == P.transform.position);
    }
}
