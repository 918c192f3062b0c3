using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void LevelZeroHasAMainCamera()
    {
        Host.Load(0);
        Program.Steps(1);
        Assert.NotNull(Camera.main);
    }
}
