/*
 * These tests check a level's moving parts before and after the run starts. They cover the set-up
 * on load, which taps start the run and when, the speed of the run and its progress reports, the
 * steering limits, and the finish sprint. Screen positions are in pixels passed to LevelScene, and
 * the results are read from transforms, events and prefs.
 */
using UnityEngine;
using Xunit;

/// <summary>MoveScript: set-up, the tap that starts, the run, steering and the finish.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Looked up by name on each access, so it always refers to the camera of the scene currently
    /// loaded.
    /// </summary>
    private Transform CameraParent => GameObject.Find("Camera Parent").transform;

    [Fact]
    public void SetUpLabelsTheLevelDressesTheRoadHidesTheEffectsAndStartsAtOnceWhenAsked()
    {
        // Load picks the scene from the Level pref, so this loads Level3.
        PlayerPrefs.SetInt("Level", 3);
        Load();
        Assert.Equal("关卡3", GameObject.Find("LevelNo").GetComponent<TextMesh>().text);
        string road = GameObject.Find("Level3/Platfrom").GetComponent<MeshRenderer>().material.mainTexture.name;
        Assert.Contains(road, new[] { "road1", "road2", "road3" });
        // For the road1 texture, the camera background is not checked. For the other two, it must
        // be set to some colour.
        if (road != "road1")
        {
            Assert.NotEqual(default(Color), Camera.main.backgroundColor);
        }
        // The effects under the camera and the ball stay hidden until the finish.
        Assert.False(CameraParent.Find("jiesuanlizi(Clone)").gameObject.activeSelf);
        Assert.False(ball.transform.Find("chong(Clone)").gameObject.activeSelf);
        Assert.Empty(heard["GameBegin"]);

        // With beginGame set, loading starts the run at once. It sends GameBegin, clears the flag
        // and stamps CurStartTime with the current time.
        UIManager.beginGame = true;
        Load();
        Assert.Single(heard["GameBegin"]);
        Assert.False(UIManager.beginGame);
        Assert.InRange((System.DateTime.Now - SaveBallAudio.CurStartTime).TotalMinutes, 0, 1);
    }

    [Fact]
    public void ATapStartsTheRunAFifthOfASecondLaterButNotInTheBottomBand()
    {
        Load();
        // With no ad icons, a tap at y = 100 falls in the ignored bottom band and y = 110 does
        // not. The player stays at its start z of -21.7.
        LevelScene.Tap(LevelScene.CentreX, 100);
        LevelScene.Run(0.5f);
        Assert.Empty(heard["GameBegin"]);
        Assert.Equal(-21.7f, player.transform.position.z);

        LevelScene.Tap(LevelScene.CentreX, 110);
        // The run begins between 0.1 s and 0.2 s after an accepted tap.
        LevelScene.Run(0.1f);
        Assert.Empty(heard["GameBegin"]);
        LevelScene.Run(0.1f);
        Assert.Single(heard["GameBegin"]);
    }

    [Fact]
    public void TheBottomBandIsTallerUnderFourAdIcons()
    {
        // With four icons, the ignored band reaches at least y = 200 but stays below y = 240.
        AndroidManager.iconCount = 4;
        Load();
        LevelScene.Tap(LevelScene.CentreX, 200);
        LevelScene.Run(0.5f);
        Assert.Empty(heard["GameBegin"]);
        LevelScene.Tap(LevelScene.CentreX, 240);
        LevelScene.Run(0.5f);
        Assert.Single(heard["GameBegin"]);
    }

    [Fact]
    public void TheRunMovesThePlayerAndTheCameraAndReportsProgress()
    {
        Begin();
        float playerZ = player.transform.position.z, cameraZ = CameraParent.position.z;
        LevelScene.Run(1);
        // The player and the camera both advance 0.07 per frame. At 60 frames per second, that is
        // 4.2 units in one second.
        Assert.Equal(playerZ + 60 * 0.07f, player.transform.position.z, 0.01);
        Assert.Equal(cameraZ + 60 * 0.07f, CameraParent.position.z, 0.01);
        // The last GamePer report may trail the computed progress by one percent. After one second
        // of running, the progress is 10.
        Assert.InRange((int)heard["GamePer"][^1], Progress - 1, Progress);
        Assert.Equal(10, Progress);
    }

    [Fact]
    public void TheBallFollowsTheFingerSidewaysAndAtOneAndAHalfTimesForwardWhileHeld()
    {
        Begin();
        // Dragging 100 px sideways moves the ball 2 units, or 50 px per unit. Dragging 50 px
        // forward moves it 1.5 units, one and a half times the sideways rate.
        LevelScene.Drag(LevelScene.CentreX + 100, LevelScene.CentreY + 50, 0.5f);
        Assert.Equal(2, ball.transform.localPosition.x, 0.001);
        Assert.Equal(1.5f, ball.transform.localPosition.z, 0.001);

        // After the finger is lifted, a new drag starts from a new anchor, so moving back to the
        // centre leaves x at 2.
        Input.Release();
        LevelScene.Run(1 / 60f);
        LevelScene.Drag(LevelScene.CentreX, LevelScene.CentreY, 0.2f);
        Assert.Equal(2, ball.transform.localPosition.x, 0.001);
    }

    [Fact]
    public void SteeringIsKeptOnTheRoadAndAClampReAnchorsTheDrag()
    {
        Begin();
        // Dragging to the screen's lower edge stops the ball at local z = -2.
        LevelScene.Drag(LevelScene.CentreX, 0, 0.5f);
        Assert.Equal(-2, ball.transform.localPosition.z, 0.001);
        LevelScene.Drag(640, 0, 0.5f);
        // The right limit depends on z. At z = -2 it is 4.3 − 2·0.65/4.5 ≈ 4.011.
        Assert.Equal(4.3f - 2 * 0.65f / 4.5f, ball.transform.localPosition.x, 0.001);
        LevelScene.Drag(640, 1136, 0.5f);
        // The forward limit is z = 22.82.
        Assert.Equal(22.82f, ball.transform.localPosition.z, 0.001);
        LevelScene.Drag(590, 1136, 0.2f);
        // A 50 px move back from the clamped point shifts x by exactly 1 unit, to ≈ 3.011. The
        // overshoot past the limit is dropped and not owed back.
        Assert.Equal(4.3f - 2 * 0.65f / 4.5f - 1, ball.transform.localPosition.x, 0.001);
        LevelScene.Drag(0, 1136, 0.5f);
        // The left limit is a flat -4.5.
        Assert.Equal(-4.5f, ball.transform.localPosition.x, 0.001);
    }

    [Fact]
    public void AtTheFinishTheNextLevelIsSavedTheSprintBeginsAndThePlayerRunsOnAfterTheCamera()
    {
        Begin();
        RunTo(100);
        // Reaching 100 percent saves the next level, 2, and shows both effects.
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.True(CameraParent.Find("jiesuanlizi(Clone)").gameObject.activeSelf);
        Assert.True(ball.transform.Find("chong(Clone)").gameObject.activeSelf);
        Assert.InRange(SaveBallAudio.delaTime.TotalMinutes, 0, 1);
        float z = player.transform.position.z;
        LevelScene.Run(1 / 60f);
        // During the sprint, the player moves 0.3 per frame instead of 0.07.
        Assert.Equal(z + 0.3f, player.transform.position.z, 0.001);

        LevelScene.Run(1.6f);
        float cameraZ = CameraParent.position.z, playerZ = player.transform.position.z;
        LevelScene.Run(1);
        // After the sprint has gone on a while, the camera stops, but the player keeps running at
        // more than 10 units per second.
        Assert.Equal(cameraZ, CameraParent.position.z);
        Assert.True(player.transform.position.z > playerZ + 10);
        LevelScene.Run(1.5f);
        playerZ = player.transform.position.z;
        LevelScene.Run(0.5f);
        // The player stops in the end. The speed sound has played once, and the level was advanced
        // only once.
        Assert.Equal(playerZ, player.transform.position.z);
        Assert.Equal(1, Plays("AudioSpeed"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void TheLastLevelSavesNoHigherLevel()
    {
        PlayerPrefs.SetInt("Level", FightUI.maxLevel);
        Begin();
        RunTo(100);
        // At maxLevel, the Level pref is not raised.
        Assert.Equal(FightUI.maxLevel, PlayerPrefs.GetInt("Level"));
    }
}
