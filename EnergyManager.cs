/*
 * Energy is worked out lazily from two PlayerPrefs keys, a count and a refill start time stored as
 * UTC ticks. Each read of EnergyValue adds the whole 600 s periods passed since that start, caps
 * the count at 10, and moves the start forward by those periods, so time toward the next unit
 * carries over. UseEnergy starts the clock only when it spends from full. The other readers go
 * through EnergyValue, so they always see the refilled count.
 */
using System;
using UnityEngine;

// Energy to play with: 0 to 10, one unit back every 600 s of real time while below 10, kept in PlayerPrefs.
public static class EnergyManager
{
    public const int MaxEnergy = 10;
    public const float RefillSeconds = 600f;

    // The time from which the next unit's 600 s count.
    static DateTime RefillStart
    {
        // With no time saved, the string "0" gives tick 0, which is the start of year 1.
        get { return new DateTime(long.Parse(PlayerPrefs.GetString("EnergyTime", "0")), DateTimeKind.Utc); }
    }

    public static int EnergyValue
    {
        get
        {
            int energy = PlayerPrefs.GetInt("Energy", MaxEnergy);
            // For example, energy 7 with a start 1500 s ago gives 1500 / 600 = 2.5, truncated to
            // 2. So 9 is saved and the start moves 1200 s ahead, keeping 300 s toward the next
            // unit.
            int refilled = energy < MaxEnergy ? (int)((DateTime.UtcNow - RefillStart).TotalSeconds / RefillSeconds) : 0;
            if (refilled > 0)
                Save(Math.Min(energy + refilled, MaxEnergy), RefillStart.AddSeconds(refilled * RefillSeconds));
            return PlayerPrefs.GetInt("Energy", MaxEnergy);
        }
    }

    public static float EnergyPercentage
    {
        get { return EnergyValue / (float)MaxEnergy; }
    }

    // Seconds until the energy is full again.
    public static float RemainingSeconds
    {
        get
        {
            int energy = EnergyValue;
            if (energy >= MaxEnergy)
                return 0f;
            // For example, energy 8 and 100 s into the current unit gives 2 * 600 - 100 = 1100 s.
            return (MaxEnergy - energy) * RefillSeconds - (float)(DateTime.UtcNow - RefillStart).TotalSeconds;
        }
    }

    public static bool HasEnoughEnergyToPlay()
    {
        return EnergyValue > 0;
    }

    public static void UseEnergy()
    {
        int energy = EnergyValue;
        // Spending from full starts the 600 s clock now, while spending below full keeps the clock
        // that is already running. Energy 0 is saved as -1; HasEnoughEnergyToPlay tests for more
        // than zero.
        Save(energy - 1, energy == MaxEnergy ? DateTime.UtcNow : RefillStart);
    }

    public static void FillEnergy()
    {
        Save(MaxEnergy, DateTime.UtcNow);
    }

    static void Save(int energy, DateTime refillStart)
    {
        PlayerPrefs.SetInt("Energy", energy);
        PlayerPrefs.SetString("EnergyTime", refillStart.Ticks.ToString());
    }
}
