// The host's input: the player's taps, one command a line (see README), on what is on screen:
// the main scene (header, consent, chat) and the current tab's scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public static void Start()
    {
        Engine.Reset();
        SceneBuilder.Build();
        Engine.RunUntilIdle();
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length > 2:
                Tap(words[1], words[2], words.Skip(3).ToArray());
                Engine.RunUntilIdle();
                break;
            case "wait" when words.Length > 1:
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (string text in Show()) Console.WriteLine(text);
                break;
            case "say" when words.Length > 1:
                GameServer.SayToAll(words[1], line.Trim().Substring(3).TrimStart().Substring(words[1].Length));
                Engine.RunUntilIdle();
                break;
            default:
                Console.WriteLine("Commands: tap <Component>[#n] <Method> [args] | wait <seconds> | show | say <event> <json>");
                break;
        }
    }

    public static IEnumerable<T> OnScreen<T>()
    {
        return new[] { SceneManager.GetSceneByName(SceneBuilder.MainScene), SceneManager.GetActiveScene() }.Distinct()
            .SelectMany(s => s.GetRootGameObjects()).SelectMany(root => root.GetComponentsInChildren<T>());
    }

    public static List<string> Show()
    {
        return OnScreen<TextMeshProUGUI>().Where(t => t.text != "").Select(t => t.name + ": " + t.text).ToList();
    }

    // Calls the public handler on the n-th active instance, or on another component of its object.
    static void Tap(string target, string method, string[] args)
    {
        string[] parts = target.Split('#');
        Component found = OnScreen<Component>().Where(c => c.GetType().Name == parts[0]).ElementAtOrDefault(parts.Length > 1 ? int.Parse(parts[1]) : 0);
        var handler = found?.gameObject.GetComponents<Component>()
            .Select(c => new { c, m = c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length) })
            .OrderBy(x => x.c != found).FirstOrDefault(x => x.m != null);
        if (handler == null)
        {
            Console.WriteLine("Nothing on screen answers " + target + " " + method);
            return;
        }
        object[] values = handler.m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Engine.Invoke(() => handler.m.Invoke(handler.c, values));
    }
}
