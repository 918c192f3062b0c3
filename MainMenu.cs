/*
 * Runs the main menu. It shows and hides the store, levels, energy, purchase, level-up and rating
 * panels by tweening them, and it tracks the current view and overlay flags, which the back button
 * unwinds in a fixed order. Start sets defaults, currency and the XP display, then either goes
 * straight to play when a next-level request is pending or shows the menu ad. Playing first walks
 * through the unfinished tutorials in order, then spends energy, fades out and loads a scene.
 * While ignoreInput is set, back presses do nothing during panel animations.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    public enum View
    {
        START = 0,
        STORE,
        LEVELS,
        MODES
    }

    public GameObject TopBar;
    public GameObject ModeObj;
    public CameraFade fadeOverlay;
    public GameObject door;
    public GameObject player;
    public GameObject StorePrefab, StoreScreen, StoreButton, PlayButton, LeaderBoardButton, energyFillButton;
    public Animator anim;
    public AnimateTweenUsingPositionArray BackButton, Energy, LevelsMain, LevelScreen, RiotLevelScreen, RateUs, LevelUp, IAPScreen;
    public TextMesh connectingScreenTxt;
    public TextMesh coinCurrency, cashCurrency, energyFillText, levelNumber;
    public Transform levelBar;
    public TextMesh levelUpScreenVal, levelUpScreenReward;

    public static bool IsTutorialAllowed = false;
    public static event Action OnPlayPressed = delegate { };
    public static event Action OnPlayFromStore = delegate { };
    public static event Action OnLevel1Pressed = delegate { };
    public static event Action OnUpgradePressedEvent = delegate { };
    public GameObject WeaponLockingItem;
    public TextMesh energyTime;
    public LevelButtonsInitializer levels;

    public enum LevelType
    {
        SERIAL = 0,
        RANDOM,
        SPECIAL
    };
    public LevelType selectedLevelType = LevelType.SERIAL;
    public View currentView = View.START;

    /// <summary>
    /// isEnergyView is set by OnEnergyPressed and cleared by the back button, which checks it
    /// before currentView so the energy panel closes first.
    /// </summary>
    bool isEnergyView, isHealthView, isLeaderboardView;
    public bool isIAPView;
    public AudioSource energyRefillSound, energyConsumedSound, levelUpSound;

    /// <summary>
    /// While true, OnBackButtonPressed returns at once. It is set while the item selection,
    /// purchase, level-up and rating panels are showing, and their callbacks clear it.
    /// </summary>
    bool ignoreInput;

    bool isOnConnectingScreen;

    //A reference to our energy bar script
    public EnergyBar mEnergyBar;
    public Animator playerAnim;

    public static event Action OnBackPressed = delegate { };

    public bool isAttacking;

    public GameObject waitingBG;
    bool isShowingConnectingForLeaderboard;
    bool loadingEnergy;

    public void SetIgnoreInput(bool flag)
    {
        ignoreInput = flag;
    }

    void setDefaultLevels()
    {
        PreferenceManager.setLevelUnlocked(1);
    }

    /// <summary>
    /// Loops for as long as the component runs, pushing the current energy to the bar every 10
    /// seconds so changes show up without user input.
    /// </summary>
    IEnumerator UpdateEnergyBar()
    {
        while (true)
        {
            mEnergyBar.updateBar(EnergyManager.EnergyValue);
            yield return new WaitForSeconds(10.0f);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Constants.isFirstGameLaunch)
        {

            AdManager.ShowPHContent("game_launch");
            Constants.isFirstGameLaunch = false;
        }

        //Refresh the energy bar every 10 seconds
        StartCoroutine(UpdateEnergyBar());

        // Fully transparent black, so the overlay starts invisible until loadLevelAfterDelay fades
        // it to opaque.
        fadeOverlay.SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 0));
        setDefaultLevels();
        // Item 1 is always marked bought. If nothing is equipped (0), it is equipped too, which
        // gives a default loadout.
        PreferenceManager.setitemBought(1);
        //set default equip, if not equipped
        if (PreferenceManager.getItemEquipped() == 0)
            PreferenceManager.setItemEquipped(1);
        Constants.level = PreferenceManager.getXP_LEVEL();

        mEnergyBar.updateBar(EnergyManager.EnergyValue);

        if(!Constants.OnNextPressed)
            SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen");
        
        Constants.reset();
        reloadCash();

        Constants.Current_Scene = Constants.Android_Scene.MENU;

        int levelXP;
		int newLimit = 1;
		int oldLimit = 1;
		// getXP_LEVEL returns the level and fills oldLimit and newLimit through ref. Both start at
		// 1 so the ratio is defined if they are not changed.
		levelXP = PreferenceManager.getXP_LEVEL(ref oldLimit, ref newLimit);
        levelNumber.text = levelXP.ToString();
		// The float casts avoid integer division. For example, 300 and 600 give an x scale of 0.5
		// rather than 0.
		levelBar.localScale = new Vector3(((float)oldLimit / (float)newLimit), 1,1);

        InAppHandler.initialize();
        reloadCash();

        // A pending next-level request skips the menu and plays directly. OnPlayButtonPressed
        // clears the flag at its end.
        if (Constants.OnNextPressed)
        {
            OnPlayButtonPressed();
        } else {
           showTapdaqAd();
        }
    }

    void hideTapdaqAd() {
        FindObjectOfType<TapdaqManager>().GetComponent<TapdaqManager>().HideMainMenuAd();
    }

    void showTapdaqAd()
    {
        FindObjectOfType<TapdaqManager>().GetComponent<TapdaqManager>().showMainMenu();
    }

    public bool IsStartScreen()
    {
        if (currentView == View.START)
        {
            return true;
        }
        return false;
    }

    void SetTopBarForRestScreens()
    {
    }

    void onStorePressed()
    {
        StorePrefab.GetComponent<NewStoreScript>().refreshItems();
        int val = PreferenceManager.getItemEquipped();
        // Scrolls the store to the equipped item, with each item taking 0.1 of the scroll range.
        // Item 4 gives 0.3, and an equipped value of 0 is clamped to the start.
        StoreScreen.gameObject.GetComponentInChildren<tk2dUIScrollableArea>().SetScrollPercentWithoutEvent((val - 1 == -1 ? 0 : val - 1) * 0.1f);
        currentView = View.STORE;
        BackButton.MoveToPostion(0);
        PlayButton.SetActive(false);
        // The store is shown by rotating it to 0 degrees around Z. The back button rotates it back
        // to -180.
        LeanTween.rotateZ(StoreScreen, 0, .5f).setEase(LeanTweenType.easeOutBack);
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Store");
    }

    public void ItemSelected()
    {
        ignoreInput = true;
        // Input stays blocked for 0.9 seconds while the selection animation plays.
        // SelectionAnimationEnded is invoked by its name as a string, so renaming it breaks the
        // call.
        Invoke("SelectionAnimationEnded", 0.9f);
    }

    void SelectionAnimationEnded() {
        ignoreInput = false;
    }

    void OnEnable()
    {
        InAppHandler.AdStatusRecieved += AdStatus;
        InAppHandler.CashPurchased += updateCash;
        // Started on each enable. It hides the waiting background once the menu ad loads, after
        // about 7 one-second polls, or right away when no ad is available.
        StartCoroutine(CheckAdLoad());
    }

    void OnDisable()
    {
        InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void reloadCash()
    {
        coinCurrency.text = string.Empty + PreferenceManager.getPlayerCoins();
        cashCurrency.text = string.Empty + PreferenceManager.getPlayerCash();
    }

    void AdStatus(bool status)
    {
        print("Ad Status = " + status);
        // Only a true status is stored. A false status leaves any earlier ad removal in place.
        if (status)
        {
            PreferenceManager.AdsRemoved = true;
        }
    }

    void updateCash(int c)
    {
        print("Coins bought" + c);
        reloadCash();
    }

    void OnMoreGamePressed()
    {
    }

    /// <summary>
    /// Tutorials are checked in order, each tied to a fixed level from 1 to 5. The first one not
    /// marked 1 loads directly, without using energy. Once all are done, a first launch plays level
    /// 1 through loadGameplayScene. Otherwise the levels screen opens on the chapter of the escape
    /// level.
    /// </summary>
    public void OnPlayButtonPressed()
    {
        hideTapdaqAd();
        // Swings the door to -70 degrees. Going back from the levels view turns it to 0.
        LeanTween.rotateY(door, -70, 1f);
        if (PreferenceManager.getMovementtutorial() != 1)
        {
            Constants.Selected_Level = 1;
            StartCoroutine(loadLevelAfterDelay());
        }
        else if (PreferenceManager.getFighttutorial() != 1)
        {
            Constants.Selected_Level = 2;
            StartCoroutine(loadLevelAfterDelay());
        }
        else if (PreferenceManager.GetFireExtinguisherTutorial() != 1)
        {
            Constants.Selected_Level = 3;
            StartCoroutine(loadLevelAfterDelay());
        }
        else if (PreferenceManager.getcarttutorial() != 1)
        {
            Constants.Selected_Level = 4;
            StartCoroutine(loadLevelAfterDelay());
        }
        else if (PreferenceManager.GetGunFireTutorial() != 1)
        {
            Constants.Selected_Level = 5;
            StartCoroutine(loadLevelAfterDelay());
        }
        else if (PreferenceManager.isFirstLaunch())
        {
            PreferenceManager.setFirstLaunch();

            Constants.Selected_Level = 1;
            if(!Constants.OnNextPressed)
                SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
            loadGameplayScene();
        }
        else
        {
            TopBar.GetComponent<TopBarManipulator>().SetRestScreenBar();
            if(!Constants.OnNextPressed)
                SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
            currentView = View.LEVELS;
            PlayButton.SetActive(false);
            levels.refreshLevels();

            int ml = PreferenceManager.getEscapeLevel();

            // The chapter follows the escape level: up to 10 is chapter 1, 11 to 20 is chapter 2,
            // and higher is chapter 3. For example, 15 opens chapter 2.
            if (ml <= 10)
                levels.Chapter1Call();
            else if (ml <= 20)
                levels.Chapter2Call();
            else
                levels.Chapter3Call();
            Invoke("animatemode", 0.25f);
            LevelsMain.MoveToPostion(0);
            BackButton.MoveToPostion(0, false, 0.5f);
        }
        // Logged on every branch. The next-level flag is then cleared so later presses follow the
        // normal flow.
        SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:MissionScreen");
        Constants.OnNextPressed = false;
    }

    void enterPlayer()
    {
        player.GetComponentInChildren<EnterExitDoor>().overrideMovement = false;
        player.GetComponent<Controller3DExample1>().togglePosition();
    }

    public void loadGameplayScene()
    {
        // Without enough energy, the energy panel opens instead of a level loading.
        if (EnergyManager.HasEnoughEnergyToPlay())
        {
            //Consume the energy
            EnergyManager.UseEnergy();
            mEnergyBar.updateBar(EnergyManager.EnergyValue);

            //Move the Level screen
            if (Constants.SelectedGameMode == Constants.GAME_MODE.STORY)
            {
                // The level screen for the selected mode slides out first. The load coroutine
                // starts only in its completion callback.
                LevelScreen.MoveToPostion(1, false, 0f, () => { StartCoroutine(loadLevelAfterDelay()); });
            }
            else if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
            {
                RiotLevelScreen.MoveToPostion(1, false, 0f, () => { StartCoroutine(loadLevelAfterDelay()); });
            }
            else
            {
                LevelsMain.MoveToPostion(1, false, 0f, () => { StartCoroutine(loadLevelAfterDelay()); });
            }
        }
        else
        {
            OnEnergyPressed();
        }
        
    }

    /// <summary>
    /// Logs the selected level, starts the fade to opaque black, and after 2 seconds loads a scene.
    /// Riot mode goes to the hint scene; any other mode goes to the loading scene, with the
    /// gameplay scene set as its target.
    /// </summary>
    IEnumerator loadLevelAfterDelay()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:MissionScreen:Mission" + Constants.Selected_Level);
        fadeOverlay.StartFade(new Color(0.0f, 0.0f, 0.0f, 1), 5);
        yield return new WaitForSeconds(2.0f);
        Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
        if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
        {
            Application.LoadLevel("hintMode");
        }
        else
        {
            SwitchScreenScript.Target = "AgentEscape";
            Application.LoadLevel("LoadingScene");
        }
    }

    void OnAdCoinsPressed()
    {
        // From the levels view the top bar is already in its rest-screen state, so it is switched
        // only from other views.
        if (currentView != View.LEVELS)
        {
            TopBar.GetComponent<TopBarManipulator>().SetRestScreenBar();
        }
        SetIgnoreInput(true);
        Constants.IAPEventFlowString = "IAPScreen";
        SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        // Input unblocks once the purchase panel has finished sliding in.
        IAPScreen.MoveToPostion(0,false,0f, () => {
			SetIgnoreInput(false);
		});
        hideTapdaqAd();
    }

    void OnAdCashPressed()
    {
        SetIgnoreInput(true);
        Constants.IAPEventFlowString = "IAPScreen";
        SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        // Once the panel is in place, onGetCash is sent to it by message name.
        IAPScreen.MoveToPostion(0,false, 0f, () => {
            IAPScreen.SendMessage("onGetCash");
		});
    }

    IEnumerator CheckAdLoad() {
        int counter = 0;
        // Keeps waiting while the ad has not loaded, fewer than 7 seconds have passed, and an ad
        // is reported available. Any one of these ending the loop hides the background.
        while(!FindObjectOfType<TapdaqManager>().getIsMainMenuAdLoaded() && counter < 7 && FindObjectOfType<TapdaqManager>().isAdAvailable) {
            yield return new WaitForSeconds(1f);
            counter++;
        }
        waitingBG.SetActive(false);
    }

    public void OnBackButtonPressed()
    {
        print(currentView);
        if (ignoreInput)
        {
            return;
        }
        // An open purchase panel handles back itself. Its return value becomes the new isIAPView,
        // so the panel stays tracked while onBACK returns true.
        if (isIAPView)
        {
            isIAPView = IAPScreen.GetComponent<IAPScreenManager>().onBACK();
            return;
        }

        if (isEnergyView)
        {
            isEnergyView = false;
            Energy.MoveToPostion(1);
        }
        else if (currentView == View.START)
        {
            // Back on the start view quits the application.
            Application.Quit();
        }
        else if (currentView == View.STORE)
        {
            BackButton.MoveToPostion(1);
            currentView = View.START;
            PlayButton.SetActive(true);
            LeanTween.rotateZ(StoreScreen, (-180f), .5f).setEase(LeanTweenType.easeOutBack);
            // Closing the store plays the player's attack animation for one second and slides the
            // weapon-locking item off to the left.
            StartCoroutine(attackCoroutine());
            LeanTween.moveLocalX(WeaponLockingItem, -1000f, 0.25f);
        }
        else if (currentView == View.LEVELS)
        {
            TopBar.GetComponent<TopBarManipulator>().SetMenuScreenBar(true);
            LeanTween.rotateY(door, 0, 1f);
            currentView = View.START;
            LevelsMain.MoveToPostion(1, false, 0f, () => { });
            PlayButton.SetActive(true);
            BackButton.MoveToPostion(1);
        }


    }

    void OnEnergyPressed()
    {
        isEnergyView = true;
        // Counts whole refill periods left plus one. With 250 seconds remaining and 100 per
        // refill, that is 2 + 1 = 3.
        int timeLeft = (int)(EnergyManager.RemainingSeconds / EnergyManager.RefillSeconds) + 1;
        energyTime.text = timeLeft.ToString();
        // The refill button is shown only while energy is below the maximum.
        energyFillButton.SetActive(EnergyManager.EnergyValue < EnergyManager.MaxEnergy);
        
        if (EnergyManager.EnergyValue == EnergyManager.MaxEnergy)
        {
            energyFillText.text = "YOUR ENERGY IS CURRENTLY FULL"; energyTime.text = " ";
        }
        Energy.MoveToPostion(0);
        PlayButton.SetActive(false);
        hideTapdaqAd();
    }

    void OnEnergyRefillPressed()
    {
        // A refill costs 23 and needs energy below full. With enough cash but full energy, neither
        // branch runs.
        if (PreferenceManager.getPlayerCash() >= 23 && EnergyManager.EnergyPercentage < 1.0f)
        {
            EnergyManager.FillEnergy();
            PreferenceManager.decrementPlayerCoins(23);
            reloadCash();
            // Reuses the cancel handler to slide the energy panel away, refresh the bar and bring
            // back the play button.
            OnEnergyRefillCanceled();
            Methods.playSound(energyRefillSound);
            mEnergyBar.updateBar(EnergyManager.EnergyValue);
        }
        else if (PreferenceManager.getPlayerCash() < 23)
        {
            StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
            OnEnergyRefillCanceled();
        }
    }

    void OnEnergyRefillCanceled()
    {
        Energy.MoveToPostion(1);
        mEnergyBar.updateBar(EnergyManager.EnergyValue);
        PlayButton.SetActive(true);
    }

    private void OnLevelUpContinuePressed()
    {
        SetIgnoreInput(false);
        // After the level-up panel slides away, the rating panel opens at XP levels 2 and 5 if the
        // player has not yet rated. Input stays blocked until a rating button is pressed.
        LevelUp.MoveToPostion(1, false, 0f, () => {
            if (!PreferenceManager.HasRatedUs)
            {
                if (PreferenceManager.getXP_LEVEL() == 2 || PreferenceManager.getXP_LEVEL() == 5)
                {
                    RateUs.MoveToPostion(0);
                    SetIgnoreInput(true);
                }
            }
        });
    }

    void ShowLevelUpScreen(int level)
    {
        SetIgnoreInput(true);
        levelUpScreenVal.text = level.ToString();
        LevelUp.MoveToPostion(0);
        Methods.playSound(levelUpSound);

    }

    void RateUsYES()
    {
        // Marks the player as rated, so the prompt is never shown again, then opens the store
        // page.
        PreferenceManager.HasRatedUs = true;
        SetIgnoreInput(false);
        Application.OpenURL("market://details?id=com.example.agentgame");
    }

    void RateUsNO()
    {
        // Declining also counts as rated, so the prompt does not return.
        PreferenceManager.HasRatedUs = true;
        RateUs.MoveToPostion(1);
        SetIgnoreInput(false);
    }

    void RateUsLATER()
    {
        // Only closes the panel. The prompt can still appear again at the next qualifying level.
        RateUs.MoveToPostion(1);
        SetIgnoreInput(false);
    }

    /// <summary>
    /// Sets the attacking flag, waits one second, then clears it, keeping the animator's Attacking
    /// bool in step.
    /// </summary>
    IEnumerator attackCoroutine () {
        OnAttackStart();
        yield return new WaitForSeconds(1);
        OnAttackEnd();
    }
    public void OnAttackStart()
    {
        isAttacking = true;
        UpdateAttackStateMachine();
    }

    public void OnAttackEnd()
    {
        isAttacking = false;
        UpdateAttackStateMachine();
        // AttackVal is reset to 0 when the attack ends.
        playerAnim.SetFloat("AttackVal", 0);
    }

    void UpdateAttackStateMachine()
    {
        Debug.Log("playerAnim.GetFloat('AttackVal'): " + playerAnim.GetFloat("AttackVal"));
        playerAnim.SetBool("Attacking", isAttacking);
    }

	/// <summary>
	/// Invoked by name from OnPlayButtonPressed 0.25 seconds after the levels screen opens.
	/// </summary>
	public void animatemode(){
		ModeObj.SetActive(true);
	}

    public void OnLeaderboardPressed()
    {
        PlayServicesManager.ShowLeaderboard();
    }
}
