// The host program: Unity's part for the game on the engine stand-in. It creates the boot scene's
// objects, supplies the root objects each scene holds that the game's code looks up, runs frames and
// taps the screen. Commands, one a line on standard input:
//   frames N | seconds S | tap PATH | screen | quit
// With no input it runs until the main panel shows, prints the screen and ends.
using System;
using System.Globalization;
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

        for (int i = 0; i < 60 * 60 && !Scenes.MainPanelShown(); i++) EngineHost.Step(Frame);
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
                    case "frames": EngineHost.Run(int.Parse(arg), Frame); break;
                    case "seconds": EngineHost.Run((int)(float.Parse(arg, CultureInfo.InvariantCulture) / Frame), Frame); break;
                    case "tap": Console.WriteLine(EngineHost.TapUI(arg) ? "tapped " + arg : "nothing took the tap on " + arg); EngineHost.Step(Frame); break;
                    case "screen": Console.WriteLine(EngineHost.PrintScreen()); break;
                    case "quit": EngineHost.RaiseApplicationQuit(); return 0;
                    default: Console.WriteLine("commands: frames N | seconds S | tap PATH | screen | quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
            if (EngineHost.QuitRequested) break;
        }
        EngineHost.RaiseApplicationQuit();
        return 0;
    }
}
