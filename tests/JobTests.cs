/*
 * Drives each game feature through the GameTest helpers. Every fact loads a scene by build index,
 * feeds input or spawns prefabs, and advances the engine frame by frame or for a span of seconds.
 * It then reads back positions, UI text, component fields, console lines and the active scene. The
 * base constructor resets the engine, the settings and the console before each fact, so facts
 * share nothing. Many facts first remove everything tagged Enemy or Spawner so that only the
 * objects they spawn act on the player, and most results are read only after the frame that
 * follows an input or a spawn.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of ../shared/jobs.md, in its order.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuShowsTheScoresQuitsAndPlaysLevel1FromItsDefaults()
    {
        // The first load gives GlobalValues.Instance an object to write to; the second reloads the
        // menu so its score texts show the values just set.
        Load(0);
        (GlobalValues.Instance.highScore, GlobalValues.Instance.lastScore, GlobalValues.Instance.playerDamage) = (7, 3, 50f);
        Load(0);
        Assert.Equal(("7", "3"), (Text("HighScore"), Text("LastScore")));
        bool quit = false;
        // Subscribing before QuitGame lets the flag record that quitting was raised.
        Application.quitting += () => quit = true;
        var menu = Find("MainMenu").GetComponent<MainMenu>();
        menu.QuitGame();
        Assert.True(quit);
        Assert.Equal(1, Lines("Quit"));
        menu.PlayGame();
        // Two frames, as in Load: one switches the scene, the next wakes and starts it.
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, Scene);
        // Although playerDamage was set to 50 above, starting play must bring the static damage
        // back to its default of 1.
        Assert.Equal(1f, MovementPlayer.playerDamage);
    }

    [Fact]
    public void PlayerMovesWithTheAxesAndTurnsTowardTheMouse()
    {
        Load(1);
        Input.SetAxis("Horizontal", 1f);
        Input.mousePosition = new Vector3(800f, 250f, 0f);
        // With Horizontal at 1 for one second the player ends between 4.8 and 5 units to the
        // right, a speed close to 5 units per second, and with this mouse position it faces -90
        // degrees.
        Engine.Run(1f);
        Assert.InRange(Player.transform.position.x, 4.8f, 5f);
        Assert.Equal(0f, Player.transform.position.y, 3);
        Assert.Equal(-90f, Player.GetComponent<Rigidbody2D>().rotation, 3);
    }

    [Fact]
    public void FireShootsTowardTheMouseHoldingRepeatsAtHeldRpmAndOffScreenNothing()
    {
        Load(0);
        Load(1);
        Input.mousePosition = new Vector3(800f, 250f, 0f);
        Engine.Run(0.1f);
        Input.SetButton("Fire1", true);
        Engine.Frame();
        // The first bullet exists on the frame the button goes down and, with the same mouse
        // position, flies at 20 units per second along x.
        var velocity = Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(20f, velocity.x, 3);
        Assert.Equal(0f, velocity.y, 3);
        Engine.Run(0.9f);
        // Three shot sounds within about one second of holding, the first included, pin down the
        // held fire rate.
        Assert.Equal(3, Lines("sound: Shot"));
        Input.SetButton("Fire1", false);
        // At x = 20 the player is out of view, and holding fire for a full second there adds no
        // shot, so the count stays at 3.
        Player.transform.position = new Vector3(20f, 0f, 0f);
        Engine.Frame();
        Input.SetButton("Fire1", true);
        Engine.Run(1f);
        Assert.Equal(3, Lines("sound: Shot"));
    }

    [Fact]
    public void BulletsLeaveAHitEffectForAThirdOfASecondAndVanishOnContactOrOffScreen()
    {
        Load(0);
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        Spawn(Game.bullet, 0f, 0f);
        Engine.Frame();
        // The bullet spawned inside the wall's collider is gone after one frame and leaves a
        // HitEffect in its place.
        Assert.Null(Find("Bullet(Clone)"));
        Assert.NotNull(Find("HitEffect(Clone)"));
        // Alive at 0.32 s and gone by 0.34 s brackets an effect life of a third of a second.
        Engine.Run(0.32f);
        Assert.NotNull(Find("HitEffect(Clone)"));
        Engine.Run(0.02f);
        Assert.Null(Find("HitEffect(Clone)"));
        // Moving at 20 units per second from x = 7.5, the bullet is past x = 9 within 0.1 s and is
        // removed there without leaving an effect.
        Spawn(Game.bullet, 7.5f, 0f).GetComponent<Rigidbody2D>().velocity = new Vector2(20f, 0f);
        Engine.Run(0.1f);
        Assert.Null(Find("Bullet(Clone)"));
        Assert.Null(Find("HitEffect(Clone)"));
    }

    [Fact]
    public void PlayerIsHurtByContactEvery2sAndByEveryBulletAndDiesToTheMenu()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        var chaser = Spawn(Game.chaser, 0f, 0f);
        // Each call moves the chaser away for one frame and back to the origin for the next, so
        // every call is a fresh contact.
        void Touch() { chaser.transform.position = new Vector3(3f, 0f, 0f); Engine.Frame(); chaser.transform.position = default; Engine.Frame(); }
        Touch();
        Touch();
        Spawn(Game.projectile, 0f, 0f);
        Engine.Frame();
        Spawn(Game.projectile, 0f, 0f);
        Engine.Frame();
        // The two touches inside one 2 s window cost one point together and each projectile costs
        // one, giving 97 for both the health and the bar.
        Assert.Equal((97f, 97f), (Hero.currentHealth, Bar.value));
        Engine.Run(2f);
        Touch();
        // Once 2 s have passed, a touch costs one point again: 97 - 1 = 96.
        Assert.Equal(96f, Hero.currentHealth);

        (GlobalValues.Instance.highScore, GlobalValues.Instance.playerDamage) = (5, 40f);
        Hero.AddScore(8);
        // A 500-damage projectile kills the player in one frame.
        Spawn(Game.projectile, 0f, 0f).GetComponent<EnemyDamage>().damage = 500f;
        Engine.Frame();
        // The score of 8 becomes the last score and, beating 5, the high score; health, maximum,
        // damage and score go back to 100, 100, 1 and 0.
        Assert.Equal((8, 8), (GlobalValues.Instance.lastScore, GlobalValues.Instance.highScore));
        Assert.Equal((100f, 100f, 1f, 0), (GlobalValues.Instance.health, GlobalValues.Instance.maxHealth, GlobalValues.Instance.playerDamage, GlobalValues.Instance.score));
        Assert.Equal(1, Lines("transition: Defeat"));
        // The menu loads between 2.9 and 3.1 s after the death.
        Engine.Run(2.9f);
        Assert.Equal(1, Scene);
        Engine.Run(0.2f);
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void PickupsRaiseMaxHealthAndHealOrRaiseDamageAndVanish()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        Input.PressKey(KeyCode.Space);
        Engine.Frame();
        Spawn(Game.healthPickup, 0f, 0f).GetComponent<PickupValue>().healthValue = 20f;
        Spawn(Game.damagePickup, 0f, 0f).GetComponent<PickupValue>().damageValue = 2.5f;
        Engine.Frame();
        // A pickup value of 20 leads to 120 for the health, the bar value and the bar maximum, so
        // the maximum rises and the player is healed up to it.
        Assert.Equal((120f, 120f, 120f), (Hero.currentHealth, Bar.value, Bar.maxValue));
        // The damage pickup adds its 2.5, and the damage reads 3.5.
        Assert.Equal(3.5f, MovementPlayer.playerDamage);
        Engine.Frame();
        // Both pickups are gone one frame after they were collected.
        Assert.Null(Find("HealthPickup(Clone)"));
        Assert.Null(Find("DamagePickup(Clone)"));
    }

    [Fact]
    public void KeysSpaceKAndH()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        foreach (var key in new[] { KeyCode.Space, KeyCode.K })
        {
            Input.PressKey(key);
            Engine.Frame();
        }
        // After Space and K, health and bar read 1 of 1 and the damage reads 90.
        Assert.Equal((1f, 1f, 1f), (Hero.currentHealth, Bar.value, Bar.maxValue));
        Assert.Equal(90f, MovementPlayer.playerDamage);
        Input.PressKey(KeyCode.H);
        Engine.Frame();
        // H brings the health and the bar's value and maximum to 1001.
        Assert.Equal((1001f, 1001f, 1001f), (Hero.currentHealth, Bar.value, Bar.maxValue));
    }

    [Fact]
    public void EnemiesLoseThePlayersDamagePerBulletAndDieWithScoreRemainsAndProgress()
    {
        Load(1);
        var chaser = Spawn(Game.chaser, -2f, 0f);
        // Marking the chaser as a spawner makes its death count down SpawnersLeft, from 2 to 1.
        chaser.GetComponent<EnemyCollision>().isSpawner = true;
        Engine.Frame();
        // At the default damage of 1, the first bullet leaves the chaser alive and the second
        // kills it.
        Shoot(chaser);
        Assert.False(Gone(chaser));
        Shoot(chaser);
        Assert.True(Gone(chaser));
        Assert.Equal(("1", "1"), (Text("Score"), Text("SpawnersLeft")));
        Assert.NotNull(Find("DeathAnimation(Clone)"));
        Assert.NotNull(Find("Blood(Clone)"));
        // Two bullets in one step kill once.
        MovementPlayer.playerDamage = 2f;
        // At damage 2 either bullet is lethal alone; two landing in the same frame must score
        // once, taking the score from 1 to 2.
        var twice = Spawn(Game.chaser, -2f, 0f);
        Spawn(Game.bullet, -2f, 0f);
        Shoot(twice);
        Assert.Equal("2", Text("Score"));
    }

    [Fact]
    public void ChaserWalksStraightAtThePlayer()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        var chaser = Spawn(Game.chaser, 4f, 3f);
        Engine.Run(1f);
        // From (4, 3) the chaser keeps y = 0.75 x, the straight line to the origin, and covers
        // about 1.45 to 1.5 units in one second.
        Assert.InRange(At(chaser).x, 2.8f, 2.85f);
        Assert.Equal(At(chaser).x * 0.75f, At(chaser).y, 4);
    }

    [Fact]
    public void RangedEnemyClosesInHoldsBacksOffAndFiresItsBulletDamageTowardThePlayer()
    {
        Load(1);
        Remove("Enemy", "Spawner");
        var shooter = Spawn(Game.shooter, 7f, 0f);
        shooter.GetComponent<EnemyDamage>().bulletDamage = 4f;
        Engine.Run(0.3f);
        // The shooter closes in from 7, holds still at 4 and backs off from 2.
        Assert.True(At(shooter).x < 7f);
        shooter.transform.position = new Vector3(4f, 0f, 0f);
        Engine.Frame();
        var held = At(shooter);
        Engine.Run(0.1f);
        Assert.Equal(held, At(shooter));
        shooter.transform.position = new Vector3(2f, 0f, 0f);
        Engine.Run(0.1f);
        Assert.True(At(shooter).x > 2f);
        // The test waits up to 10 s for the first projectile and reads it one frame later, when it
        // should carry the bulletDamage of 4 and fly at 10 units per second along -x toward the
        // player.
        Until(() => Find("Projectile(Clone)") != null);
        var projectile = Find("Projectile(Clone)");
        Engine.Frame();
        Assert.Equal(4f, projectile.GetComponent<EnemyDamage>().damage);
        var velocity = projectile.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal((-10f, 0f), (velocity.x, velocity.y));
    }

    [Fact]
    public void TurretFacesThePlayerAndFiresSixShotSalvosEvery6sFrom3s()
    {
        Load(1);
        Remove("Spawner");
        // Expects none in the first 2.9 s, six over the next 6 s and one in the 0.2 s after that:
        // a six-shot salvo from 3 s, with the next one about 6 s later.
        Assert.Empty(Appearing("TurretBullet(Clone)", 2.9f));
        Assert.Equal(6, Appearing("TurretBullet(Clone)", 6f).Count);
        Assert.Single(Appearing("TurretBullet(Clone)", 0.2f));
        var turret = Find("Turret").GetComponent<Rigidbody2D>();
        // Both the rotation and the bullet's x/y ratio are checked against the direction (-6,
        // 3.5).
        Assert.Equal(Mathf.Atan2(3.5f, -6f) * Mathf.Rad2Deg + 180f, turret.rotation, 3);
        var velocity = Find("TurretBullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-6f / 3.5f, velocity.x / velocity.y, 3);
    }

    [Fact]
    public void LichApproachesFreezesAndSummonsAFanOneUnitAheadThenWaits()
    {
        Load(1);
        Remove("Spawner", "Chaser(Clone)", "Shooter(Clone)");
        var lich = Find("Lich");
        (lich.GetComponent<LichMovement>().stoppingDistance, lich.GetComponent<LichMovement>().retreatDistance) = (0f, 0f);
        var start = At(lich);
        Until(() => Find("Chaser(Clone)") != null);
        var at = At(lich);
        // It must have come more than 3 units closer to the origin before the first chaser
        // appears.
        Assert.True(Vector2.Distance(at, default) < Vector2.Distance(start, default) - 3f);
        // ahead is the unit vector from the lich to the origin and side is ahead turned a quarter
        // turn; the fan is the point one unit ahead, then that point minus and plus side, in spawn
        // order.
        var ahead = -at;
        ahead.Normalize();
        var side = new Vector2(ahead.y, -ahead.x);
        var summons = Engine.Live().Where(g => g.name == "Chaser(Clone)").Select(At).ToList();
        Assert.Equal(3, summons.Count);
        foreach (var (expected, actual) in new[] { at + ahead, at + ahead - side, at + ahead + side }.Zip(summons))
            Assert.True(Vector2.Distance(expected, actual) < 1e-4f);
        Engine.Run(0.9f);
        Assert.Equal(at, At(lich));
        // Appearing also counts the three existing chasers on its first frame, so nothing after
        // the first three means no new summons for 8 s.
        Assert.Empty(Appearing("Chaser(Clone)", 8f).Skip(3));
    }

    [Fact]
    public void SpawnerSendsOneEnemyAtATimeWithItsStatsThenDropsAPickupAndGoes()
    {
        Load(1);
        var first = Find("Chaser(Clone)");
        var stats = first.GetComponent<EnemyDamage>();
        // Each chaser sent out carries the spawner's stats: damage 5, bullet damage 2, health 2
        // and score 1.
        Assert.Equal((5f, 2f, 2f, 1), (stats.damage, stats.bulletDamage, stats.health, stats.scoreValue));
        UnityEngine.Object.Destroy(first);
        // The second chaser comes only after the first is destroyed, between 0.9 and 1.1 s later.
        Assert.Empty(Appearing("Chaser(Clone)", 0.9f));
        Until(() => Find("Chaser(Clone)") != null, 0.2f);
        UnityEngine.Object.Destroy(Find("Chaser(Clone)"));
        Engine.Run(0.1f);
        // After its second chaser dies the spawner is gone, SpawnersLeft reads 1, and its health
        // pickup has a health value in 5–25 and a damage value in 1–3.
        Assert.Null(Find("ChaserSpawner"));
        Assert.Equal("1", Text("SpawnersLeft"));
        var pickup = Find("HealthPickup(Clone)").GetComponent<PickupValue>();
        Assert.InRange(pickup.healthValue, 5f, 25f);
        Assert.InRange(pickup.damageValue, 1f, 3f);
    }

    [Fact]
    public void GroupContainerGoesWithItsLastChild()
    {
        Load(1);
        var carrier = Find("Carrier");
        foreach (var child in Engine.Live().Where(g => g.transform.parent == carrier.transform)) UnityEngine.Object.Destroy(child);
        Engine.Frame();
        // The carrier outlives its destroyed children by exactly one frame.
        Assert.False(Gone(carrier));
        Engine.Frame();
        Assert.True(Gone(carrier));
    }

    [Fact]
    public void LevelProgressCallsTheBossOnceThenLoadsTheNextLevelAndEndsInVictory()
    {
        Load(1);
        // The count starts at 2; the first update lowers it and leaves the boss inactive.
        Assert.Equal("2", Text("SpawnersLeft"));
        Level.destroyedSpawnerUpdate();
        Assert.Equal("1", Text("SpawnersLeft"));
        Assert.False(Level.boss.activeSelf);
        Level.destroyedSpawnerUpdate();
        Engine.Run(0.2f);
        Assert.Equal("0", Text("SpawnersLeft"));
        // The second update reaches 0 and, within 0.2 s, exactly one Boss clone exists.
        Assert.Single(Engine.Live(), g => g.name == "Boss(Clone)");
        Hero.AddScore(4);
        Remove("Enemy", "Spawner");
        Engine.Frame();
        // With every enemy and spawner gone after the boss phase, the Start transition plays once,
        // level 2 is active by 1.04 s and the score of 4 carries over.
        Assert.Equal(1, Lines("transition: Start"));
        Engine.Run(1.04f);
        Assert.Equal(2, Scene);
        Assert.Equal("4", Text("Score"));
        Level.destroyedSpawnerUpdate();
        Level.destroyedSpawnerUpdate();
        Engine.Run(0.2f);
        Remove("Enemy", "Spawner");
        Engine.Frame();
        // Clearing level 2 the same way plays Victory, stores 4 as the last score and returns to
        // the menu within 3 s.
        Assert.Equal(1, Lines("transition: Victory"));
        Assert.Equal(4, GlobalValues.Instance.lastScore);
        Engine.Run(3f);
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void EscapeGoesToTheMenuAndBackToTheLastLevel()
    {
        Load(1);
        // Escape in a level leads to the menu within 1.1 s, and Escape in the menu returns to
        // level 1.
        Input.PressKey(KeyCode.Escape);
        Engine.Run(1.1f);
        Assert.Equal(0, Scene);
        Input.PressKey(KeyCode.Escape);
        Engine.Run(1.1f);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void OneGlobalValuesAndOneAudioManagerLastAcrossScenes()
    {
        Load(0);
        var (values, audio) = (GlobalValues.Instance, AudioManager.instance);
        values.highScore = 9;
        audio.PlaySound("Shot");
        audio.PlaySound("Boom");
        Assert.Equal(1, Lines("sound: Shot"));
        // A known sound writes one sound line; an unknown name writes one warning line instead.
        Assert.Equal(1, Lines("warning: Sound mit Namen Boom wurde nicht gefunden"));
        Load(1);
        Load(0);
        // After a round trip through level 1 the same two instances remain, each the only one of
        // its kind, and the high score is kept.
        Assert.Same(values, GlobalValues.Instance);
        Assert.Same(audio, AudioManager.instance);
        Assert.Equal(9, values.highScore);
        Assert.Single(Engine.Live(), g => g.GetComponent<GlobalValues>() != null);
        Assert.Single(Engine.Live(), g => g.GetComponent<AudioManager>() != null);
    }

    [Fact]
    public void BorderWallsSitAlongTheViewAndTheCenterFollowsTheCamera()
    {
        // Calling SceneManager directly, not Load, lets the camera move between the load frame and
        // the frame that wakes the scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Frame();
        Find("Main Camera").transform.position = new Vector3(2f, 1f, 0f);
        Engine.Frame();
        Assert.Equal(new Vector2(2f, 1f), At(Find("Border0")));
        // Each tuple is the wall's index, then its rounded position and size: 18 by 1 at y = ±5
        // and 1 by 12 at x = ±8.
        foreach (var (wall, x, y, width, height) in new[] { (1, 0f, 5f, 18f, 1f), (2, 8f, 0f, 1f, 12f), (3, 0f, -5f, 18f, 1f), (4, -8f, 0f, 1f, 12f) })
        {
            var box = Find("Border" + wall).GetComponent<BoxCollider2D>();
            Assert.True(box.enabled);
            Assert.Equal((x, y, width, height), (MathF.Round(At(box.gameObject).x), MathF.Round(At(box.gameObject).y), MathF.Round(box.size.x), MathF.Round(box.size.y)));
            // Offsets are the positions divided by 16 and 10, so the right wall's x offset is 8 /
            // 16 = 0.5.
            Assert.Equal((x / 16f, y / 10f), (box.offset.x, box.offset.y));
        }
    }

    [Fact]
    public void HealthBarsClampBeforeLoweringTheMaximum()
    {
        var bar = new GameObject("Bars");
        var (health, player) = (bar.AddComponent<HealthBar>(), bar.AddComponent<HealthBarPlayer>());
        (health.health, player.health) = (bar.AddComponent<Slider>(), bar.AddComponent<Slider>());
        foreach (var (setMax, set, slider) in new (Action<float>, Action<float>, Slider)[] { (health.SetMaxHealth, health.SetHealth, health.health), (player.SetMaxHealth, player.SetHealth, player.health) })
        {
            // With 80 of 100, lowering the maximum to 50 must clamp the value to 50 on both bar
            // types, and a later 30 stays as set.
            setMax(100f);
            set(80f);
            setMax(50f);
            Assert.Equal((50f, 50f), (slider.value, slider.maxValue));
            set(30f);
            Assert.Equal(30f, slider.value);
        }
    }

    [Fact]
    public void LinkVisibilityFlipsItsObjectsOnAwake()
    {
        Load(1);
        Assert.NotNull(Find("Goal"));
        var shown = new GameObject("Shown");
        var link = new GameObject("Link").AddComponent<LinkVisibility>();
        link.visibility = new() { shown, Find("Goal") };
        Engine.Frame();
        // Both listed objects start active, so flipping hides both and Find no longer sees Goal.
        Assert.False(shown.activeSelf);
        Assert.Null(Find("Goal"));
    }
}
