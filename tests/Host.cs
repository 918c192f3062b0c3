/*
 * Registers the levels, then loads a scene by build index; tests run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
    public static void Load(int level)
    {
        Program.RegisterLevels();
        Application.LoadLevel(level);
    }
}
