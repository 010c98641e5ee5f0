// The start: plays the host's part for the scripts, on the stand-in engine.
// Reads commands from stdin, one a line, and prints the rendered frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Every step advances the clock by one thirtieth of a second, so a wait of S seconds
        /// becomes round(S × 30) steps.
        /// </summary>
        const float FrameTime = 1f / 30;
        const string Usage = "usage: click X Y | press X Y | drag X Y | release | wait S | key NAME | show";

        public static void Main(string[] args)
        {
            Scenes.Start(args.Contains("android"));
            Console.WriteLine(Player.Frame());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line)) Console.WriteLine(Usage);
                Console.WriteLine(Player.Frame());
            }
        }

        // Carries out one command; false when it is unknown or its numbers are bad.
        public static bool Run(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0;
            // point holds only for exactly three words whose last two parse; x and y start at 0
            // because the && chain may skip Number and leave them unassigned.
            bool point = w.Length == 3 && Number(w[1], out x) && Number(w[2], out y);
            switch (w.FirstOrDefault())
            {
                // A click takes two frames: the press is seen as OnMouseDown in the first Step,
                // and the release is seen in the shared Step after the switch.
                case "click" when point:
                    Player.Press(x, y);
                    Player.Step(FrameTime);
                    Player.Release();
                    break;
                case "press" when point:
                    Player.Press(x, y);
                    break;
                case "drag" when point:
                    Player.Move(x, y);
                    break;
                case "release" when w.Length == 1:
                    Player.Release();
                    break;
                // Returns early so no extra frame follows: wait 0.5 gives 15 steps, and wait 0.01
                // rounds to 0 and changes nothing.
                case "wait" when w.Length == 2 && Number(w[1], out x) && x >= 0:
                    for (int n = (int)MathF.Round(x * 30); n > 0; n--) Player.Step(FrameTime);
                    return true;
                // TryParse also accepts a number such as 7, which names no member; IsDefined turns
                // that away.
                case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key) && Enum.IsDefined(key):
                    Player.PressKey(key);
                    break;
                case "show" when w.Length == 1:
                    foreach (GameObject go in Player.Objects) Console.WriteLine($"{go.name} {go.transform.position}");
                    return true;
                default:
                    return false;
            }
            Player.Step(FrameTime);
            return true;
        }

        /// <summary>
        /// Invariant culture makes 1.5 parse the same on any machine; NaN and Infinity parse under
        /// NumberStyles.Float but are rejected here.
        /// </summary>
        static bool Number(string s, out float value) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);
    }
}
