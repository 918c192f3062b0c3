/// <summary>
/// Holds game-wide static state shared across scenes: the chosen scene, game mode and level, the
/// tutorial level numbers, and per-run flags and counters for what the player is doing. Static
/// fields keep their values across scene loads, so reset() is what returns the per-run group to its
/// starting values. The selections, the first-launch flag and the tutorial level numbers are
/// outside that group and keep whatever was last set.
/// </summary>
public static class Constants
{
    public enum Android_Scene
    {
        MENU,
        GAMEPLAY
    }

    public enum GAME_MODE
    {
        ESCAPE,
        STORY,
        RIOT
    }

    public class WeaponInfo
    {
        public int id;
    }

    public static bool isFirstGameLaunch = true;
    public static bool OnNextPressed;
    public static int level;
    public static int Selected_Level;
    public static Android_Scene Current_Scene = Android_Scene.MENU;
    public static GAME_MODE SelectedGameMode = GAME_MODE.ESCAPE;
    public static string IAPEventFlowString = "";

    public static bool retryWithPromoTank;
    public static WeaponInfo discountedWeaponInfo;

    /// <summary>
    /// These are plain static fields rather than consts, so they can be changed at run time, and
    /// reset() leaves them as they are.
    /// </summary>
    public static int ladderTutorialLevel = 7;
    public static int pipeTutorialLevel = 8;
    public static int KeyTutorialLevel = 9;

    public static bool isGunStraight;
    public static bool playerHasGun;
    public static bool is_playerFiring;
    public static int gunFireRotateTutorial;
    public static int gunFireTutorial;
    public static bool isHangingWithObject;
    public static bool isBlackScreenTutorial1;
    public static bool inTruck;
    public static bool isladder;
    public static bool isPipeClimb;
    public static int tutorialIncremental;
    public static bool PullButtonPressed;
    public static bool PushButtonPressed;
    public static bool InDoorCollider;
    public static int FileCutRemains = 3;
    public static bool firsttimedoorunlocked;
    public static bool AttackEnabled = true;

    /// <summary>
    /// FileCutRemains goes back to 3 and AttackEnabled to true, the same values as their
    /// initializers, so after a call this group matches a fresh start. Scene, mode, level and IAP
    /// fields are not touched.
    /// </summary>
    public static void reset()
    {
        retryWithPromoTank = false;
        discountedWeaponInfo = null;
        isGunStraight = false;
        playerHasGun = false;
        is_playerFiring = false;
        gunFireRotateTutorial = 0;
        gunFireTutorial = 0;
        isHangingWithObject = false;
        isBlackScreenTutorial1 = false;
        inTruck = false;
        isladder = false;
        isPipeClimb = false;
        tutorialIncremental = 0;
        PullButtonPressed = false;
        PushButtonPressed = false;
        InDoorCollider = false;
        FileCutRemains = 3;
        firsttimedoorunlocked = false;
        AttackEnabled = true;
    }
}
