// The host's part of the engine: builds the scenes in code, runs 60 frames a second and reads one
// command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Parses with the invariant culture, so "0.5" means half a second whatever the machine's
    /// locale; text that is not a number throws, and nothing in Main catches it.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Main(string[] args)
    {
        // Only an exact first argument "rts" picks the RTS prototype; no argument or any other
        // word loads the tank game.
        bool rts = args.Length > 0 && args[0] == "rts";
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        Host.Reset(Path.Combine(home, ".tankgame-prefs"));
        string last = null;
        // Like the engine console's collapse: a line repeated straight after itself prints once.
        Host.OnLog = l => { if (l != last) Console.WriteLine(l); last = l; };
        // RtsScene.Build takes no level, so the lambda drops the number and every load builds the
        // same RTS scene.
        Host.SceneBuilder = rts ? n => RtsScene.Build() : TankScenes.Build;
        Host.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            string all = string.Join(" ", w.Skip(1));
            // Drops the command and the trailing number, keeping key names that contain spaces:
            // "hold left ctrl 0.5" gives "left ctrl" held for 0.5 s.
            string allButLast = string.Join(" ", w.Skip(1).Take(w.Length - 2));
            switch (w[0])
            {
                case "press": Host.Press(all); break;
                case "down": Host.Hold(all); Host.Frame(1 / 60f); break;
                case "up": Host.Release(all); Host.Frame(1 / 60f); break;
                // The frame after Release lets scripts see the key go up before the next command
                // runs.
                case "hold": Host.Hold(allButLast); Host.Run(F(w[w.Length - 1])); Host.Release(allButLast); Host.Frame(1 / 60f); break;
                case "axis":
                    // Everything between the command and the last two words is the axis name:
                    // "axis Mouse X 0.3 1" sets "Mouse X" to 0.3 for 60 frames, then back to 0.
                    string axis = string.Join(" ", w.Skip(1).Take(w.Length - 3));
                    Host.Axis(axis, F(w[w.Length - 2]));
                    Host.Run(F(w[w.Length - 1]));
                    Host.Axis(axis, 0);
                    break;
                case "mouse": Host.Mouse(F(w[1]), F(w[2])); Host.Frame(1 / 60f); break;
                case "click": Host.Click(F(w[1]), F(w[2])); break;
                case "wait": Host.Run(F(w[1])); break;
                case "screen":
                    foreach (GuiDraw d in Host.Draws) Console.WriteLine(d);
                    break;
                case "where":
                    GameObject g = GameObject.Find(all);
                    Console.WriteLine(g ? all + " " + g.transform.position : all + " not found");
                    break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
    }
}
