/*
 * These tests drive a level through the shared helpers (Begin, Touch, Drag and Run) and check how
 * the ball reacts to what it touches. They cover colour pickup, death by a wall or an enemy, the
 * delayed fail or revive screen, the saved best progress and the reset on revive. Every test
 * starts from fresh prefs and screens. Outcomes are read from the events collected in heard, from
 * the sound play counts and from the scene's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>TriggerBall and MoveScript together: colour tiles, death, the fail screens and revive.</summary>
public class BallTests : GameTest
{
    /// <summary>
    /// Checks that the first three children of posui all carry a texture with this name. Because of
    /// the ?. operator, passing null asserts that the children have no texture at all.
    /// </summary>
    private void AssertShards(string texture)
    {
        foreach (Transform piece in new[] { 0, 1, 2 }.Select(i => ball.transform.Find("posui").GetChild(i)))
        {
            Assert.Equal(texture, piece.GetComponent<MeshRenderer>().material.mainTexture?.name);
        }
    }

    [Fact]
    public void AColourTileColoursTheBallItsShardsAndItsTrail()
    {
        Begin();
        // The colour effect child starts inactive, so the later check shows that the pickup turned
        // it on.
        Assert.False(ball.transform.Find("color2(Clone)").gameObject.activeSelf);
        // Steering 150 px left for a second and then running two more seconds takes the ball
        // across level 1's color2 tile.
        LevelScene.Drag(LevelScene.CentreX - 150, LevelScene.CentreY, 1);
        LevelScene.Run(2);
        Assert.Equal("color2", ball.GetComponent<TriggerBall>().colorTag);
        AssertShards("color2");
        Assert.True(ball.transform.Find("color2(Clone)").gameObject.activeSelf);
        Assert.False(ball.transform.Find("color3(Clone)").gameObject.activeSelf);
        Assert.Equal(1, Plays("AudioColor"));

        // Touch places an object by name only, so a colour tile is recognised by its name. After
        // color4 and then color2, only the latest colour's effect stays active.
        Touch("color4");
        Touch("color2");
        Assert.True(ball.transform.Find("color2(Clone)").gameObject.activeSelf);
        Assert.False(ball.transform.Find("color4(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void TheWallOfAnotherColourSmashesTheBallAndTheFailScreenFollows()
    {
        Begin();
        // The first drag picks up color2. The drag back to the right then runs the ball into a
        // wall of a different colour.
        LevelScene.Drag(LevelScene.CentreX - 150, LevelScene.CentreY, 1);
        LevelScene.Run(2.5f);
        LevelScene.Drag(LevelScene.CentreX + 150, LevelScene.CentreY, 1);
        LevelScene.Run(2);
        // Death sends showFightAnimation once, turns off the trails and plays posui's play clip
        // and the smash sound.
        Assert.Single(heard["showFightAnimation"]);
        Assert.True(GameObject.Find("Camera Parent/Main Camera").GetComponent<Animator>().enabled);
        Assert.False(ball.transform.Find("Trails").gameObject.activeSelf);
        Assert.True(ball.transform.Find("posui").GetComponent<Animation>().IsPlaying("play"));
        Assert.Equal(1, Plays("AudioSmash"));
        Assert.InRange(SaveBallAudio.delaTime.TotalMinutes, 0, 1);
        // The fail screen is not sent at the moment of death but one second later.
        Assert.Empty(heard["ShowFail"]);

        LevelScene.Run(1);
        Assert.Single(heard["ShowFail"]);
        Assert.Empty(heard["ShowReLive"]);
        // With no revive ad available, the death saves the current progress as Level1Per. Here
        // that is 60 to 75 percent of the way.
        Assert.Equal(Progress, PlayerPrefs.GetInt("Level1Per"));
        Assert.InRange(Progress, 60, 75);
    }

    [Fact]
    public void AnEnemyKillsAndASecondGameOverDoesNothing()
    {
        Begin();
        // An Enemy tag kills the ball while it is still uncoloured, so it needs no colour.
        Touch("Spike", "Enemy");
        Assert.Single(heard["showFightAnimation"]);
        // After a GameOver event, a second enemy touch sends no further event and plays no further
        // smash sound.
        EventManager.GetInstance.DispatchEvent("GameOver", null);
        Touch("Spike", "Enemy");
        Assert.Single(heard["showFightAnimation"]);
        Assert.Equal(1, Plays("AudioSmash"));
    }

    [Fact]
    public void AnotherColourKillsOnlyTheColouredBallAndSomeNamesNever()
    {
        Begin();
        // An uncoloured ball survives a color3 object, and a color4 ball survives a color4 object.
        // The listed names never kill, whatever their tag. Only then does a color3 object kill the
        // color4 ball.
        Touch("Rock", "color3");
        Touch("color4");
        Touch("Stone", "color4");
        foreach (string name in new[] { "Finish", "finish", "line", "Quad", "Platfrom" })
        {
            Touch(name, "color3");
        }
        Assert.Empty(heard["showFightAnimation"]);
        Touch("Rock", "color3");
        Assert.Single(heard["showFightAnimation"]);
    }

    [Fact]
    public void TheReviveScreenIsOfferedWithTheProgressWhenItsAdIsThere()
    {
        // With this name in adArr, a death offers the revive screen instead of the fail screen.
        UIManager.adArr.Add("level_fail_mfzs");
        Begin();
        LevelScene.Run(1);
        Touch("Spike", "Enemy");
        LevelScene.Run(1.1f);
        Assert.Empty(heard["ShowFail"]);
        // Assert.Single returns the only payload, which must equal the progress at death.
        Assert.Equal(Progress, Assert.Single(heard["ShowReLive"]));
    }

    [Fact]
    public void TheBestProgressIsKeptOnlyWhenHigherAndAtMost100()
    {
        PlayerPrefs.SetInt("Level1Per", 50);
        Begin();
        Touch("Spike", "Enemy");
        LevelScene.Run(1.1f);
        // A saved best of 50 is not overwritten by a death at lower progress.
        Assert.Equal(50, PlayerPrefs.GetInt("Level1Per"));

        // Begin reloads the level, but the prefs survive, so the best is still 50 here.
        Begin();
        RunTo(97);
        Touch("Spike", "Enemy");
        LevelScene.Run(1.1f);
        Assert.True(Progress > 100);
        // Progress taken from the ball's z has passed 100, but the stored best is capped at 100.
        Assert.Equal(100, PlayerPrefs.GetInt("Level1Per"));
    }

    [Fact]
    public void ReviveGoesBackToTheStartAndALaterDeathIsHandledAgain()
    {
        Begin();
        // Moving the ball and colouring it first makes every part of the revive reset visible.
        LevelScene.Drag(LevelScene.CentreX + 50, LevelScene.CentreY + 50, 0.2f);
        Touch("color4");
        Touch("Spike", "Enemy");
        LevelScene.Run(1.1f);
        EventManager.GetInstance.DispatchEvent("onReLive", null);
        // Revive puts the player back at the unstarted start z, the ball at the local origin and
        // the camera parent at its start z. It also clears the colour and shard textures, turns
        // the trails back on and plays posui's stop clip.
        Assert.Equal(-21.7f, player.transform.localPosition.z);
        Assert.Equal(new Vector3(0, 0, 0), ball.transform.localPosition);
        Assert.Equal(-32.57f, GameObject.Find("Camera Parent").transform.localPosition.z);
        Assert.Equal("color0", ball.GetComponent<TriggerBall>().colorTag);
        AssertShards(null);
        Assert.True(ball.transform.Find("Trails").gameObject.activeSelf);
        Assert.True(ball.transform.Find("posui").GetComponent<Animation>().IsPlaying("stop"));

        LevelScene.Run(0.5f);
        // The player moves forward again within half a second after the revive.
        Assert.True(player.transform.position.z > -21.7f);
        // The colour reset means a color3 object no longer kills. An enemy still does, so death
        // handling works again after revive.
        Touch("Rock", "color3");
        Assert.Single(heard["showFightAnimation"]);
        Touch("Spike", "Enemy");
        Assert.Equal(2, heard["showFightAnimation"].Count);
    }
}
