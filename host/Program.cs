/*
 * Runs the game from the console in place of an engine loop. It loads the scene, renders one
 * simulated frame, then reads commands line by line. Each command becomes a button click, input
 * text, mouse state, a timed run or a listing of the active objects, and every line that has words
 * is followed by one more Simulation frame. The game and its quit handlers need no window, because
 * clicks call the same onClick listeners the UI would. Ending the input or typing quit sends
 * OnApplicationQuit to every object and resets the simulation.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: loads the scene and plays the engine's part (frames, mouse, screen) from typed commands.
public static class Program
{
    public static void Main(string[] args)
    {
        // The --remote flag has to be set before the scene loads, because players and bots read
        // GameScene.UseRemoteServer to decide whether to run locally or follow the server.
        GameScene.UseRemoteServer = args.Contains("--remote");
        MainScene.Load();
        Simulation.Frame();
        Console.WriteLine("commands: click NAME | type NAME TEXT | down X Y | move X Y | up | wait SECONDS | show | quit");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most three parts keeps spaces inside the text, so "type
            // NickNameInput Snow Ball" gives words[2] = "Snow Ball".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "click":
                    var button = Find<Button>(words[1]);
                    if (button == null)
                    {
                        Console.WriteLine("no active button " + words[1]);
                    }
                    else
                    {
                        button.onClick.Invoke();
                    }
                    break;
                case "type":
                    var field = Find<InputField>(words[1]);
                    if (field != null)
                    {
                        field.text = words.Length > 2 ? words[2] : "";
                    }
                    break;
                case "down":
                case "move":
                    // Down and move both press the mouse at the given point. Only up releases it,
                    // and up keeps the last position.
                    Input.SetMouse(true, new Vector3(Number(words[1]), Number(words[2]), 0));
                    break;
                case "up":
                    Input.SetMouse(false, Input.mousePosition);
                    break;
                case "wait":
                    Simulation.Run(Number(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Quit();
                    return;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
            // Unknown commands fall through to here as well, so every line that has words advances
            // one frame.
            Simulation.Frame();
        }
        Quit();
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same in every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static T Find<T>(string name) where T : Component
    {
        // Only active objects count, so a button on a hidden panel is reported as missing. Among
        // same-named objects, the first one that has a T wins.
        return Simulation.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static void Show()
    {
        foreach (var go in Simulation.Objects.Where(o => o.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            var field = go.GetComponent<InputField>();
            var image = go.GetComponent<Image>();
            // A button is listed only by its bracketed name, even if it also has text or an image.
            // Player details are printed in addition to whichever line matched.
            if (go.GetComponent<Button>() != null)
            {
                Console.WriteLine($"  [{go.name}]");
            }
            else if (text != null || field != null)
            {
                Console.WriteLine($"  {go.name}: {(text != null ? text.text : field.text)}");
            }
            else if (image != null && image.enabled)
            {
                Console.WriteLine($"  {go.name}" + (image.sprite != null ? $" <{image.sprite.name}>" : ""));
            }
            var player = go.GetComponent<Player>();
            if (player != null)
            {
                var ball = player.BallController;
                var p = go.transform.position;
                Console.WriteLine($"  player {ball.PlayerName} ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) {(ball.isDead ? "dead" : "alive")} ball {(ball.heldBall != null ? ball.heldBall.Size.ToString("0.00") : "-")}");
            }
        }
    }

    static void Quit()
    {
        // The loop walks a snapshot, so quit handlers may add or remove objects without disturbing
        // it.
        foreach (var go in Simulation.Objects.ToList())
        {
            go.SendMessage("OnApplicationQuit");
        }
        Simulation.Reset();
    }
}
