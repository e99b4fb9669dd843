// The start: plays the engine's part for a player at a console. It builds the scenes (Scenes.cs),
// loads "Home", then reads the player's actions, one a line, from standard input and runs frames.
// PlayerPrefs live in playerprefs.txt in the working folder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string usage = "commands: tap X Y | wait [N] | click NAME [N] | show | quit";

    public static void Main()
    {
        PlayerPrefs.path = "playerprefs.txt";
        Scenes.Register();
        SceneManager.LoadScene("Home");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            int frames = 50;
            if (words.Length == 3 && words[0] == "tap" && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            {
                Engine.Tap(x, y);
                Engine.Frame();
            }
            else if (words.Length > 0 && words.Length <= 2 && words[0] == "wait" && (words.Length == 1 || int.TryParse(words[1], out frames)))
            {
                for (int i = 0; i < frames; i++)
                {
                    Engine.Frame();
                }
            }
            else if (words.Length == 1 && words[0] == "show")
            {
                Show();
            }
            else if (words.Length < 2 || words.Length > 3 || words[0] != "click" || !Click(words[1], words.Length == 3 ? words[2] : null))
            {
                Console.WriteLine(usage);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Presses the button wired to the public method of that name on a live behaviour, as a Unity
    /// button's OnClick would, then runs the frame.
    /// </summary>
    static bool Click(string name, string argument)
    {
        int number;
        if (argument != null && !int.TryParse(argument, out number))
        {
            return false;
        }
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null && method.GetParameters().Select(p => p.ParameterType).SequenceEqual(argument == null ? new Type[0] : new[] { typeof(int) }))
            {
                method.Invoke(behaviour, argument == null ? null : new object[] { int.Parse(argument) });
                Engine.Frame();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Prints the scene, each visible text, button and panel, the player's colour and each ball in
    /// Enemies_Group with its colour and local position.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Transform item in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            Text text = item.GetComponent<Text>();
            Image image = item.GetComponent<Image>();
            if (text != null)
            {
                Console.WriteLine("text " + item.name + ": " + text.text);
            }
            else if (item.GetComponent<Button>() != null)
            {
                Console.WriteLine("button " + item.name);
            }
            else if (item.GetComponent<Enemy>() != null || item.GetComponent<CloneBall>() != null)
            {
                Console.WriteLine("ball " + (image.sprite == null ? "?" : image.sprite.name) + " at " + item.localPosition.x + ", " + item.localPosition.y);
            }
            else if (image != null && image.enabled)
            {
                Console.WriteLine(item.name + (image.sprite == null ? "" : " holds " + image.sprite.name));
            }
        }
    }
}
