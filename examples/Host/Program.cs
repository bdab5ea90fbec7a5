// The host program: Unity's part for the game on the engine stand-in. It creates the boot scene's
// objects, supplies the root objects each scene holds that the game's code looks up, runs frames at
// the engine's pace (60 a second, on the clock), taps the screen and holds the joystick. Commands, one a line
// on standard input:
//   frames N | seconds S | tap PATH | tapat X Y | stick X Y S | screen | quit
// With no input it runs until the main panel shows, prints the screen and ends.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
    const float Frame = 1f / 60;

    static int Main(string[] args)
    {
        EngineHost.SetScreen(720, 1280);
        if (args.Length > 0) EngineHost.PersistentDataPath = args[0];
        EngineHost.SceneBuilder = Scenes.Build;
        Scenes.Boot();

        for (int i = 0; i < 60 * 10 && !Scenes.MainPanelShown(); i++) Run(1);   // up to 10 s; it shows in about 3
        if (!Scenes.MainPanelShown()) { Console.Error.WriteLine("The main panel did not show."); return 1; }
        Console.WriteLine(EngineHost.PrintScreen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "": break;
                    case "frames": Run(int.Parse(arg)); break;
                    case "seconds": Run((int)(float.Parse(arg, CultureInfo.InvariantCulture) / Frame)); break;
                    case "tap": Console.WriteLine(EngineHost.TapUI(arg) ? "tapped " + arg : "nothing took the tap on " + arg); Run(1); break;
                    case "tapat":
                        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        EngineHost.TapGesture(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
                        Console.WriteLine("tapped the screen at " + arg);
                        Run(2);
                        break;
                    case "screen": Console.WriteLine(EngineHost.PrintScreen()); break;
                    case "quit": EngineHost.RaiseApplicationQuit(); return 0;
                    case "stick":
                        string[] hold = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        ETCJoystick stick = UnityEngine.Object.FindObjectOfType<ETCJoystick>();
                        stick.axisX.axisValue = float.Parse(hold[0], CultureInfo.InvariantCulture);
                        stick.axisY.axisValue = float.Parse(hold[1], CultureInfo.InvariantCulture);
                        Run((int)(float.Parse(hold[2], CultureInfo.InvariantCulture) / Frame));
                        stick.axisX.axisValue = stick.axisY.axisValue = 0;
                        Console.WriteLine("the player stands at " + UnityEngine.Object.FindObjectOfType<BasePlayerCtrl>().transform.position);
                        Run(1);
                        break;
                    default: Console.WriteLine("commands: frames N | seconds S | tap PATH | tapat X Y | stick X Y S | screen | quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
            if (EngineHost.QuitRequested) break;
        }
        EngineHost.RaiseApplicationQuit();
        return 0;
    }

    // frames of 1/60 s, each let go no sooner than the clock reaches it, so the game's awaits on the clock keep pace
    static void Run(int frames)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            EngineHost.Step(Frame);
            int wait = (int)(i * Frame * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
    }
}
