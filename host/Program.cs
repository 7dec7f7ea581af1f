// The start: plays the engine's part and no more. It builds the boot scene's objects as the scene file
// would (scenes are not written), then runs frames of 1/30 s and feeds the commands typed on stdin:
//   wait SECONDS | click X Y | click NAME | quit      (end of input quits too)
// Arguments: --device MODEL (SystemInfo.deviceModel), --prefs FILE (PlayerPrefs kept in that file).
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
    const float FRAME = 1f / 30f;

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--device") SystemInfo.deviceModel = args[i + 1];
            else if (args[i] == "--prefs") PlayerPrefs.File = args[i + 1];
        }

        Frames.Load(BootScene.build);
        run(1, null);

        string line;
        while (!Frames.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "wait" && words.Length == 2)
                run((int)Math.Ceiling(number(words[1]) / FRAME), null);
            else if (words[0] == "click" && words.Length == 3)
                run(1, new Vector3(number(words[1]), number(words[2]), 0f));
            else if (words[0] == "click" && words.Length == 2)
                clickOn(words[1]);
            else if (words[0] == "quit")
                Application.Quit();
            else
                Console.WriteLine("Commands: wait SECONDS, click X Y, click NAME, quit");
        }
        if (!Frames.QuitRequested) Application.Quit();
        return 0;
    }

    static float number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Frames as the engine runs them; as in the engine, an error is printed and the game goes on.
    static void run(int frames, Vector3? click)
    {
        for (int i = 0; i < frames && !Frames.QuitRequested; i++)
        {
            try { Frames.Run(FRAME, i == 0 ? click : null); }
            catch (Exception e) { Console.WriteLine("Error: " + e); }
        }
    }

    static void clickOn(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("No object named " + name);
            return;
        }
        run(1, Statics.script.cameraUI.WorldToScreenPoint(target.transform.position));
    }
}
