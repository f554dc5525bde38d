/*
 * These tests attach MoveCube to boxes with a kinematic Rigidbody and follow them frame by frame.
 * The boxes move out and back for Distance units at Speed units per second with an ease, or spin.
 * A hit from anything other than a Platfrom object turns the Rigidbody non-kinematic. Level 1's
 * own Cube is checked as well.
 */
using UnityEngine;
using Xunit;

/// <summary>MoveCube: the to-and-fro moves, the spin and the hand-over to physics.</summary>
public class MoveCubeTests : GameTest
{
    /// <summary>
    /// Builds a block that goes 2 units at 1 unit per second, so one pass takes 2 seconds. The
    /// Rigidbody is kinematic until something hits it.
    /// </summary>
    private GameObject Block(RoataionTypeOne type, float x, EaseType ease = EaseType.Linear)
    {
        GameObject block = LevelScene.Place(null, "Block", x, 0, 0, 1, 1, 1);
        block.AddComponent<Rigidbody>().isKinematic = true;
        MoveCube cube = block.AddComponent<MoveCube>();
        cube.Type = type;
        cube.EaseType = ease;
        cube.Distance = 2;
        cube.Speed = 1;
        return block;
    }

    [Theory]
    [InlineData(RoataionTypeOne.MoveLeft, -2, 0)]
    [InlineData(RoataionTypeOne.MoveRight, 2, 0)]
    [InlineData(RoataionTypeOne.MoveLeftUp, -2, 2)]
    [InlineData(RoataionTypeOne.MoveRightUp, 2, 2)]
    public void ABlockGoesOutWithItsEaseAndBackForEver(RoataionTypeOne type, float dx, float dz)
    {
        Load();
        Transform block = Block(type, 20, EaseType.EaseIn).transform;
        // The extra frame lets the block start before the timed runs.
        LevelScene.Run(1 / 60f);
        LevelScene.Run(1);
        // With EaseIn, halfway through the 2 s pass the block is at a quarter of the distance. For
        // example, 2·(0.5)² = 0.5, which is dx/4.
        Assert.Equal(20 + dx / 4, block.position.x, 0.05);
        LevelScene.Run(1);
        Assert.Equal(20 + dx, block.position.x, 0.05);
        Assert.Equal(dz, block.position.z, 0.05);
        LevelScene.Run(2);
        // The return pass also takes 2 seconds, and the cycle then starts again.
        Assert.Equal(20, block.position.x, 0.05);
        LevelScene.Run(1);
        Assert.Equal(20 + dx / 4, block.position.x, 0.05);
    }

    [Fact]
    public void AMoveLeftRightBlockGoesToTheOtherSideOnItsSecondPass()
    {
        Load();
        Transform block = GameObject.Find("Cube").transform;
        LevelScene.Run(1);
        // Level 1's Cube is at x = 6 after 1 s, at 8 after 3 s and back at 6 after 5 s.
        Assert.Equal(6, block.position.x, 0.1);
        LevelScene.Run(2);
        Assert.Equal(8, block.position.x, 0.1);
        LevelScene.Run(2);
        Assert.Equal(6, block.position.x, 0.1);
    }

    [Fact]
    public void ARotateBlockSpinsAndAnyHitButThePlatformHandsABlockToPhysics()
    {
        Load();
        GameObject spinner = Block(RoataionTypeOne.Rotate, 20);
        GameObject mover = Block(RoataionTypeOne.MoveLeft, 30);
        GameObject drifter = Block(RoataionTypeOne.MoveRight, 40);
        spinner.GetComponent<MoveCube>().Speed = 3;
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame(1 / 60f);
        }
        // At Speed 3 the spinner turns 3 degrees per frame, so 10 frames make 30 degrees.
        Assert.Equal(30, spinner.transform.eulerAngles.y);

        LevelScene.Place(null, "Platfrom", mover.transform.position.x, 0, 0, 1, 1, 1);
        LevelScene.Run(0.5f);
        // Touching a Platfrom object leaves the block under MoveCube's control.
        Assert.True(mover.GetComponent<Rigidbody>().isKinematic);
        LevelScene.Place(null, "Rock", mover.transform.position.x, 0, 0, 1, 1, 1);
        LevelScene.Place(null, "Rock", 20, 0, 0, 1, 1, 1);
        LevelScene.Place(null, "Ghost", drifter.transform.position.x, 0, 0, 1, 1, 1).GetComponent<Collider>().isTrigger = true;
        LevelScene.Run(1 / 60f);
        float x = mover.transform.position.x;
        LevelScene.Run(0.5f);
        Assert.Equal(x, mover.transform.position.x);
        // The Rock stops the mover where it was, left of 29.5. The spinner is freed by its own
        // Rock. The drifter is freed by an object whose collider is a trigger.
        Assert.True(x < 29.5f);
        Assert.False(mover.GetComponent<Rigidbody>().isKinematic);
        Assert.False(spinner.GetComponent<Rigidbody>().isKinematic);
        Assert.False(drifter.GetComponent<Rigidbody>().isKinematic);
    }
}
