// The start: plays Unity's part. It registers the scenes, loads scene 0 and reads commands from
// standard input, one a line, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        Run(Console.In);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(TextReader input)
    {
        string line;
        // Engine.quit is checked before each read, so a command that quits, such as one that ends
        // in Application.Quit, stops the loop without reading another line.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        // Runs of spaces make no empty words; a blank line gives an empty array, so FirstOrDefault
        // returns null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // For example, "wait 1.5" passes 1.5f, the S of the usage text.
                    Engine.Run(Number(words[1]));
                    break;
                case "send":
                    // "send Player Jump" passes null as the argument and "send Player Jump 3"
                    // passes the int 3, since Argument turns integer words into int.
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
                    break;
                case "stick":
                    // The joystick is looked up on each command, so a scene without one gets a
                    // printed message instead of an exception.
                    SimpleJoystick joystick = UnityEngine.Object.FindObjectOfType<SimpleJoystick>();
                    if (joystick == null) throw new InvalidOperationException("no joystick on the screen");
                    joystick.Hold(Number(words[1]), Number(words[2]));
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw an ArgumentException, which the
                    // catch below prints.
                    Engine.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "touch":
                    Engine.Touch(Find(words[1]), Find(words[2]));
                    break;
                case "screen":
                    Screen();
                    break;
                default:
                    throw new InvalidOperationException("commands: wait S, send OBJECT METHOD [ARG], stick X Y, key NAME, touch A B, screen");
            }
        }
        catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // A missing word (IndexOutOfRangeException from words[1]), a bad number
            // (FormatException) or an unknown object is printed with its line and the run goes on;
            // other exception types are not caught here.
            Console.WriteLine(line + ": " + e.Message);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// "12" becomes the int 12 and "-3" becomes -3, while "3.5" or "Open" stays a string.
    /// </summary>
    static object Argument(string word) => int.TryParse(word, out int number) ? number : word;

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new InvalidOperationException("no active object named " + name);

    // The scene's active objects as a tree, with what a player would see of each.
    static void Screen()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Print(root.transform, 1);
        }
    }

    static void Print(Transform part, int depth)
    {
        // The return comes before the recursion, so an inactive object hides its whole subtree.
        if (!part.gameObject.activeSelf) return;
        var seen = new List<string> { part.name };
        // The test uses the local position, but the world position is what is printed.
        if (part.localPosition.sqrMagnitude > 0) seen.Add("at " + part.position);
        // Only the x scale is checked; 1 is the default and is left out.
        if (part.localScale.x != 1) seen.Add("scale " + part.localScale.x.ToString(CultureInfo.InvariantCulture));
        if (part.GetComponent<Text>() is Text text) seen.Add("\"" + text.text + "\"");
        if (part.GetComponent<Slider>() is Slider slider) seen.Add("slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString(CultureInfo.InvariantCulture));
        if (part.GetComponent<Button>() is Button button) seen.Add(button.interactable ? "button" : "button (not interactable)");
        if (part.GetComponent<Image>() is Image image && image.sprite != null) seen.Add("image " + image.sprite.name);
        if (part.GetComponent<Animation>() is Animation animation && animation.isPlaying) seen.Add("playing " + animation.playingClip);
        if (part.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) seen.Add("sounding " + audio.clip.name);
        if (part.GetComponent<Animator>() is Animator animator && animator.enabled) seen.Add("animated " + string.Join(" ", animator.flagsSet));
        // Two spaces per level; roots start at depth 1, so they sit indented under the "scene"
        // line.
        Console.WriteLine(new string(' ', depth * 2) + string.Join(", ", seen).TrimEnd());
        for (int i = 0; i < part.childCount; i++)
        {
            Print(part.GetChild(i), depth + 1);
        }
    }
}
