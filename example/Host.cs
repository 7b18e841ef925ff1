/*
 * Drives the game from text: Main registers the scene builder, asks for scene 0 and runs one
 * frame, since a load only happens at a frame's end, then passes input lines to Command until
 * input ends or Engine.Quit is set. Command maps each line's first word to queued keys, frames,
 * contacts, messages or printed state, naming objects through Find.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part, in place of Unity's player: loads the menu, then runs frames from typed commands,
/// one a line, until the end of input or Application.Quit.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        string line;
        while(!Engine.Quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if(words.Length == 0) return;
        switch(words[0])
        {
            case "hold":
                // The key is only queued and goes down at the next Engine.Frame, so hold shows no
                // effect until a tap or wait runs frames.
                Engine.Key(words[1], true);
                break;
            case "release":
                Engine.Key(words[1], false);
                break;
            case "tap":
                Engine.Key(words[1], true);
                // This frame sees the press; the queued release lands in the next frame run.
                Engine.Frame();
                Engine.Key(words[1], false);
                break;
            case "wait":
                // The 0.001 keeps float rounding from adding a frame: at unscaledTime 1.0, wait
                // 0.1 gives end 1.099, and 0.02 frames stop after five, at 1.10.
                float end = Time.unscaledTime + float.Parse(words[1]) - 0.001f;
                while(Time.unscaledTime < end)
                    Engine.Frame();
                break;
            case "touch":
                Engine.Touch(Find(words[1]), Find(words[2]));
                break;
            case "leave":
                Engine.Leave(Find(words[1]), Find(words[2]));
                break;
            case "bump":
                Engine.Bump(Find(words[1]), Find(words[2]));
                break;
            case "send":
                // A fourth word adds an AnimationEvent, so only one-parameter methods get it;
                // otherwise only parameterless ones do.
                Find(words[1])?.SendMessage(words[2], words.Length > 3 ? new AnimationEvent { intParameter = int.Parse(words[3]) } : null);
                break;
            case "show":
                Console.WriteLine("scene " + Scenes.Current);
                foreach(TMP_Text text in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TMP_Text>()).Where(t => t != null))
                    Console.WriteLine(text.name + ": " + text.text.Replace("\n", "\\n"));
                break;
            case "where":
                GameObject found = Find(words[1]);
                Console.WriteLine(found == null ? words[1] + " gone" : $"{words[1]} {(found.activeInHierarchy ? "active" : "inactive")}\npos {found.transform.position} rot {found.transform.eulerAngles}");
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The live object of that name, active or not.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
}
