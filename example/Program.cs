// The start: does the engine's own part. It registers the scenes, loads Home, then reads commands
// from standard input, one a line, and runs one frame after each (README lists the commands).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Start("playerprefs.txt");
        string line;
        // The quit flag is tested before reading, so no further line is read once a command has
        // quit the engine; end of input also ends the loop.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        // Reached both after a quit and when input runs out, so Quit may run after the engine has
        // already quit.
        Engine.Quit();
    }

    /// <summary>Registers the scenes, loads the saved settings (none for null) and Home.</summary>
    public static void Start(string prefsFile)
    {
        SceneManager.Register("Home", Scenes.Home);
        SceneManager.Register("Game", Scenes.Game);
        PlayerPrefs.Load(prefsFile);
        SceneManager.LoadScene("Home");
        // LoadScene only records the name as pending, so this frame is what builds Home before the
        // first command is read.
        Engine.Frame();
    }

    /// <summary>Carries out one command, then runs a frame.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Every word after the command becomes a number, with 0 for a word that does not parse, so
        // numbers[i] matches words[i + 1]; for "set Volume 0.5" this gives [0, 0.5], and the
        // slider value is numbers[1].
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f).ToArray();
        switch (words[0])
        {
            case "wait":
                Engine.Run(numbers[0]);
                break;
            case "drag":
                Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                break;
            case "show":
                Show();
                break;
            case "tap":
                Button button = Find(words[1])?.GetComponent<Button>();
                // A missing object has already been reported by Find; an object without a Button,
                // like a missing one, leaves button null, and the null-conditional call below then
                // does nothing.
                if (button != null && !button.interactable)
                {
                    Console.WriteLine(words[1] + " is locked");
                }
                else
                {
                    button?.onClick.Invoke();
                }
                break;
            case "set":
                Slider slider = Find(words[1])?.GetComponent<Slider>();
                if (slider != null)
                {
                    slider.value = numbers[1];
                }
                break;
            default:
                CallMethod(words);
                break;
        }
        // Every command that reaches the switch, unknown ones included, is followed by a frame; a
        // blank line returned earlier and runs none.
        Engine.Frame();
    }

    static GameObject Find(string name)
    {
        // Unity's GameObject.Find returns only active objects, so a hidden object is reported as
        // missing.
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.WriteLine("No active object " + name);
        }
        return found;
    }

    /// <summary>What a button wired in the scene does: calls a public method of the object's script.</summary>
    static void CallMethod(string[] words)
    {
        if (words.Length < 2)
        {
            Console.WriteLine("Unknown command: " + words[0]);
            return;
        }
        GameObject target = Find(words[0]);
        if (target == null)
        {
            return;
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // Takes the first script, in component order, with a method of that name whose
            // parameter count equals the words after the method name; "Shop Buy 3" needs a Buy
            // with one parameter.
            MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
            if (method != null)
            {
                // Each parameter is converted from the same word, words[2]; with no parameters the
                // Select is empty and words[2] is never read.
                object[] args = method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                try
                {
                    method.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    // Exceptions thrown inside the called method are unwrapped and logged, so a
                    // command cannot end the loop this way; a failed conversion above is not
                    // caught here.
                    Debug.LogException(e.InnerException);
                }
                // Only the first matching script is called, even if later components have a method
                // that matches too.
                return;
            }
        }
        Console.WriteLine(words[0] + " has no method " + words[1]);
    }

    /// <summary>A finger in screen pixels: pressed, moved over 20 frames, released.</summary>
    static void Drag(float x1, float y1, float x2, float y2)
    {
        Input.SetMouse(true, new Vector3(x1, y1));
        Engine.Frame();
        // Twenty steps, each a twentieth of the way; a drag from (0, 0) to (100, 0) moves through
        // x = 5, 10, ... 100.
        for (int i = 1; i <= 20; i++)
        {
            Input.SetMouse(true, new Vector3(x1 + (x2 - x1) * i / 20f, y1 + (y2 - y1) * i / 20f));
            Engine.Frame();
        }
        // The release gets no frame here; the frame that Run runs after every command handles it.
        Input.SetMouse(false, new Vector3(x2, y2));
    }

    /// <summary>
    /// Prints each active object with its text, slider, button, fill, sounds and particles, then
    /// where it is, its turn and its size where they aren't the default.
    /// </summary>
    static void Show()
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            string at = "(" + Number(t.position.x) + ", " + Number(t.position.y) + ")";
            string angle = Number(t.eulerAngles.z), scale = Number(t.localScale.x);
            // Compares the formatted text, so a position of (0.001, 0) counts as the default and
            // is left out.
            string[] place = { at != "(0, 0)" ? "at " + at : null, angle != "0" ? "angle " + angle : null, scale != "1" ? "scale " + scale : null };
            string state = string.Join("  ", t.gameObject.GetComponents<Component>().Select(Describe).Concat(place).Where(s => s != null));
            // Only the direct parent's name is shown, not the full path.
            Console.WriteLine((t.parent != null ? t.parent.name + "/" : "") + t.name + (state.Length > 0 ? ": " + state : ""));
        }
    }

    /// <summary>At most two decimals, in the invariant culture, and no "-0".</summary>
    static string Number(float value)
    {
        // Adding 0f turns a rounded -0 into +0: -0.001 rounds to -0, and -0 + 0 gives 0, which
        // prints as "0".
        return (MathF.Round(value, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Describe(Component component)
    {
        switch (component)
        {
            case Text text:
                return "\"" + text.text + "\"";
            case Slider slider:
                return "slider " + Number(slider.value);
            case Button button:
                return button.interactable ? "button" : "button (locked)";
            case Image image:
                // A fill of 1 is left unmentioned; 0.5 prints as "fill 0.50".
                return "image" + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
            case AudioSource source:
                return (source.isPlaying ? "playing " + source.clip?.name + " " : "") + (source.lastOneShot != null ? "last sound " + source.lastOneShot.name + " " : "") + "volume " + Number(source.volume) + (source.mute ? " (muted)" : "");
            case ParticleSystem particles:
                // A stopped particle system gives null, which Show drops.
                return particles.isPlaying ? "particles" : null;
            default:
                return null;
        }
    }
}
