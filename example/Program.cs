using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. Loads "Menu", then runs one step a line of standard input and
/// prints the screen after each, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Step("");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Step(line);
        }
    }

    /// <summary>
    /// One step: a number of seconds (else one frame), keys pressed at its start and held through it,
    /// NAME=VALUE axes held through it, and any other word a click on the button of that name.
    /// </summary>
    public static void Step(string line)
    {
        float seconds = 0;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] axis = word.Split('=');
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                seconds = number;
            }
            else if (Enum.TryParse(word, out KeyCode key))
            {
                Input.Press(key);
            }
            else if (axis.Length == 2)
            {
                Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else
            {
                Click(word);
            }
        }
        for (int frame = 0; frame < Math.Max(1, Math.Round(seconds * 60)); frame++)
        {
            Engine.Frame();
        }
        Input.held.Clear();
        Input.axes.Clear();
        Console.Write(Engine.Screen());
    }

    /// <summary>
    /// A button's click: its public method of that name on the active objects that have it.
    /// </summary>
    private static void Click(string button)
    {
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(button, Type.EmptyTypes);
            if (method != null && method.ReturnType == typeof(void))
            {
                method.Invoke(behaviour, null);
            }
        }
    }
}
