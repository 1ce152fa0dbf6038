// The host's part: plays Unity for the game as a handheld device would run it. It registers the two scenes
// by build index, loads scene 0 and turns each typed line into the player's tap, then prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Boot();
        Console.Write(Show());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string said = Do(line);
            Console.WriteLine("> " + line + (said == null ? "" : "  (" + said + ")"));
            Console.Write(Show());
        }
        Application.Quit();
    }

    public static void Boot()
    {
        SystemInfo.deviceType = DeviceType.Handheld;
        Application.scenes = new List<Action> { Scenes.MainMenu, Scenes.Race };
        Application.LoadLevel(0);
        Application.Frame();
    }

    // Carries out one typed line, then runs one frame; says why when the line can't be carried out.
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = words.Length == 0 ? null : Command(words[0], words.Length > 1 ? words[1] : null);
        Application.Frame();
        return said;
    }

    static string Command(string verb, string arg)
    {
        switch (verb)
        {
            case "wait": // N seconds of frames, the last of them run by Do
                if (!float.TryParse(arg, out float seconds)) return "wait needs a number of seconds";
                for (int i = (int)(seconds / Time.frameTime); i > 1; i--) Application.Frame();
                return null;
            case "toggle":
                var toggle = GameObject.Find(arg)?.GetComponent<Toggle>();
                if (!toggle) return arg + " is not on screen";
                toggle.isOn = !toggle.isOn;
                return null;
            case "press":
            case "release":
                var button = Application.loadedLevel != 1 ? null : RCC_MobileButtons.RMBInstance.transform.Select(t => t.GetComponent<RCC_UIController>()).FirstOrDefault(b => b.gameObject.name == arg);
                if (!button || verb == "press" && !button.gameObject.activeInHierarchy) return arg + " is not on screen";
                button.pressing = verb == "press";
                return null;
        }
        // A tap on a button wired to a public method of the scene's script, with its int or the name of a GameObject.
        MonoBehaviour script = Application.loadedLevel == 0 ? MainMenuManager.MMInstance : GameManager.GMInstance;
        var method = script.GetType().GetMethod(verb);
        if (method == null) return "no button calls " + verb;
        var parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
        if (parameter == typeof(int) && !int.TryParse(arg, out _)) return verb + " needs a number";
        object value = parameter == typeof(int) ? int.Parse(arg) : GameObject.Find(arg);
        method.Invoke(script, parameter == null ? null : new[] { value });
        return null;
    }

    // Each object under the Canvas that is on screen, indented by depth, with its text, sprite or toggle.
    public static string Show()
    {
        var screen = new StringBuilder();
        void Walk(Transform parent, int depth)
        {
            foreach (Transform child in parent)
            {
                var o = child.gameObject;
                var image = o.GetComponent<Image>();
                if (!o.activeSelf || image && !image.enabled) continue;
                screen.Append(' ', depth * 2).Append(o.name);
                if (o.GetComponent<Text>() is Text text && text) screen.Append(" \"" + text.text + "\"");
                if (image && image.sprite) screen.Append(" [" + image.sprite.name + "]");
                if (o.GetComponent<Toggle>() is Toggle toggle && toggle) screen.Append(toggle.isOn ? " on" : " off");
                screen.AppendLine();
                Walk(child, depth + 1);
            }
        }
        Walk(GameObject.Find("Canvas").transform, 1);
        return screen.ToString();
    }
}
