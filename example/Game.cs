// The host's part, done here in place of the Unity editor and player: it makes the build settings'
// scenes in code on the stand-in engine (stubs/UnityEngine), reads typed commands and prints what
// the screen shows. Blank placeholders stand for the art: objects, components and values only.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Layer numbers, used only as keys for the ignored pairs in Setup; pickups sit on layer 0,
    /// which no pair names, so they can touch every layer.
    /// </summary>
    public const int PlayerLayer = 8, PlayerBullets = 9, Enemies = 10, EnemyBullets = 11;
    /// <summary>
    /// Prefabs filled by Setup and read when Level builds its objects, so they stay null until
    /// Setup has run.
    /// </summary>
    public static GameObject bullet, projectile, turretBullet, chaser, shooter, boss, healthPickup, damagePickup;
    static GameObject hitEffect, deathAnimation, blood;
    static readonly string[] shownTags = { "Player", "Enemy", "Spawner", "Bullet", "PickUpHealth", "PickUpDamage" };
    /// <summary>
    /// Set when Application.quitting fires; the input loop in Main stops reading once it is true.
    /// </summary>
    static bool quit;

    /// <summary>The project's settings: build scenes, layers and prefabs.</summary>
    public static void Setup()
    {
        // Build index 0 is the menu, and indices 1 and 2 both call Level, so they build identical
        // scenes.
        Engine.scenes.AddRange(new Action[] { Menu, Level, Level });
        // Each side's bullets pass through their own side and through each other.
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerBullets);
        Physics2D.IgnoreLayerCollision(PlayerBullets, PlayerBullets);
        Physics2D.IgnoreLayerCollision(Enemies, EnemyBullets);
        Physics2D.IgnoreLayerCollision(EnemyBullets, EnemyBullets);
        hitEffect = Engine.Prefab(new GameObject("HitEffect"));
        deathAnimation = Engine.Prefab(new GameObject("DeathAnimation"));
        blood = Engine.Prefab(new GameObject("Blood"));
        bullet = Engine.Prefab(Body("Bullet", "Bullet", PlayerBullets, 0.2f, 0f, 0f));
        bullet.AddComponent<Collision>().hitEffect = hitEffect;
        turretBullet = Engine.Prefab(Body("TurretBullet", "Bullet", EnemyBullets, 0.2f, 0f, 0f));
        turretBullet.AddComponent<EnemyDamage>();
        turretBullet.AddComponent<Collision>().hitEffect = hitEffect;
        // Instantiate copies the turret bullet with its EnemyDamage and Collision. hitEffect lies
        // outside that hierarchy, so the copy still points at the same effect prefab. The copy
        // counts as a live object until Prefab marks it, and its name is reset because Instantiate
        // appends (Clone).
        projectile = Engine.Prefab(UnityEngine.Object.Instantiate(turretBullet, default, default));
        projectile.name = "Projectile";
        projectile.AddComponent<ProjektilMovement>();
        chaser = Engine.Prefab(Chaser("Chaser", 0f, 0f));
        boss = Engine.Prefab(Chaser("Boss", 0f, 0f));
        boss.GetComponent<EnemyDamage>().SetValues(10f, 1f, 10f, 10);
        shooter = Engine.Prefab(Enemy("Shooter", 0f, 0f));
        // enemy refers to the prefab's own Rigidbody2D. Instantiate remaps references inside the
        // copied hierarchy, so each spawned shooter drives its own body.
        var ranged = shooter.AddComponent<EnemyShooterMovement>();
        (ranged.enemy, ranged.projektilPrefab, ranged.moveSpeed, ranged.stoppingDistance, ranged.retreatDistance) = (shooter.GetComponent<Rigidbody2D>(), projectile, 1f, 5f, 3f);
        (ranged.startTimeShoot, ranged.salvo, ranged.salvoCooldown) = (1f, 3, 2f);
        healthPickup = Engine.Prefab(Body("HealthPickup", "PickUpHealth", 0, 0.5f, 0f, 0f));
        healthPickup.AddComponent<PickupValue>();
        damagePickup = Engine.Prefab(Body("DamagePickup", "PickUpDamage", 0, 0.5f, 0f, 0f));
        damagePickup.AddComponent<PickupValue>();
    }

    /// <summary>
    /// Makes a named, tagged object at (x, y) with a Rigidbody2D and a square collider of side
    /// size. It is live at once and stays so unless Prefab is called on it.
    /// </summary>
    static GameObject Body(string name, string tag, int layer, float size, float x, float y)
    {
        var obj = new GameObject(name) { tag = tag, layer = layer };
        obj.transform.position = new Vector3(x, y, 0f);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return obj;
    }

    static GameObject Enemy(string name, float x, float y)
    {
        var enemy = Body(name, "Enemy", Enemies, 0.8f, x, y);
        enemy.AddComponent<EnemyDamage>().health = 2f;
        var collision = enemy.AddComponent<EnemyCollision>();
        (collision.deathAnimation, collision.bloodParticles) = (deathAnimation, blood);
        return enemy;
    }

    static GameObject Chaser(string name, float x, float y)
    {
        var enemy = Enemy(name, x, y);
        var movement = enemy.AddComponent<EnemyMovement>();
        (movement.enemy, movement.moveSpeed) = (enemy.GetComponent<Rigidbody2D>(), 1.5f);
        return enemy;
    }

    /// <summary>
    /// Returns the Text of a new object. An inactive one is left out of Engine.Live, so Show prints
    /// it only after something activates it.
    /// </summary>
    static Text Label(string name, bool active = true)
    {
        var label = new GameObject(name);
        label.SetActive(active);
        return label.AddComponent<Text>();
    }

    static void Common()
    {
        var values = new GameObject("GlobalValues").AddComponent<GlobalValues>();
        (values.health, values.maxHealth, values.playerDamage, values.moveSpeed) = (100f, 100f, 1f, 5f);
        var loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        loader.transistion = loader.gameObject.AddComponent<Animator>();
        // With the default orthographicSize of 5 and 800×500 pixels, the view spans x −8..8 and y
        // −5..5 around the camera at the origin.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        (cam.pixelWidth, cam.pixelHeight) = (800, 500);
    }

    public static void Menu()
    {
        Common();
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new[] { new Sound { name = "Shot", clip = new AudioClip { name = "Shot" }, volume = 1f, pitch = 1f } };
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        (menu.highScore, menu.lastScore) = (Label("HighScore"), Label("LastScore"));
    }

    public static void Level()
    {
        Common();
        // Walls get positioning 0..4. Wall 0 has no BoxCollider2D, and walls 1..4 get one that
        // starts disabled.
        for (int i = 0; i < 5; i++)
        {
            var wall = new GameObject("Border" + i).AddComponent<BorderScaling>();
            wall.positioning = i;
            if (i > 0) wall.gameObject.AddComponent<BoxCollider2D>().enabled = false;
        }
        var marker = new GameObject("BossMarker");
        marker.transform.position = new Vector3(0f, 3.5f, 0f);
        marker.AddComponent<BossSpawnSkript>().enemyPrefab = boss;

        var player = Body("Player", "Player", PlayerLayer, 1f, 0f, 0f);
        // Camera.main finds the camera that Common made earlier in this call, because the previous
        // scene's objects are destroyed before a scene method runs.
        var movement = player.AddComponent<MovementPlayer>();
        (movement.player, movement.cam, movement.scoreField) = (player.GetComponent<Rigidbody2D>(), Camera.main, Label("Score"));
        movement.healthBar = new GameObject("Health").AddComponent<HealthBar>();
        movement.healthBar.health = movement.healthBar.gameObject.AddComponent<Slider>();
        // The fire point is a child 0.7 above the player's centre, so it moves and turns with the
        // player.
        var firePoint = new GameObject("FirePoint");
        firePoint.transform.parent = player.transform;
        firePoint.transform.localPosition = new Vector3(0f, 0.7f, 0f);
        var shooting = player.AddComponent<Shooting>();
        (shooting.firePoint, shooting.bulletPrefab) = (firePoint.transform, bullet);
        var progress = player.AddComponent<Progress>();
        (progress.progressCounter, progress.minSpawnProg, progress.boss) = (Label("SpawnersLeft"), 2, marker);

        // With the camera at the origin, Show places these spawners at pixels 100 400 and 700 400:
        // for x = −6, (−6/8 + 1)/2 × 800 = 100, and for y = 3, (3/5 + 1)/2 × 500 = 400.
        Spawner("ChaserSpawner", chaser, healthPickup, -6f, 3f);
        Spawner("ShooterSpawner", shooter, damagePickup, 6f, 3f);

        var turret = Enemy("Turret", 6f, -3.5f);
        turret.GetComponent<EnemyDamage>().bulletDamage = 2f;
        var turretScript = turret.AddComponent<TurretScript>();
        var barrel = new GameObject("TurretFirePoint");
        barrel.transform.parent = turret.transform;
        // The turret's sprite faces along its local -x axis, so its fire point turns 90 degrees.
        barrel.transform.localPosition = new Vector3(-0.7f, 0f, 0f);
        // Rotation is set in world terms; with the turret unrotated, the local angle stored is
        // also 90.
        barrel.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        (turretScript.damage, turretScript.enemy, turretScript.bulletPrefab, turretScript.mainFirePoint) =
            (turret.GetComponent<EnemyDamage>(), turret.GetComponent<Rigidbody2D>(), turretBullet, barrel.transform);

        var lich = Enemy("Lich", -6f, -3.5f).AddComponent<LichMovement>();
        (lich.moveSpeed, lich.stoppingDistance, lich.retreatDistance, lich.spawn) = (1f, 4f, 2f, chaser);
        (lich.spawnDelay, lich.spawnDuration, lich.moventDuration, lich.spawnNumber) = (4f, 6f, 1f, 3);

        var carrier = new GameObject("Carrier").AddComponent<CarrierScript>();
        carrier.transform.position = new Vector3(-3f, -3f, 0f);
        // Each chaser is made at a world position and then parented. The parent setter keeps that
        // position, so their local offsets from the carrier at (−3, −3) are (−0.5, 0) and (0.5,
        // 0).
        foreach (float x in new[] { -3.5f, -2.5f }) Chaser("Chaser", x, -3f).transform.parent = carrier.transform;

        var goal = Label("Goal", false);
        goal.text = "clear the spawners, then beat the boss";
        new GameObject("LinkVisibility").AddComponent<LinkVisibility>().visibility = new() { goal.gameObject };
    }

    /// <summary>Prints the loaded scene, the texts and bars on screen, and where the tagged objects are in screen pixels.</summary>
    static void Show()
    {
        var live = Engine.Live().ToList();
        // Prints one line: the build index, then each live Text or Slider as name and value, the
        // slider as value/maxValue. An object with both shows only its text.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}" + string.Concat(live.Select(g =>
            g.GetComponent<Text>() is Text text ? $" | {g.name} {text.text}" :
            g.GetComponent<Slider>() is Slider bar ? $" | {g.name} {bar.value}/{bar.maxValue}" : "")));
        var cam = Camera.main;
        foreach (var obj in live.Where(g => cam != null && shownTags.Contains(g.tag)))
        {
            // For example, the player at the origin prints at 400 250, the middle of the 800×500
            // screen.
            var at = cam.WorldToScreenPoint(obj.transform.position);
            Console.WriteLine($"  {obj.tag} {obj.name} at {at.x:0} {at.y:0}");
        }
    }

    /// <summary>
    /// A spawner has no Rigidbody2D or BoxCollider2D, so the engine's physics reports no contacts
    /// for it. Its SpawnSkript gets the enemy and pickup prefabs and maxSpawns 2.
    /// </summary>
    static void Spawner(string name, GameObject enemy, GameObject pickUp, float x, float y)
    {
        var spawner = new GameObject(name) { tag = "Spawner" };
        spawner.transform.position = new Vector3(x, y, 0f);
        spawner.AddComponent<EnemyDamage>().SetValues(5f, 2f, 2f, 1);
        var spawn = spawner.AddComponent<SpawnSkript>();
        (spawn.enemyPrefab, spawn.pickUpPrefab, spawn.maxSpawns) = (enemy, pickUp, 2);
    }

    static void Main()
    {
        Setup();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        // 0.04 s is two frames. The first loads the menu at its end, and the second wakes and
        // starts the menu's scripts, so Show sees the started menu.
        Engine.Run(0.04f);
        Show();
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            // Words are split on spaces with empty ones dropped, so repeated spaces are harmless.
            // An unreadable command prints the usage and skips Show.
            if (Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Show();
            else Console.WriteLine("usage: play | quit | move X Y | aim X Y | fire | hold | release | key Space|K|H|Escape | wait S");
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so 0.5 reads the same under any locale. It rejects NaN
    /// and infinities, which float.TryParse alone accepts.
    /// </summary>
    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);

    /// <summary>Carries out one typed command and lets a frame pass; false if it can't be read.</summary>
    static bool Do(string[] words)
    {
        // MainMenu exists only in the menu scene, so play and quit fall through to the usage
        // elsewhere.
        var menu = GameObject.Find("MainMenu")?.GetComponent<MainMenu>();
        switch (words)
        {
            case ["play"] when menu != null: menu.PlayGame(); break;
            case ["quit"] when menu != null: menu.QuitGame(); break;
            case ["move", var a, var b] when Number(a, out var x) && Number(b, out var y):
                // Axes are clamped to −1..1 and persist until the next move: move 3 -0.5 sets
                // Horizontal 1 and Vertical −0.5.
                Input.SetAxis("Horizontal", Math.Clamp(x, -1f, 1f));
                Input.SetAxis("Vertical", Math.Clamp(y, -1f, 1f));
                break;
            case ["aim", var a, var b] when Number(a, out var x) && Number(b, out var y): Input.mousePosition = new Vector3(x, y, 0f); break;
            // fire spends two frames: one with the button pressed and reported as down, then the
            // frame at the end with it released.
            case ["fire"]: Input.SetButton("Fire1", true); Engine.Frame(); Input.SetButton("Fire1", false); break;
            case ["hold"]: Input.SetButton("Fire1", true); break;
            case ["release"]: Input.SetButton("Fire1", false); break;
            // Names match case-insensitively. The int check rejects numeric text such as 1, which
            // Enum.TryParse would accept.
            case ["key", var name] when Enum.TryParse(name, true, out KeyCode key) && !int.TryParse(name, out _): Input.PressKey(key); break;
            // Runs seconds/0.02 frames, rounded, and returns before the extra frame. wait 1 runs
            // 50 frames, while wait 0.01 rounds 0.5 to even and runs none.
            case ["wait", var a] when Number(a, out var seconds): Engine.Run(seconds); return true;
            default: return false;
        }
        // Every other accepted command lets one frame pass, so scripts react before Show prints.
        Engine.Frame();
        return true;
    }
}
