/// <summary>
/// A static holder for a test-mode flag and the current LevelData, shared across scenes.
/// </summary>
public static class LMC
{
    public static bool isTestMode;
    public static LevelData currentLevelData;
}
