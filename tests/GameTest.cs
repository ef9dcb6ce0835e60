using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time, each from nothing.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from nothing with the example's project settings; the console is kept.</summary>
public abstract class GameTest
{
    protected readonly StringWriter console = new();

    protected GameTest()
    {
        Engine.Reset();
        Game.Setup();
        Console.SetOut(console);
    }

    /// <summary>One frame loads the scene, the next wakes and starts it.</summary>
    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static GameObject Player => Find("Player");
    protected static MovementPlayer Hero => Player.GetComponent<MovementPlayer>();
    protected static Progress Level => Player.GetComponent<Progress>();
    protected static Slider Bar => Find("Health").GetComponent<Slider>();
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static Vector2 At(GameObject obj) => obj.transform.position;
    protected int Lines(string line) => console.ToString().Split('\n').Count(l => l.Trim() == line);

    protected static GameObject Spawn(GameObject prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);

    /// <summary>A bullet of the player's lands on the target.</summary>
    protected static void Shoot(GameObject target)
    {
        Spawn(Game.bullet, target.transform.position.x, target.transform.position.y);
        Engine.Frame();
    }

    /// <summary>Removes the objects with these tags or names.</summary>
    protected static void Remove(params string[] tagsOrNames)
    {
        foreach (var obj in Engine.Live().Where(g => tagsOrNames.Contains(g.tag) || tagsOrNames.Contains(g.name)).ToList()) UnityEngine.Object.Destroy(obj);
        Engine.Frame();
    }

    protected static void Until(Func<bool> done, float seconds = 10f)
    {
        for (float t = 0f; t < seconds && !done(); t += Time.deltaTime) Engine.Frame();
    }

    /// <summary>When new objects of this name appear over the next seconds.</summary>
    protected static List<float> Appearing(string name, float seconds)
    {
        var (seen, times) = (new HashSet<GameObject>(), new List<float>());
        for (float t = 0f; t < seconds - 1e-4f; t += Time.deltaTime)
        {
            Engine.Frame();
            foreach (var obj in Engine.Live().Where(g => g.name == name))
                if (seen.Add(obj)) times.Add(Time.time);
        }
        return times;
    }

    protected static bool Gone(UnityEngine.Object obj) => obj == null;
}
