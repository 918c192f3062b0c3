/*
 * Loads scene 2 and drives its LevelSwitchHandler directly. The tests cover where the player
 * starts for each mission type and data source, how startMovement returns the player there, and
 * what level completion and its continue message change. Load resets Constants, but not the LMC
 * statics, so the test that changes those restores isTestMode itself.
 */
using UnityEngine;
using Xunit;

public class LevelSwitchTests
{
    static LevelSwitchHandler Load()
    {
        Constants.reset();
        Host.Load(2);
        return Object.FindObjectOfType<LevelSwitchHandler>();
    }

    [Fact]
    public void StartingPositionFollowsTheMissionType()
    {
        var levels = Load();
        // In test mode the handler is expected to work on the very LevelData object held in
        // LMC.currentLevelData.
        Assert.Same(levels.lvlData, LMC.currentLevelData);
        levels.setStartingPosition();
        Assert.Equal(new Vector3(-3f, 0f, 3f), levels.player.transform.position);
        Assert.Equal(180f, levels.player.transform.eulerAngles.y, 3);
        // Only the mission type changes, and the start moves to the opposite corner, (3, 0, -3).
        levels.lvlData.missionType = LevelData.MissionType.PointAtoB;
        levels.setStartingPosition();
        Assert.Equal(new Vector3(3f, 0f, -3f), levels.player.transform.position);

        // Outside test mode a fresh LevelData is expected to give (-3, 0, 0); re-enabling the
        // handler with null data must leave it null.
        LMC.isTestMode = false;
        LMC.currentLevelData = new LevelData();
        levels.setStartingPosition();
        Assert.Equal(new Vector3(-3f, 0f, 0f), levels.player.transform.position);
        LMC.currentLevelData = null;
        levels.enabled = false;
        levels.enabled = true;
        Assert.Null(LMC.currentLevelData);
        // isTestMode is static and Load does not reset it, so it is put back for the tests that
        // follow.
        LMC.isTestMode = true;
    }

    [Fact]
    public void StartMovementStartsThePlayerThere()
    {
        var levels = Load();
        levels.setStartingPosition();
        levels.player.transform.position = Vector3.one;
        levels.player.controlScript.enabled = false;
        levels.startMovement();
        Assert.Equal(new Vector3(-3f, 0f, 3f), levels.player.transform.position);
        Assert.True(levels.player.controlScript.enabled);
    }

    [Fact]
    public void LevelCompleteStoresTheLevelAndShowsTheScreen()
    {
        var levels = Load();
        // OnLevelComplete is expected to save this selected level as the escape level.
        Constants.Selected_Level = 7;
        levels.OnLevelComplete();
        Assert.False(levels.player.guns[0].activeSelf);
        Assert.Equal(7, PreferenceManager.getEscapeLevel());
        Assert.False(levels.player.controlScript.enabled);
        Assert.True(levels.hud.levelCompleteScreen.gameObject.activeSelf);
    }

    [Fact]
    public void ContinueResetsAndGivesControlBackUntilDisabled()
    {
        var levels = Load();
        levels.setStartingPosition();
        levels.OnLevelComplete();
        Constants.isladder = true;
        levels.hud.levelCompleteScreen.SendMessage("OnContinueButtonPressed");
        Assert.False(Constants.isladder);
        Assert.False(levels.SADstartingPos[1].gameObject.activeSelf);
        Assert.True(levels.player.controlScript.enabled);

        // Once the handler is disabled, the continue message no longer hands control back.
        levels.enabled = false;
        levels.player.controlScript.enabled = false;
        levels.hud.levelCompleteScreen.SendMessage("OnContinueButtonPressed");
        Assert.False(levels.player.controlScript.enabled);
    }
}
