/*
 * Checks the rules the jobs rest on: the ranged enemy's fire modes, how the last spawner and the
 * last enemy keep coming back until the boss phase, when a level may end and that it ends once,
 * the high score rule, repeated lich summons and an outer border wall. Gaps between appearances
 * are floored to a tenth of a second, so frame steps just past an interval still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on and no job's test takes.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void RangedEnemyFiresInSalvosOrContinuouslyAndNotOffScreen()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        var shooter = Spawn(Game.shooter, 4f, 0f).GetComponent<EnemyShooterMovement>();
        // Salvo: 3 shots startTimeShoot / salvoCooldown = 0.5 s apart, then the 2 s cooldown.
        // The gaps between shots, to a tenth of a second below.
        static IEnumerable<float> Gaps(List<float> times) => times.Zip(times.Skip(1), (a, b) => MathF.Floor((b - a) * 10f) / 10f);
        // From x = 4 the first gaps are 0.5, 0.5 and then the 2 s cooldown.
        Assert.Equal(new[] { 0.5f, 0.5f, 2f }, Gaps(Appearing("Projectile(Clone)", 5f)).Take(3));
        UnityEngine.Object.Destroy(shooter.gameObject);
        shooter = Spawn(Game.shooter, 4f, 0f).GetComponent<EnemyShooterMovement>();
        // salvo = 0 switches to continuous fire, one shot per second.
        shooter.salvo = 0;
        Assert.Equal(new[] { 1f, 1f }, Gaps(Appearing("Projectile(Clone)", 4f)).Take(2));
        (shooter.moveSpeed, shooter.transform.position) = (0f, new Vector3(9f, 0f, 0f));
        Assert.Empty(Appearing("Projectile(Clone)", 3f));
    }

    [Fact]
    public void TheLastSpawnerBeforeTheBossPhaseRespawnsOneEnemyAtATime()
    {
        Load(1);
        UnityEngine.Object.Destroy(Find("ShooterSpawner"));
        for (int i = 0; i < 3; i++)
        {
            Until(() => Find("Chaser(Clone)") != null);
            UnityEngine.Object.Destroy(Find("Chaser(Clone)"));
            Engine.Run(0.1f);
            // The lone chaser spawner survives its first two kills and is gone after the third,
            // after which two health pickups lie on the field and the boss exists.
            Assert.Equal(i < 2 ? 1 : 0, Engine.Live().Count(g => g.name == "ChaserSpawner"));
        }
        Assert.Equal(2, Engine.Live().Count(g => g.name == "HealthPickup(Clone)"));
        Assert.NotNull(Find("Boss(Clone)"));
    }

    [Fact]
    public void TheLastEnemyRespawnsAtFullHealthAsProgressUntilTheBossPhase()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        var chaser = Spawn(Game.chaser, 3f, 0f);
        Engine.Frame();
        Shoot(chaser);
        Shoot(chaser);
        // The first two hits would kill it; instead SpawnersLeft drops to 1 and the chaser returns
        // at full health, so a third hit is not lethal either.
        Assert.False(Gone(chaser));
        Assert.Equal("1", Text("SpawnersLeft"));
        Shoot(chaser);
        Assert.False(Gone(chaser));
        Level.destroyedSpawnerUpdate();
        Shoot(chaser);
        // Once the count reaches 0 the next hit kills it for good, and each of its two deaths
        // scored 1.
        Assert.True(Gone(chaser));
        Assert.Equal(("2", "0"), (Text("Score"), Text("SpawnersLeft")));
    }

    [Fact]
    public void LevelEndWaitsForPickupsHappensOnceAndNeedsAPlayerAndALoader()
    {
        Load(1);
        var pickup = Spawn(Game.damagePickup, 5f, 5f);
        Level.destroyedSpawnerUpdate();
        Level.destroyedSpawnerUpdate();
        Engine.Run(0.1f);
        Remove("Enemy", "Spawner");
        Engine.Run(1.5f);
        // A pickup left on the field keeps the level from ending for 1.5 s.
        Assert.Equal((1, 0), (Scene, Lines("transition: Start")));
        UnityEngine.Object.Destroy(pickup);
        Engine.Frame();
        Engine.Frame();
        Level.EndScene(1);
        Level.EndScene(0);
        // After the pickup goes the level ends once; later EndScene calls for either outcome add
        // no transition.
        Assert.Equal((1, 0), (Lines("transition: Start"), Lines("transition: Defeat")));

        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Frame();
        Player.tag = "Untagged";
        Engine.Frame();
        // Without a Player-tagged object, or without an object named LevelLoader, the level goes
        // back to the menu within a frame.
        Assert.Equal(0, Scene);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Frame();
        Find("LevelLoader").name = "Loader";
        Engine.Frame();
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void HighScoreStaysUnlessBeaten()
    {
        Load(1);
        GlobalValues.Instance.highScore = 9;
        Hero.AddScore(3);
        Hero.SafeScore();
        // A score of 3 below the high score of 9 only becomes the last score.
        Assert.Equal((3, 9), (GlobalValues.Instance.lastScore, GlobalValues.Instance.highScore));
    }

    [Fact]
    public void ContinuedSpawnSummonsAgainWhileItsSummonsLive()
    {
        Load(1);
        Remove("Spawner", "Chaser(Clone)", "Shooter(Clone)");
        Find("Lich").GetComponent<LichMovement>().continuedSpawn = true;
        // With continuedSpawn set, six chasers in 10.1 s means two fans of three while the first
        // fan still lives.
        Assert.Equal(6, Appearing("Chaser(Clone)", 10.1f).Count);
    }

    [Fact]
    public void AnOuterWallSitsOneThicknessOutAndOverlapsItsNeighbours()
    {
        Load(0);
        var wall = new GameObject("Outer").AddComponent<BorderScaling>();
        (wall.positioning, wall.outerBorder, wall.thickness) = (2, true, 0.5f);
        wall.gameObject.AddComponent<BoxCollider2D>();
        Engine.Frame();
        var box = wall.GetComponent<BoxCollider2D>();
        // Positioning 2 is the wall at x = 8; as an outer wall 0.5 thick it sits 0.5 further out
        // at 8.5, with offset 0.25 and height 12.
        Assert.Equal((8.5f, 0.25f, 0.5f, 12f), (wall.transform.position.x, box.offset.x, box.size.x, box.size.y));
    }
}
