/*
 * Builds the main-menu scene in code by creating objects and wiring them into a MainMenu
 * component. Run then drives that menu by loading the level, sending button messages by name and
 * stepping frames, printing what changed. Program registers Build for level 1, so each load
 * rebuilds the whole menu. Every lookup in Run goes through FindObjectOfType, so it finds the
 * MainMenu from the latest load. Run changes saved PlayerPrefs between its play presses, so the
 * three presses each see different saved state.
 */
using UnityEngine;

// Level 1: the main menu. Screens slide between a shown (0) and a hidden (1) place; buttons send their message to the menu.
public static class MenuScene
{
    /// <summary>
    /// Program.Make gives a local position of default under parent. Passing active false lets an
    /// object start hidden, as Modes and CashPanel do.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var g = Program.Make(name, default, parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Shorthand for a new active child with one component of type T, returned as that component.
    /// </summary>
    static T Make<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

    static AnimateTweenUsingPositionArray Slide(string name, Transform parent, Vector3 shown)
    {
        var s = Make<AnimateTweenUsingPositionArray>(name, parent);
        // Index 0 is the shown place and index 1 is twenty units higher. Placing the object at
        // index 1 means every sliding screen starts hidden until MoveToPostion(0) is called.
        s.positions = new[] { shown, shown + new Vector3(0f, 20f, 0f) };
        s.transform.position = s.positions[1];
        return s;
    }

    static GameObject[] Marks(string name, Transform parent, int count)
    {
        var marks = new GameObject[count];
        // Each mark sits one level below its own holder. For example, Marks("Bought", store, 4)
        // makes holders "Bought item 1" to "Bought item 4", each with one child named Bought, and
        // the array holds those inner objects.
        for (int i = 0; i < count; i++) marks[i] = Make(name, Make(name + " item " + (i + 1), parent).transform);
        return marks;
    }

    public static void Build()
    {
        // Tapdaq is created at the root, outside MainMenu's hierarchy.
        new GameObject("Tapdaq").AddComponent<TapdaqManager>();
        var m = new GameObject("MainMenu").AddComponent<MainMenu>();
        var ui = m.transform;
        // MainMenu's own object is the ui root that every menu part below hangs from.
        m.anim = m.gameObject.AddComponent<Animator>();
        m.fadeOverlay = Make<CameraFade>("Fade", ui);
        m.door = Make("Door", ui);
        m.waitingBG = Make("WaitingBG", ui);
        m.PlayButton = Make("PlayButton", ui);
        m.ModeObj = Make("Modes", ui, false);
        m.WeaponLockingItem = Make("WeaponLock", ui);
        m.connectingScreenTxt = Make<TextMesh>("Connecting", ui);
        m.energyRefillSound = Make<AudioSource>("RefillSound", ui);
        m.energyConsumedSound = Make<AudioSource>("EnergySound", ui);
        m.levelUpSound = Make<AudioSource>("LevelUpSound", ui);

        var bar = Make<TopBarManipulator>("TopBar", ui);
        m.TopBar = bar.gameObject;
        // StoreButton and LeaderboardButton sit under MenuItems, so SetMenuScreenBar(false) hides
        // them while the currencies, level and energy bar stay shown.
        bar.menuItems = Make("MenuItems", bar.transform);
        m.StoreButton = Make("StoreButton", bar.menuItems.transform);
        m.LeaderBoardButton = Make("LeaderboardButton", bar.menuItems.transform);
        m.coinCurrency = Make<TextMesh>("Coins", bar.transform);
        m.cashCurrency = Make<TextMesh>("Cash", bar.transform);
        m.levelNumber = Make<TextMesh>("Level", bar.transform);
        m.levelBar = Make("LevelBar", bar.transform).transform;
        m.mEnergyBar = Make<EnergyBar>("EnergyBar", bar.transform);

        m.BackButton = Slide("BackButton", ui, new Vector3(-8f, 4f, 0f));
        m.Energy = Slide("EnergyView", ui, Vector3.zero);
        m.energyFillButton = Make("RefillButton", m.Energy.transform);
        m.energyFillText = Make<TextMesh>("FillText", m.Energy.transform);
        m.energyTime = Make<TextMesh>("Time", m.Energy.transform);
        m.LevelScreen = Slide("StoryLevels", ui, Vector3.zero);
        m.RiotLevelScreen = Slide("RiotLevels", ui, Vector3.zero);
        m.RateUs = Slide("RateUs", ui, Vector3.zero);
        m.LevelUp = Slide("LevelUp", ui, Vector3.zero);
        m.levelUpScreenVal = Make<TextMesh>("Value", m.LevelUp.transform);
        m.levelUpScreenReward = Make<TextMesh>("Reward", m.LevelUp.transform);
        m.IAPScreen = Slide("IAPScreen", ui, Vector3.zero);
        // The cash panel starts inactive, so the first onBACK on a fresh IAP screen slides the
        // screen away rather than closing a panel.
        m.IAPScreen.gameObject.AddComponent<IAPScreenManager>().cashPanel = Make("CashPanel", m.IAPScreen.transform, false);

        m.LevelsMain = Slide("LevelsMain", ui, Vector3.zero);
        m.levels = m.LevelsMain.gameObject.AddComponent<LevelButtonsInitializer>();
        m.levels.chapters = new GameObject[3];
        // There are thirty locks, filled chapter by chapter, with chapter c's level i at index c *
        // 10 + i. For example, c = 1 and i = 4 give index 14, named Level15, which refreshLevels
        // checks as level 15.
        m.levels.levelLocks = new GameObject[30];
        for (int c = 0; c < 3; c++)
        {
            // Only Chapter1 starts active, the same state Chapter1Call would produce.
            m.levels.chapters[c] = Make("Chapter" + (c + 1), m.LevelsMain.transform, c == 0);
            for (int i = 0; i < 10; i++) m.levels.levelLocks[c * 10 + i] = Make("Lock", Make("Level" + (c * 10 + i + 1), m.levels.chapters[c].transform).transform);
        }

        m.StoreScreen = Make("StoreScreen", ui);
        m.StoreScreen.transform.localEulerAngles = new Vector3(0f, 0f, -180f);
        var store = Make<NewStoreScript>("Store", m.StoreScreen.transform);
        m.StorePrefab = store.gameObject;
        store.gameObject.AddComponent<tk2dUIScrollableArea>();
        // Four bought and four equipped marks, matched by index in refreshItems, so mark i stands
        // for item i + 1.
        store.boughtMarks = Marks("Bought", store.transform, 4);
        store.equippedMarks = Marks("Equipped", store.transform, 4);
        store.inAppPanel = Make("InAppPanel", store.transform, false);

        m.player = new GameObject("Player");
        var controller = m.player.AddComponent<Controller3DExample1>();
        controller.weapons = Marks("Weapon", m.player.transform, 4);
        controller.Target = Make("Inside", ui).transform;
        controller.Agent = m.player.AddComponent<NavMeshAgent>();
        m.playerAnim = m.player.AddComponent<Animator>();
        // The door trigger is a child of the player, so it moves with the player.
        Make<EnterExitDoor>("DoorTrigger", m.player.transform);
    }

    /// <summary>
    /// This is looked up again on each use, so it finds whichever MainMenu is present at that
    /// moment.
    /// </summary>
    static MainMenu Menu => Object.FindObjectOfType<MainMenu>();

    static void Load()
    {
        Application.LoadLevel("MainMenu");
        // Two frames are stepped before Run reads the menu, giving the new scene's scripts frames
        // to run in.
        Program.Steps(2);
    }

    static void Press(string message, int steps)
    {
        // SendMessage finds the method by name on every component of MainMenu's object, so it can
        // reach handlers that are not public.
        Menu.SendMessage(message);
        Program.Steps(steps);
    }

    static void Print(string line) => System.Console.WriteLine("Menu: " + line);

    public static void Run()
    {
        Load();
        Print("coins " + Menu.coinCurrency.text + ", cash " + Menu.cashCurrency.text + ", XP level " + Menu.levelNumber.text + ", energy " + EnergyManager.EnergyValue);
        Press("OnPlayButtonPressed", 150);
        Print("Play with tutorials to do: level " + Constants.Selected_Level + ", loaded " + Application.loadedLevelName + ", controller in the scene " + (Object.FindObjectOfType<Controller3DExample>() != null));
        // Marks all five tutorial keys done, the same keys the PreferenceManager tutorial getters
        // read, so the later presses run with every tutorial value at 1.
        foreach (var t in new[] { "Movement", "Fight", "FireExtinguisher", "Cart", "GunFire" }) PlayerPrefs.SetInt(t + "Tutorial", 1);
        Load();
        Press("OnPlayButtonPressed", 150);
        Print("Play on the first launch: energy " + EnergyManager.EnergyValue + ", loaded " + Application.loadedLevelName);
        Load();
        // This third press follows a fresh load with the first-launch and tutorial state left by
        // the earlier presses, and only 30 frames pass before the print.
        Press("OnPlayButtonPressed", 30);
        Print("Play later: view " + Menu.currentView + ", chapter 1 shown " + Menu.levels.chapters[0].activeSelf + ", modes shown " + Menu.ModeObj.activeSelf);
        Press("OnBackButtonPressed", 60);
        Press("onStorePressed", 30);
        Print("back, then store: view " + Menu.currentView + ", play button shown " + Menu.PlayButton.activeSelf);
    }
}
