/*
 * Drives the game from lines on standard input. Main fixes the culture, registers the scenes,
 * starts on the first one, then hands each trimmed line to Run until input ends or a quit is
 * requested. Run splits off the command word, echoes the line, and turns it into frames, presses,
 * typed text or a listing. Bad input prints a message instead of throwing.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Starts the game from its first scene, then runs frames as the input lines say.</summary>
public static class Program
{
    public static int Main()
    {
        // Setting both the default for new threads and the current thread's culture keeps number
        // parsing and formatting the same on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneTable.Register();
        Engine.Start(SceneTable.FirstScene);
        string line;
        // The quit flag is tested before reading, so no line is consumed after a quit; ReadLine
        // returns null at end of input, which ends the loop.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line.Trim());
        // If input ran out without a quit, one more second of frames runs after the last line.
        if (!Engine.QuitRequested) Engine.Run(1f);
        return 0;
    }

    /// <summary>One input line: wait S, click NAME, key KEY, pad CONTROL, type TEXT, show, quit.</summary>
    public static void Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line.Substring(0, space);
        // For "click Start Button" the command is "click" and the argument "Start Button"; a lone
        // word gets an empty argument.
        var argument = space < 0 ? "" : line.Substring(space + 1).Trim();
        Console.WriteLine("> " + line);
        switch (command)
        {
            case "wait":
                // AllowThousands under the invariant culture reads "1,000" as 1000 seconds; an
                // unparsable value runs no frames.
                if (float.TryParse(argument, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
                else Console.WriteLine($"bad wait time: {argument}");
                break;
            case "click":
                if (PlayerInput.Click(argument)) Input.Press(KeyCode.Mouse0);
                else Console.WriteLine($"nothing to click named {argument}");
                break;
            case "key":
                if (Enum.TryParse(argument, true, out KeyCode key)) Input.Press(key);
                else Console.WriteLine($"unknown key: {argument}");
                break;
            case "pad":
                if (Enum.TryParse(argument, true, out InControl.InputControlType control)) InControl.InputManager.PressGamepadControl(control);
                else Console.WriteLine($"unknown control: {argument}");
                break;
            case "type": if (!PlayerInput.Type(argument)) Console.WriteLine("no input field is selected"); break;
            case "show": foreach (var shown in PlayerInput.Show()) Console.WriteLine(shown); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine($"unknown line: {line}"); break;
        }
    }
}
