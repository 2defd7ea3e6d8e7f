using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Drives the example's host as a user would, one typed command at a time.</summary>
public static class Game
{
    /// <summary>A fresh game at Title, with repeatable randomness.</summary>
    public static void Start(int seed = 1)
    {
        // The game's statics, as a new process has them.
        EquipSelect.initialEquipment = null;
        GameManager.difficult = GameManager.Difficult.easy;
        GameManager.gameOverFlg = false;
        GameManager.displayTutorialFlg = false;
        GameManager.count = 0;
        GameManager.Survival = false;
        Player.RandomState.power = 0;
        Player.RandomState.attackSpeed = 0;
        Scenes.Setup();
        UnityEngine.Random.InitState(seed);
        Shell.Start();
    }

    /// <summary>Runs the commands; returns what the last one printed.</summary>
    public static string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines)
        {
            output = new StringWriter();
            Shell.Execute(line, output);
        }
        return output.ToString();
    }

    /// <summary>From Title through Select, with the difficulty's equipment, into the scene.</summary>
    public static void Enter(string difficulty = "Hard", string scene = "toBataScene")
    {
        Start();
        Do("click Fire1", "wait 2", "send Canvas Select" + difficulty + "Equip", "send Canvas " + scene, "wait 2");
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Find(string name) => Shell.Find(name);
    public static T Get<T>(string name) where T : class => Shell.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static GameObject[] All(string name) => Host.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).ToArray();
    public static PlayerItemBox Hand => Get<PlayerItemBox>("Player");
    public static System.Collections.Generic.List<string> Played(string source = "Sound") => Get<AudioSource>(source).played;

    public static void SetField(object script, string name, object value) =>
        script.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>A private field of a script, for the rules that the screen does not show.</summary>
    public static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(script);
}
