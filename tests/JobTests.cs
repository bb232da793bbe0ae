/*
 * Drives the scripts on the stub engine: each test builds a scene with Level.Build, or builds an
 * object by hand after Engine.Clear. It then runs frames with held keys and asserts on positions,
 * velocities, sprites, and which cameras and colliders are on. Scene, time and keys are static in
 * Engine, so the assembly attribute turns off parallel runs that would share them. A frame lasts
 * 0.02 s, so the 0.1 s interval is five frames.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>Walks the player with D or A until it passes x.</summary>
    static void WalkTo(GameObject player, float x)
    {
        // Holds one key every frame and stops on the first frame the player is past x, so it can
        // overshoot by one frame's step.
        KeyCode key = player.transform.position.x < x ? KeyCode.D : KeyCode.A;
        while (player.transform.position.x < x == (key == KeyCode.D)) Engine.Frame(key);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void SpriteAnimationStepsEveryIntervalHoldsOrWraps()
    {
        Engine.Clear();
        var go = new GameObject("anim");
        var rend = go.AddComponent<SpriteRenderer>();
        var anim = go.AddComponent<testAnimationPngs>();
        anim.sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "s" + i }).ToArray();
        anim.changeInterval = 0.1f;
        Level.Run(10);
        Assert.Null(rend.sprite);
        anim.Trigger();
        Level.Run(2);
        Assert.Equal("s0", rend.sprite.name);
        // Five frames of 0.02 s make the 0.1 s interval, so each Run(5) moves one sprite on.
        Level.Run(5);
        Assert.Equal("s1", rend.sprite.name);
        Level.Run(5);
        Assert.Equal("s2", rend.sprite.name);
        // Without looping the animation holds the last sprite; once looping is on, the next step
        // wraps to s0.
        Level.Run(5);
        Assert.Equal("s2", rend.sprite.name);
        anim.looping = true;
        Level.Run(1);
        Assert.Equal("s0", rend.sprite.name);
    }

    [Fact]
    public void WalkMovesAtMoveSpeedFacingTheWay()
    {
        GameObject player = Level.Build("level1");
        var movement = player.GetComponent<PlayerMovement>();
        var body = player.GetComponent<Rigidbody2D>();
        Level.Run(10, KeyCode.D);
        Assert.Equal((5f, 1, 1f), (body.velocity.x, movement.playerState, player.transform.localScale.x));
        Assert.True(player.transform.position.x > 0.8f);
        // With both keys held, state is 0 while velocity.x stays at 5 from the frame before; only
        // holding no keys zeroes it.
        Level.Run(1, KeyCode.A, KeyCode.D);
        Assert.Equal((5f, 0), (body.velocity.x, movement.playerState));
        Level.Run(10, KeyCode.A);
        Assert.Equal((-5f, 1, -1f), (body.velocity.x, movement.playerState, player.transform.localScale.x));
        Level.Run(1);
        Assert.Equal((0f, 0), (body.velocity.x, movement.playerState));
    }

    [Fact]
    public void JumpRisesOnceAndLandsWithMidAirControl()
    {
        GameObject player = Level.Build("level1");
        var body = player.GetComponent<Rigidbody2D>();
        // Exactly 8, because the physics step adds gravity before Update runs.
        Level.Run(1, KeyCode.W);
        Assert.Equal(8f, body.velocity.y);
        Level.Run(20);
        Assert.True(player.transform.position.y > 1);
        // A W pressed in the air does not jump again: 21 frames of gravity at 0.196 each have
        // taken velocity.y from 8 to about 3.9.
        Level.Run(1, KeyCode.W);
        Assert.True(body.velocity.y < 5);
        Level.Run(1, KeyCode.D);
        Assert.InRange(body.velocity.x, 0.1f, 0.3f);
        Level.Run(25, KeyCode.D);
        Assert.Equal(5f, body.velocity.x);
        Assert.True(player.transform.position.y > 1);
        // The 1 by 1 collider lands on the ground's top at -0.5, so y settles at 0.
        Level.Run(100);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void PlayerSpritesFollowPlayerState()
    {
        GameObject player = Level.Build("level1");
        var rend = player.GetComponent<SpriteRenderer>();
        Level.Run(2, KeyCode.D);
        Assert.Equal("walking0", rend.sprite.name);
        Level.Run(10, KeyCode.D);
        Assert.Equal("walking2", rend.sprite.name);
        Level.Run(2);
        Assert.Equal("idle0", rend.sprite.name);
        Level.Run(1, KeyCode.W);
        Level.Run(2);
        Assert.Equal("jumping0", rend.sprite.name);
        Level.Run(20);
        Assert.StartsWith("jumping", rend.sprite.name);
    }

    [Fact]
    public void SNearTheTreeGrowsItAndTurnsItsBranchesOn()
    {
        GameObject player = Level.Build("level1");
        var tree = Find<SpriteRenderer>("Tree");
        // S at x 16 does nothing, while S at 16.4 starts the tree, so the reach lies between the
        // two.
        WalkTo(player, 16);
        Level.Run(1, KeyCode.S);
        Level.Run(10);
        Assert.Null(tree.sprite);
        WalkTo(player, 16.4f);
        Level.Run(1, KeyCode.S);
        Assert.Equal("tree0", tree.sprite.name);
        Assert.False(Find<BoxCollider2D>("Branch 2").enabled);
        // 200 frames are 4 s, enough for the tree to reach tree2 and enable Branches 2 and 3.
        Level.Run(200);
        Assert.Equal("tree2", tree.sprite.name);
        Assert.True(Find<BoxCollider2D>("Branch 2").enabled && Find<BoxCollider2D>("Branch 3").enabled);
        Assert.True(Find<BoxCollider2D>("Branch 1").enabled);
    }

    /// <summary>
    /// The swap point is x 7 in level1 and x 6 in level2; the end is 16.4 and 38. StartCam is live
    /// left of the swap and MainCam, following the player, right of it. The End Barrier turns on
    /// only once the player reaches the end.
    /// </summary>
    [Theory]
    [InlineData("level1", 7, 16.4f)]
    [InlineData("level2", 6, 38)]
    public void LevelCamerasSwapAndTheEndCloses(string scene, float swap, float end)
    {
        GameObject player = Level.Build(scene);
        var startCam = Find<CinemachineVirtualCamera>("StartCam");
        var mainCam = Find<CinemachineVirtualCamera>("MainCam");
        WalkTo(player, swap - 0.3f);
        Assert.Equal((true, false), (startCam.enabled, mainCam.enabled));
        WalkTo(player, swap + 0.05f);
        Assert.Equal((false, true), (startCam.enabled, mainCam.enabled));
        Assert.Same(player.transform, mainCam.Follow);
        WalkTo(player, swap - 0.05f);
        Assert.Equal((true, false), (startCam.enabled, mainCam.enabled));
        WalkTo(player, end - 0.3f);
        Assert.Equal((false, true, false), (startCam.enabled, mainCam.enabled, Find<BoxCollider2D>("End Barrier").enabled));
        WalkTo(player, end);
        Assert.Equal((false, true), (mainCam.enabled, Find<BoxCollider2D>("End Barrier").enabled));
    }

    /// <summary>
    /// The camera stays put until x 8, then leads the player by (x - 8) / 4 * 5, which is 2.5 at x
    /// 10 and 5 at x 13, with y fixed. Walking back to 8 returns it to its start.
    /// </summary>
    [Fact]
    public void FollowCameraKeepsAheadPastEightAndReturns()
    {
        GameObject player = Level.Build("follow");
        Transform camera = Camera.main.transform;
        Vector3 start = camera.position;
        WalkTo(player, 7.95f);
        Assert.Equal(start, camera.position);
        WalkTo(player, 8.05f);
        Assert.Equal(player.transform.position.x + (player.transform.position.x - 8) / 4 * 5, camera.position.x, 4);
        WalkTo(player, 13);
        Assert.Equal(player.transform.position.x + 5, camera.position.x, 4);
        Assert.Equal(start.y, camera.position.y);
        WalkTo(player, 8);
        Assert.Equal(start, camera.position);
    }

    /// <summary>
    /// Past x 8 the camera moves 0.1 per frame from x 0 toward 12 while the brain is off. From
    /// 10.1, another 21 frames reach exactly 12, and then the brain is on.
    /// </summary>
    [Fact]
    public void SlideMovesTheCameraThenTurnsTheBrainOn()
    {
        GameObject player = Level.Build("slide");
        Transform camera = Camera.main.transform;
        var brain = Camera.main.GetComponent<CinemachineBrain>();
        WalkTo(player, 8.05f);
        Assert.Equal(0.1f, camera.position.x, 4);
        Level.Run(100);
        Assert.Equal(10.1f, camera.position.x, 3);
        Assert.False(brain.enabled);
        Level.Run(21);
        Assert.Equal(new Vector3(12f, 3.363937f, -10), camera.position);
        Assert.True(brain.enabled);
    }
}
