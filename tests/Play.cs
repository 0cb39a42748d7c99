/*
 * Test helpers that reset the engine, seed PlayerPrefs, start or drive the program, and capture
 * everything it writes to the console. Home and Game set up the starting state, Run feeds command
 * strings to Program.Run, and the lookup helpers then read scene objects and saved ints. Test
 * parallelization is turned off because every helper works on shared global state: the console
 * writers, PlayerPrefs and the loaded scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program afresh with the given saved settings, and plays commands.</summary>
static class Play
{
    public static string Home(params (string key, object value)[] prefs)
    {
        Engine.Reset();
        foreach ((string key, object value) in prefs)
        {
            // Ints and floats use their typed setters; any other value is cast to string, so a
            // value of another type throws InvalidCastException.
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
        return Output(() => Program.Start(null));
    }

    /// <summary>Home, then straight into the level.</summary>
    public static GameController Game(int level, params (string key, object value)[] prefs)
    {
        Home(prefs);
        // The level is saved before the Game scene loads, and one frame runs before
        // GameController.instance is returned.
        PlayerPrefs.SetInt("CurrentLevel", level);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        return GameController.instance;
    }

    public static string Run(params string[] commands)
    {
        return Output(() => Array.ForEach(commands, Program.Run));
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out, errors = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Errors go to the same writer, so the returned text holds both streams in the order they
        // were written.
        Console.SetError(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so an action that throws does not leave the console redirected
            // for later tests.
            Console.SetOut(console);
            Console.SetError(errors);
        }
        return output.ToString();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameObject Obj(string name) => GameObject.Find(name);

    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static int Int(string key) => PlayerPrefs.GetInt(key);

    /// <summary>Moves the player onto a child of the current level and runs a frame.</summary>
    public static void Touch(string name)
    {
        // currentLevel is one-based, so level 4 reads listLevel[3].
        Transform level = GameController.instance.listLevel[GameController.instance.currentLevel - 1].transform;
        foreach (Transform child in level)
        {
            if (child.name == name)
            {
                // Every child with that name moves the player, so the last match wins; with no
                // match the player stays put but the frame still runs.
                Obj("Player").transform.position = child.position;
            }
        }
        Engine.Frame();
    }
}
