/*
 * Drives the example scene through Game.Run commands and checks positions, Animator flags and
 * spawned clones. The constructor calls Build before each test, so each test starts from a fresh
 * scene. Helpers find instantiated copies by the "(Clone)" suffix the engine adds to their names.
 */
using UnityEngine;
using Xunit;
using static Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Game and Engine keep their state in static fields, which is why the assembly attribute above
/// turns off parallel test runs.
/// </summary>
public class GameTests
{
    public GameTests() => Build();
    static PlayerMovement Moves => Player.GetComponent<PlayerMovement>();
    static Vector3 At(GameObject g) => g.transform.position;
    static GameObject[] Spawned(string name) => Engine.Scene.Where(g => g.name == name + "(Clone)").ToArray();
    static void Play(params string[] lines) => Array.ForEach(lines, line => Run(line));
    /// <summary>
    /// Each pass runs one wait unit, which is two frames. The assert fails a test whose condition
    /// still has not held after 1000 units.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; !done(); i++, Run("wait 1"))
            Assert.True(i < 1000);
    }

    [Fact]
    public void MoveWalksAndStrafesAlongFacing()
    {
        Play("look 10 0", "wait 10", "look 0 0", "move 0 1", "wait 20");
        Assert.True(At(Player).x > 1 && At(Player).z == 0);
        Play("move 1 0", "wait 20");
        Assert.True(At(Player).z < -1);
    }

    [Fact]
    public void LookTurnsUpTo90Degrees()
    {
        Play("look 10 0", "wait 4");
        Assert.Equal(50, Yaw(Player));
        Play("wait 20");
        Assert.Equal(90, Yaw(Player));
    }

    [Fact]
    public void JumpOnlyWhenGroundedAndLandingGrounds()
    {
        Play("jump");
        float rising = Moves.hips.velocity.y;
        Play("jump");
        // The second jump comes in the air, so the player must not be grounded, and upward speed
        // must have dropped below the first reading.
        Assert.True(!Moves.isGrounded && At(Player).y > 0 && Moves.hips.velocity.y < rising);
        Until(() => Moves.isGrounded);
        Play("jump");
        Assert.True(At(Player).y > 0);
    }

    [Fact]
    public void KeyEPicksUpTheItemOnlyInsideItsTrigger()
    {
        Play("key E", "move 0 1");
        Assert.Empty(Moves.IDs);
        // The item's trigger sits at z = 3 with radius 0.5, and the player's collider also has
        // radius 0.5, so they overlap once the player passes z = 2.
        Until(() => At(Player).z > 2);
        Play("key E");
        Assert.Equal(new[] { 1 }, Moves.IDs);
        Assert.Single(Spawned("Normis"));
        Assert.DoesNotContain(Item, Engine.Scene);
    }

    [Fact]
    public void EnemyRunsToThePlayerThenSwingsOncePerAttackSpeed()
    {
        Assert.True(Is(Enemy, "isRun"));
        Until(() => Is(Enemy, "isAttack"));
        Assert.True(At(Enemy).magnitude < 2 && !Is(Enemy, "isRun"));
        Play("wait 11");
        Assert.True(Is(Enemy, "isAttack"));
        Play("wait 1");
        Assert.False(Is(Enemy, "isAttack"));
        Play("wait 1");
        Assert.True(Is(Enemy, "isAttack"));
    }

    [Fact]
    public void GuardPatrolsBetweenItsWaypoints()
    {
        var points = Guard.GetComponent<NPCmove>().Targets;
        foreach (var point in new[] { points[0], points[1], points[0] })
            Until(() => (point.position - At(Guard)).magnitude < 1.5f);
    }

    [Fact]
    public void LeftClicksSpawnMoveAndDropAUnit()
    {
        // With the camera straight above the origin, "mouse 5 4" aims at the ground point x = 5, z
        // = 4.
        Play("click 0", "mouse 5 4", "mouse 10 10");
        Assert.True(Spawned("Light").Single().activeSelf);
        Play("click 0", "mouse 2 2");
        Assert.Equal(new Vector3(5, 1, 4), At(Spawned("Unit").Single()));
        Assert.False(Spawned("Light").Single().activeSelf);
    }

    [Fact]
    public void RightClickDeletesOnlyAUnit()
    {
        Play("mouse 5 4", "click 0", "click 0", "mouse -3 -3", "click 1");
        Assert.Single(Spawned("Unit"));
        Play("mouse 5 4", "click 1");
        Assert.Empty(Spawned("Unit"));
    }

    [Fact]
    public void OneOfTheTwoBuildingsIsSpawnedAtStart()
    {
        var seen = new HashSet<string>();
        for (int i = 0; i < 40; i++, Build())
            seen.Add(Engine.Scene.Single(g => g.name is "House(Clone)" or "Tower(Clone)").name);
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void LimbCopiesThePlayersTurning()
    {
        Play("look 10 0", "wait 20");
        Assert.Equal(90, Yaw(Limb));
    }
}
