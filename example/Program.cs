using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads one command a line from standard input and prints what is on screen after each:
/// level NAME MINUTES SECONDS, guns, wait SECONDS, shoot, click METHOD [ARG].
/// </summary>
public static class Program {
    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            switch (words[0])
            {
                case "level":
                    Scenes.Level(words[1], Number(words[2]), Number(words[3]));
                    break;
                case "guns":
                    Scenes.Guns();
                    break;
                case "wait":
                    Scenes.Wait(Number(words[1]));
                    break;
                case "shoot":
                    Scenes.Shoot();
                    break;
                case "click":
                    Scenes.Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    continue;
            }
            Console.WriteLine(Screen());
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// One line of what is on screen: the active objects by name, the texts and fills, and the time
    /// scale.
    /// </summary>
    static string Screen()
    {
        List<string> shown = new List<string>();
        foreach (GameObject obj in EngineLoop.objects)
        {
            if (!obj.activeSelf)
                continue;
            Text text = obj.GetComponent<Text>();
            Image image = obj.GetComponent<Image>();
            if (text != null)
                shown.Add(obj.name + "=\"" + text.text + "\"");
            else if (image != null)
                shown.Add(obj.name + "=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            else
                shown.Add(obj.name);
        }
        return "[" + string.Join(" ", shown) + "] timeScale=" + Time.timeScale.ToString(CultureInfo.InvariantCulture);
    }
}
