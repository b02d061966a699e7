// Starts the game as the phone does (Splash, or the scene named first) and takes the steps on the command line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Usage = "steps: scene NAME | run SECONDS | click NAME | tap X Y | drag X1 Y1 X2 Y2 | back | screen";

    public static int Main(string[] args)
    {
        if (args.Length == 0)
            args = new[] { "run", "15", "screen" };
        Scenes.Register();
        if (args[0] != "scene")
            SceneManager.LoadScene("Splash");

        for (int i = 0; i < args.Length; i++)
        {
            string step = args[i];
            int count = step == "tap" ? 2 : step == "drag" ? 4 : step == "screen" || step == "back" ? 0 : 1;
            if (i + count >= args.Length)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }
            switch (step)
            {
                case "scene":
                    SceneManager.LoadScene(args[i + 1]);
                    break;
                case "run":
                    Phone.Run(Number(args[i + 1]));
                    break;
                case "click":
                    if (!Phone.Click(args[i + 1]))
                        Console.WriteLine("no active button " + args[i + 1]);
                    break;
                case "tap":
                    Phone.Tap(Number(args[i + 1]), Number(args[i + 2]));
                    break;
                case "drag":
                    Phone.Drag(Number(args[i + 1]), Number(args[i + 2]), Number(args[i + 3]), Number(args[i + 4]));
                    break;
                case "back":
                    Phone.Back();
                    break;
                case "screen":
                    Console.Write(Phone.Screen());
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 1;
            }
            i += count;

            // The game quit itself (it saved the PlayerPrefs as it went): the phone closes it.
            if (Application.quitRequested)
            {
                Console.WriteLine("quit");
                return 0;
            }
        }

        // The game quits: PlayerPrefs are written, the next run plays on from here.
        PlayerPrefs.Save();
        return 0;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
