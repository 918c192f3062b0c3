/*
 * Drives the main menu of scene 1 as a player would, sending its button messages and stepping
 * frames. It then checks screens, currency text, saved preferences and the messages recorded in
 * Debug.log. Load wipes PlayerPrefs and resets Constants to a new player's state before an
 * optional callback overrides what a test needs, so every reload starts clean. The menu sits in a
 * static field read by Press and the helpers, one reason the tests must not run in parallel. A
 * screen counts as shown when it sits at the first of its tween positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PreferenceManager;

public class MenuTests
{
    /// <summary>
    /// Set by each Load; a second Load in the same test replaces it.
    /// </summary>
    static MainMenu menu;

    // A new player's menu, after prefs sets what the test relies on.
    static void Load(System.Action prefs = null)
    {
        PlayerPrefs.DeleteAll();
        Constants.reset();
        Constants.isFirstGameLaunch = Constants.OnNextPressed = false;
        Constants.SelectedGameMode = Constants.GAME_MODE.ESCAPE;
        Constants.Selected_Level = 0;
        SwitchScreenScript.Target = null;
        // Runs after the defaults above, so a callback can override them, as the first test does
        // with isFirstGameLaunch.
        prefs?.Invoke();
        // Cleared before loading, so only messages from this menu's start and the test's own
        // presses are checked.
        Debug.log.Clear();
        Host.Load(1);
        Program.Steps(1);
        menu = Object.FindObjectOfType<MainMenu>();
    }

    /// <summary>
    /// The message goes to the menu object; steps gives tweens and fades time to finish before the
    /// caller asserts.
    /// </summary>
    static void Press(string message, int steps = 1, object value = null)
    {
        menu.SendMessage(message, value);
        Program.Steps(steps);
    }

    static void TutorialsDone()
    {
        // With all five tutorial flags set, Play no longer picks a tutorial.
        foreach (var t in new[] { "Movement", "Fight", "FireExtinguisher", "Cart", "GunFire" }) PlayerPrefs.SetInt(t + "Tutorial", 1);
    }

    /// <summary>
    /// Tutorials done plus the first launch recorded: the state in which Play opens the level list.
    /// </summary>
    static void Launched() { TutorialsDone(); setFirstLaunch(); }

    static bool Shown(AnimateTweenUsingPositionArray screen) => screen.transform.position == screen.positions[0];

    static bool MenuBar => menu.TopBar.GetComponent<TopBarManipulator>().menuItems.activeSelf;

    [Fact]
    public void StartShowsPlayerAndAsksForAds()
    {
        Load(() =>
        {
            Constants.isFirstGameLaunch = true;
            PlayerPrefs.SetInt("XP", 150); PlayerPrefs.SetInt("PlayerCoins", 40); PlayerPrefs.SetInt("PlayerCash", 7);
            // Three uses with the energy timer started 1300 seconds ago; the bar is expected at
            // 0.9, nine of the ten units a full refill reaches in the other tests.
            for (int i = 0; i < 3; i++) EnergyManager.UseEnergy();
            PlayerPrefs.SetString("EnergyTime", System.DateTime.UtcNow.AddSeconds(-1300).Ticks + "");
        });
        // A new player is expected to have level 1 unlocked and item 1 bought and equipped; XP 150
        // is expected to show level 2 with the level bar a quarter full.
        Assert.True(isLevelUnlocked(1) && isItemBought(1) && getItemEquipped() == 1);
        Assert.Equal(("40", "7", "2"), (menu.coinCurrency.text, menu.cashCurrency.text, menu.levelNumber.text));
        Assert.Equal((0.25f, 0.9f), (menu.levelBar.localScale.x, menu.mEnergyBar.transform.localScale.x));
        Assert.Contains("PlayHaven content asked: game_launch", Debug.log);
        Assert.Contains("Tapdaq main menu ad asked", Debug.log);
        // The first-launch flag set in the callback is expected to be cleared by the menu's start.
        Assert.False(menu.waitingBG.activeSelf || Constants.isFirstGameLaunch);
    }

    [Fact]
    public void PlayLoadsTheFirstUndoneTutorial()
    {
        // Only the first two tutorials in TutorialsDone's order are done, so the first undone one
        // is the third, matching the expected Selected_Level of 3.
        Load(() => { PlayerPrefs.SetInt("MovementTutorial", 1); PlayerPrefs.SetInt("FightTutorial", 1); });
        Press("OnPlayButtonPressed", 50);
        // After 50 steps the fade has begun but the menu scene is still loaded; the next 60 steps
        // reach gameplay.
        Assert.Equal((3, "MainMenu"), (Constants.Selected_Level, Application.loadedLevelName));
        Assert.True(menu.fadeOverlay.screenOverlayColor.a > 0f);
        Program.Steps(60);
        Assert.Equal(("AgentEscape", 3, Constants.Android_Scene.GAMEPLAY), (Application.loadedLevelName, Constants.Selected_Level, Constants.Current_Scene));
        Assert.NotNull(Object.FindObjectOfType<Controller3DExample>());
        // In RIOT mode the same press leads to the hintMode scene instead.
        Load(() => Constants.SelectedGameMode = Constants.GAME_MODE.RIOT);
        Press("OnPlayButtonPressed", 110);
        Assert.Equal("hintMode", Application.loadedLevelName);
    }

    [Fact]
    public void PlayOnFirstLaunchTakesEnergy()
    {
        Load(TutorialsDone);
        // On a first launch with tutorials done, Play takes one unit of energy, from 10 to 9, and
        // starts level 1.
        Press("OnPlayButtonPressed", 150);
        Assert.Equal((1, 9, "AgentEscape", false), (Constants.Selected_Level, EnergyManager.EnergyValue, Application.loadedLevelName, isFirstLaunch()));
        // With all ten units used, Play stays on the menu and opens the energy screen.
        Load(() => { TutorialsDone(); for (int i = 0; i < 10; i++) EnergyManager.UseEnergy(); });
        Press("OnPlayButtonPressed", 150);
        Assert.True(Application.loadedLevelName == "MainMenu" && Shown(menu.Energy) && menu.energyFillButton.activeSelf && !menu.PlayButton.activeSelf);
    }

    [Fact]
    public void PlayLaterOpensTheLevels()
    {
        Load(() => { Launched(); setLevelNumber(15); setLevelUnlocked(2); });
        Press("OnPlayButtonPressed", 5);
        // Level number 15 is expected to open the second chapter; levels 1 and 2 are unlocked and
        // the third still shows its lock.
        Assert.Equal(new[] { false, true, false }, menu.levels.chapters.Select(c => c.activeSelf));
        Assert.Equal(new[] { false, false, true }, menu.levels.levelLocks.Take(3).Select(l => l.activeSelf));
        Assert.False(menu.ModeObj.activeSelf || menu.PlayButton.activeSelf || MenuBar);
        // During these 60 steps the mode object returns as the level list and back button slide
        // in.
        Program.Steps(60);
        Assert.True(menu.ModeObj.activeSelf && Shown(menu.LevelsMain) && Shown(menu.BackButton));
    }

    [Fact]
    public void StoreShowsTheEquippedItem()
    {
        // Item 1 is bought for a new player, so buying item 3 marks the first and third slots;
        // only the third shows as equipped.
        Load(() => { setitemBought(3); setItemEquipped(3); });
        Press("onStorePressed", 30);
        var store = menu.StorePrefab.GetComponent<NewStoreScript>();
        Assert.Equal(new[] { true, false, true, false }, store.boughtMarks.Select(b => b.activeSelf));
        Assert.Equal(new[] { false, false, true, false }, store.equippedMarks.Select(b => b.activeSelf));
        Assert.Equal(0.2f, store.GetComponent<tk2dUIScrollableArea>().Value, 4);
        Assert.True(menu.StoreScreen.transform.localRotation == Quaternion.identity && menu.currentView == MainMenu.View.STORE && !menu.PlayButton.activeSelf);
    }

    [Fact]
    public void BackClosesInAppAndEnergy()
    {
        Load();
        Press("OnAdCashPressed", 30);
        var cash = menu.IAPScreen.GetComponent<IAPScreenManager>().cashPanel;
        Assert.True(cash.activeSelf && Shown(menu.IAPScreen));
        // The first Back only closes the cash panel; the in-app view stays open until the second.
        Press("OnBackButtonPressed");
        Assert.True(menu.isIAPView && !cash.activeSelf);
        Press("OnBackButtonPressed", 30);
        Assert.False(menu.isIAPView || Shown(menu.IAPScreen));
        Press("OnEnergyPressed", 30);
        Press("OnBackButtonPressed", 30);
        Assert.False(Shown(menu.Energy));
    }

    [Fact]
    public void BackLeavesStoreLevelsThenQuits()
    {
        Load(Launched);
        // While input is ignored, Back must not quit.
        menu.SetIgnoreInput(true);
        Press("OnBackButtonPressed");
        Assert.DoesNotContain("Application.Quit", Debug.log);
        menu.SetIgnoreInput(false);
        Press("onStorePressed", 30);
        Press("OnBackButtonPressed", 20);
        // Leaving the store plays the attack pose, which ends within the next 40 steps.
        Assert.True(menu.playerAnim.GetBool("Attacking") && menu.PlayButton.activeSelf);
        Program.Steps(40);
        Assert.False(menu.playerAnim.GetBool("Attacking"));
        Assert.Equal(-1000f, menu.WeaponLockingItem.transform.localPosition.x);
        Press("OnPlayButtonPressed", 60);
        Press("OnBackButtonPressed", 60);
        // Back from the level list closes the door and brings back the top bar on the start
        // screen; one more Back quits.
        Assert.True(menu.door.transform.localRotation == Quaternion.identity && MenuBar && !Shown(menu.LevelsMain) && menu.IsStartScreen());
        Press("OnBackButtonPressed");
        Assert.Contains("Application.Quit", Debug.log);
    }

    [Fact]
    public void EnergyRefillsForCash()
    {
        Load();
        Press("OnEnergyPressed", 30);
        Assert.Equal("YOUR ENERGY IS CURRENTLY FULL", menu.energyFillText.text);
        Assert.True(Shown(menu.Energy) && !menu.energyFillButton.activeSelf);
        // With cash 23 and coins 50 the refill is expected to leave 50 − 23 = 27 coins; with cash
        // 22 it opens the store's in-app panel instead and energy stays at 9.
        Load(() => { EnergyManager.UseEnergy(); PlayerPrefs.SetInt("PlayerCash", 23); PlayerPrefs.SetInt("PlayerCoins", 50); });
        Press("OnEnergyPressed", 30);
        Assert.True(menu.energyTime.text == "1" && menu.energyFillButton.activeSelf);
        Press("OnEnergyRefillPressed", 30);
        Assert.Equal((10, 27, "27"), (EnergyManager.EnergyValue, getPlayerCoins(), menu.coinCurrency.text));
        Assert.True(menu.energyRefillSound.isPlaying && !Shown(menu.Energy) && menu.PlayButton.activeSelf);
        Load(() => { EnergyManager.UseEnergy(); PlayerPrefs.SetInt("PlayerCash", 22); });
        Press("OnEnergyRefillPressed", 30);
        Assert.True(menu.StorePrefab.GetComponent<NewStoreScript>().inAppPanel.activeSelf && EnergyManager.EnergyValue == 9);
    }

    [Fact]
    public void InAppScreenAndPurchases()
    {
        Load();
        Press("OnAdCoinsPressed", 30);
        Assert.True(menu.isIAPView && Shown(menu.IAPScreen) && !MenuBar);
        // The assertions follow with no steps, so these reports are expected to take effect at
        // once.
        InAppHandler.ReportAdsRemoved();
        Assert.True(AdsRemoved);
        PlayerPrefs.SetInt("PlayerCash", 99);
        InAppHandler.ReportCashPurchased(99);
        Assert.Equal("99", menu.cashCurrency.text);
    }

    [Fact]
    public void LevelUpAsksForRatingAtLevelTwo()
    {
        Load(() => PlayerPrefs.SetInt("XP", 100));
        // The value 2 is passed as the message argument and appears as the new level on the
        // screen.
        Press("ShowLevelUpScreen", 30, 2);
        Assert.True(menu.levelUpScreenVal.text == "2" && menu.levelUpSound.isPlaying && Shown(menu.LevelUp));
        Press("OnLevelUpContinuePressed", 60);
        Assert.True(!Shown(menu.LevelUp) && Shown(menu.RateUs));
        // Later closes the prompt without recording a rating; once XP is raised to 300, the next
        // continue is expected not to ask again.
        Press("RateUsLATER", 30);
        Assert.False(Shown(menu.RateUs) || HasRatedUs);
        PlayerPrefs.SetInt("XP", 300);
        Press("OnLevelUpContinuePressed", 60);
        Assert.False(Shown(menu.RateUs));
        // No and Yes both record a rating; the flag is cleared between them so Yes is checked on
        // its own, along with the store page it opens.
        Press("RateUsNO");
        Assert.True(HasRatedUs);
        HasRatedUs = false;
        Press("RateUsYES");
        Assert.True(HasRatedUs && Debug.log.Contains("Application.OpenURL market://details?id=com.example.agentgame"));
    }

    [Fact]
    public void LeaderboardAsksPlayServices()
    {
        Load();
        Press("OnLeaderboardPressed");
        Assert.Contains("Play services leaderboard: not signed in", Debug.log);
    }
}
