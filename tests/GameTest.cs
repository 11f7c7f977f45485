using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the host's scenes as the start does, each test with its own PlayerPrefs file, and
// collects what the engine prints.
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        Engine.Reset();
        UnityEngine.Random.seed = 7;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Engine.Output = output;
        Scenes.Register();
    }

    public void Dispose()
    {
        Engine.Output = Console.Out;
        File.Delete(prefs);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected string Screen()
    {
        Printed();
        Do("screen");
        return Printed();
    }

    protected static void Menu()
    {
        Engine.LoadScene(Scenes.Game);
        Engine.Step();
    }

    protected static void NewGame()
    {
        Menu();
        Do("tap new-game.png");
    }

    protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    protected static GameMechanic Mechanic { get { return Find<GameMechanic>("GameController"); } }
    protected static UIBuild UIBuild { get { return Find<UIBuild>("UIManager"); } }
    protected static GameObject Ship { get { return GameObject.FindGameObjectWithTag("Player"); } }
    protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    // A large asteroid held still at that distance ahead of the ship.
    protected static GameObject StillAsteroid(float ahead)
    {
        GameObject asteroid = Mechanic._asteroidsInPlay[0].gameObject;
        asteroid.GetComponent<Asteroid>().enabled = false;
        asteroid.transform.position = Ship.transform.position + Ship.transform.forward * ahead;
        return asteroid;
    }

    protected static Transform Spawn(GameObject prefab, Vector3 at)
    {
        return PoolManager.Pools["GameController"].Spawn(prefab.transform, at, Quaternion.identity);
    }

    // An alien shot fired at the ship from a little way ahead of it.
    protected static void ShootShip()
    {
        Transform ship = Ship.transform;
        Find<Projectiles>("AlienProjectiles").Create(ship.position + ship.forward * 8f, -ship.forward * 40f, 2, 3);
    }
}
