using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part that Unity's player plays: loads the scenes (Scenes.Build on sceneLoaded), runs
/// the frames, passes a button press to its handler and prints the screen.
/// </summary>
public static class Host
{
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Settle();
    }

    /// <summary>
    /// Runs frames until no reel turns and no text changes for 200 frames, at most 20,000 frames.
    /// </summary>
    public static void Settle()
    {
        string last = null;
        for (int frame = 0, still = 0; frame < 20000 && still < 200; frame++)
        {
            Player.Frame();
            var now = string.Join("\n", Lines(false));
            var turning = Object.FindObjectsOfType<Cylinder>().Any(c => c.Moving);
            still = now == last && !turning ? still + 1 : 0;
            last = now;
        }
    }

    /// <summary>
    /// Calls the public handler named by the command on the first active behaviour that has it,
    /// with its whole-number argument, then settles. Answers a line when no behaviour has it.
    /// </summary>
    public static string Press(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var arguments = new List<object>();
        foreach (var word in words.Skip(1))
        {
            if (int.TryParse(word, out var number)) arguments.Add(number);
        }
        var noHandler = "No active behaviour has a handler " + command.Trim();
        if (words.Length == 0 || words.Length > 2 || arguments.Count != words.Length - 1) return noHandler;
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            var handler = behaviour.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == arguments.Count
                    && m.GetParameters().All(p => p.ParameterType == typeof(int)));
            if (handler == null) continue;
            handler.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments.ToArray(), null);
            Settle();
            return null;
        }
        return noHandler;
    }

    public static string Print()
    {
        return string.Join(Environment.NewLine, Lines(true)) + Environment.NewLine + Environment.NewLine;
    }

    /// <summary>
    /// What each object active in the hierarchy shows, by its path, in hierarchy order.
    /// </summary>
    private static List<string> Lines(bool colours)
    {
        var configuration = Object.FindObjectOfType<MachineConfiguration>();
        var lines = new List<string>();
        foreach (var transform in Object.FindObjectsOfType<Transform>())
        {
            var path = Path(transform);
            var texts = new[]
            {
                transform.GetComponent<Text>()?.text,
                transform.GetComponent<TextMeshProUGUI>()?.text,
                transform.GetComponent<TextMeshPro>()?.text,
                transform.GetComponent<TextMesh>()?.text
            };
            foreach (var text in texts.Where(t => t != null))
            {
                lines.Add(path + ": \"" + text + "\"");
            }
            var image = transform.GetComponent<Image>();
            if (image != null)
            {
                var shown = new[] { "image", image.sprite?.name, colours ? image.color.ToString() : null };
                lines.Add(path + ": " + string.Join(" ", shown.Where(s => s != null)));
            }
            var cylinder = transform.GetComponent<Cylinder>();
            if (cylinder != null)
            {
                var figure = cylinder.transform.childCount == 0 ? -1 : cylinder.GetFigure();
                lines.Add(path + ": reel " + (figure < 0 ? "-" : configuration.figureTextures[figure].name));
            }
            var camera = transform.GetComponent<Camera>();
            if (camera != null)
            {
                lines.Add(path + ": orthographicSize " + camera.orthographicSize);
            }
        }
        return lines;
    }

    private static string Path(Transform transform)
    {
        return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
    }
}
