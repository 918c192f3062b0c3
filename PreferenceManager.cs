/*
 * Reads and writes the game's saved progress in PlayerPrefs: unlocked levels and bought items as
 * per-number flags set to 1, the equipped item number, XP, coins, cash, settings flags and
 * tutorial progress. Unset keys read as 0. So a level or item counts as locked or not bought until
 * its setter runs, and isFirstLaunch stays true until setFirstLaunch stores 1.
 */
using UnityEngine;

public static class PreferenceManager
{
    public static void setLevelUnlocked(int level)
    {
        PlayerPrefs.SetInt("LevelUnlocked" + level, 1);
    }

    /// <summary>
    /// The key is the prefix followed by the number, so level 12 uses "LevelUnlocked12". Any stored
    /// value other than 1 counts as locked.
    /// </summary>
    public static bool isLevelUnlocked(int level)
    {
        return PlayerPrefs.GetInt("LevelUnlocked" + level) == 1;
    }

    public static void setitemBought(int item)
    {
        PlayerPrefs.SetInt("ItemBought" + item, 1);
    }

    public static bool isItemBought(int item)
    {
        return PlayerPrefs.GetInt("ItemBought" + item) == 1;
    }

    /// <summary>
    /// This returns 0 when nothing is stored. NewStoreScript numbers items from 1, so 0 matches
    /// none of them.
    /// </summary>
    public static int getItemEquipped()
    {
        return PlayerPrefs.GetInt("ItemEquipped");
    }

    public static void setItemEquipped(int item)
    {
        PlayerPrefs.SetInt("ItemEquipped", item);
    }

    public static int getXP_LEVEL()
    {
        // The limits are worked out and then thrown away; only the level is returned.
        int oldLimit = 0, newLimit = 0;
        return getXP_LEVEL(ref oldLimit, ref newLimit);
    }

    // The level reached with the stored XP; oldLimit is the XP gained within it, newLimit the XP it takes to the next.
    public static int getXP_LEVEL(ref int oldLimit, ref int newLimit)
    {
        int xp = PlayerPrefs.GetInt("XP");
        int level = 1;
        // Level n costs n * 100 XP. For example, 350 XP: 350 >= 100 leaves 250 at level 2, then
        // 250 >= 200 leaves 50 at level 3, and 50 < 300 stops. That gives level 3, oldLimit 50 and
        // newLimit 300.
        while (xp >= level * 100)
        {
            xp -= level * 100;
            level++;
        }
        oldLimit = xp;
        newLimit = level * 100;
        return level;
    }

    public static int getPlayerCoins()
    {
        return PlayerPrefs.GetInt("PlayerCoins");
    }

    public static int getPlayerCash()
    {
        return PlayerPrefs.GetInt("PlayerCash");
    }

    public static void decrementPlayerCoins(int amount)
    {
        // The difference is stored with no floor, so an amount larger than the balance saves a
        // negative count.
        PlayerPrefs.SetInt("PlayerCoins", getPlayerCoins() - amount);
    }

    public static bool AdsRemoved
    {
        get { return PlayerPrefs.GetInt("AdsRemoved") == 1; }
        set { PlayerPrefs.SetInt("AdsRemoved", value ? 1 : 0); }
    }

    public static bool HasRatedUs
    {
        get { return PlayerPrefs.GetInt("HasRatedUs") == 1; }
        set { PlayerPrefs.SetInt("HasRatedUs", value ? 1 : 0); }
    }

    /// <summary>
    /// Tutorial values come back as the stored ints, 0 when unset. MenuScene sets these keys to 1
    /// directly through PlayerPrefs.
    /// </summary>
    public static int getMovementtutorial()
    {
        return PlayerPrefs.GetInt("MovementTutorial");
    }

    public static int getFighttutorial()
    {
        return PlayerPrefs.GetInt("FightTutorial");
    }

    public static int GetFireExtinguisherTutorial()
    {
        return PlayerPrefs.GetInt("FireExtinguisherTutorial");
    }

    public static int getcarttutorial()
    {
        return PlayerPrefs.GetInt("CartTutorial");
    }

    public static int GetGunFireTutorial()
    {
        return PlayerPrefs.GetInt("GunFireTutorial");
    }

    public static bool isFirstLaunch()
    {
        // True while FirstLaunch is unset or 0.
        return PlayerPrefs.GetInt("FirstLaunch") == 0;
    }

    public static void setFirstLaunch()
    {
        PlayerPrefs.SetInt("FirstLaunch", 1);
    }

    public static int getEscapeLevel()
    {
        return PlayerPrefs.GetInt("EscapeLevel");
    }

    /// <summary>
    /// This writes the same EscapeLevel key that getEscapeLevel reads.
    /// </summary>
    public static void setLevelNumber(int level)
    {
        PlayerPrefs.SetInt("EscapeLevel", level);
    }
}
