/*
 * Drives the level through Program's Load and Run, a line of input at a time, and checks the text
 * State returns or the objects' transforms. Every test loads its scene first, because the engine's
 * objects and the input are static and shared across tests.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Program;

// Plays the level as the host joins it, a line of input at a time.
public class GameTests
{
    /// <summary>
    /// One frame runs Start on every script, lets gravity settle the bodies and releases any mouse
    /// held from an earlier test.
    /// </summary>
    static string Level()
    {
        Load(1);
        return Run("1");
    }

    static Transform Find(string name) => GameObject.Find(name).transform;
    static float Head() => Find("Head").GetComponent<SkeletonAnimation>().Skeleton.FindBone("bone").Rotation;

    [Fact]
    public void PlayLoadsTheLevel()
    {
        Load(0);
        Assert.StartsWith("scene 1 |", Run("play"));
    }

    [Fact]
    public void KeysWalkAndTurn()
    {
        Level();
        Assert.Contains("v 3.00,0.00 facing right", Run("d"));
        Assert.Contains("v -3.00,0.00 facing left", Run("a"));
        Assert.Contains("v 0.00,0.00 facing left", Run("1"));
    }

    [Fact]
    public void JumpPushesOnlyFromTheGround()
    {
        Level();
        // Mass 1 and jumpForce 300 match a first frame of 300 × 0.02 - 9.81 × 0.02 = 5.80; the
        // next line's 5.61 is that less one more gravity step, so there is no push in the air.
        Assert.Contains("v 0.00,5.80", Run("w"));
        Assert.Contains("v 0.00,5.61", Run("w"));
    }

    [Fact]
    public void AnimatorFollowsTheMovement()
    {
        Level();
        Assert.Contains("airVelocity 0 running True onGround True jumping False", Run("d"));
        Assert.Contains("running False onGround True jumping True", Run("w"));
        Assert.Contains("running False onGround False jumping False", Run("5"));
    }

    [Fact]
    public void CameraFollowsTheLizard()
    {
        Level();
        Run("50 d");
        Assert.InRange(Find("Main Camera").position.x, 0.5f, Find("Lizard").position.x - 0.5f);
    }

    [Fact]
    public void HeadTurnsWithTheMouseAndTheFacing()
    {
        Level();
        Run("at 700 500");
        float left = Head();
        Run("d");
        Assert.NotEqual(0, left);
        Assert.Equal(-left - 120, Head(), 0.5);
    }

    [Fact]
    public void JawOpensWhileHeldAndPicksOnlyAPieceInIt()
    {
        Level();
        Run("d");
        // After "d" the negative x scale puts Head and Jaw on the lizard's right, away from
        // Hedge1; "a" turns them back over it.
        Assert.Contains("jaw 30.0 | holds nothing sound False", Run("mouse"));
        Assert.Contains("jaw 0.0 | holds nothing", Run("1"));
        Run("a");
        Assert.Contains("jaw 30.0 | holds Hedge1 sound True", Run("mouse"));
        Assert.Contains("jaw 30.0 | holds Hedge1", Run("1"));
    }

    [Fact]
    public void ClickWhileHoldingDropsThePiece()
    {
        Level();
        // The "1" between releases the mouse, so the second "mouse" is a fresh click.
        Run("mouse");
        Run("1");
        Assert.Contains("holds nothing", Run("mouse"));
        Assert.Equal(Find("HedgeGroup"), Find("Hedge1").parent);
        Assert.True(Find("Hedge1").GetComponent<Rigidbody2D>().simulated);
    }

    [Fact]
    public void PieceIsPlacedOnlyInItsOwnGoal()
    {
        Level();
        // Hedge2 is set over Goal3, the wrong goal, to show it is left alone.
        Find("Hedge2").position = new Vector3(Find("Goal3").position.x, 1.5f, 0);
        // 18 frames at speed 3 carry the lizard 1.08 right, bringing its mirrored jaw to about x
        // 1.98, over Goal1 at 2.0.
        foreach (var line in new[] { "mouse", "18 d", "1", "mouse" }) Run(line);
        Assert.Contains("| 1/7 ", Run("50"));
        Assert.Equal("2.00,0.20,90", $"{Find("Hedge1").position.x:F2},{Find("Hedge1").position.y:F2},{Find("Hedge1").rotation.eulerAngles.z}");
        Assert.Equal(Find("HedgeGroup"), Find("Hedge2").parent);
    }

    [Fact]
    public void SeventhPieceLoadsTheEndScene()
    {
        Assert.Contains("| 0/7 ", Level());
        for (int i = 1; i <= 7; i++)
        {
            Find("Hedge" + i).position = new Vector3(Find("Goal" + i).position.x, 1.5f, 0);
            Assert.Contains(i < 7 ? $"| {i}/7 " : "scene 3", Run("30"));
        }
    }

    [Fact]
    public void TimerCountsWholeSeconds()
    {
        Level();
        // Level's frame plus 75 make 76 frames of 0.02 s, 1.52 s, shown as 1; 50 more give 2.52 s,
        // shown as 2.
        Assert.EndsWith("/7 1", Run("75"));
        Assert.EndsWith("/7 2", Run("50"));
    }
}
