using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as `dotnet run --project example` does, with nothing saved, and types a
// player's commands.
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.result = ShowResult.Finished;
        LevelManager.counting = Level1Manager1.counting = 0;
        Console.SetOut(log);
        Program.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Command(command);
    }

    protected static GameObject Obj(string name) => Engine.Live.FirstOrDefault(o => o.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static bool Active(string name) => Obj(name).activeInHierarchy;
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static int Saved(string key) => PlayerPrefs.GetInt(key);

    // The city scene's manager names its methods and keys with Level1.
    protected static string For(int scene, string name) => scene == 4 ? name.Replace("Level", "Level1") : name;

    protected static void Mission(int scene, int level) =>
        Run((scene == 4 ? "City" : "") + "MissionSpecificButtonCode " + level, "wait 0.8");
}
