/*
 * Drives the game from text. Main sets the data folder, the platform and an 800x480 screen, and
 * prints Engine log lines. It then registers the levels, loads the Garage level and passes each
 * line of standard input to Run until input ends. Run chooses an action by the first word. Click
 * and Show both walk Engine.Active, so the index given to click counts same-named objects in that
 * order.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Shells;
using Assets.Logic.GUIS;
using Assets.Logic.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The engine's host part: sets up the screen and data folder, loads the title and runs the
    /// commands read from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument other than "android" is the data folder. "android /tmp/d" gives
            // the folder /tmp/d and Android; no arguments give LocalApplicationData and
            // LinuxPlayer.
            Application.persistentDataPath = args.FirstOrDefault(a => a != "android") ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // CreateDirectory succeeds when the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.platform = args.Contains("android") ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            Screen.width = 800;
            Screen.height = 480;
            Engine.Logged += Console.WriteLine;
            Levels.Register();
            Engine.LoadLevel((int)Scenes.Garage);

            string line;
            // ReadLine returns null at end of input, which ends the program.
            while ((line = Console.ReadLine()) != null)
            {
                Run(line);
            }
        }

        /// <summary>
        /// Runs one command line: frames, pointer and key input, a click on a named object, or show.
        /// </summary>
        public static void Run(string line)
        {
            // Empty entries are dropped, so repeated spaces are fine. A blank line gives a null
            // command, which matches no branch and prints nothing.
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var command = words.FirstOrDefault();
            if (command == "frames")
            {
                // "frames 3" runs three frames; 0 or a negative count runs none, and a missing
                // count throws.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
            }
            else if (command == "down" || command == "move")
            {
                // move only sets the pointer position; down also presses at that position.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                if (command == "down")
                {
                    Input.Press(true);
                }
            }
            else if (command == "up")
            {
                Input.Press(false);
            }
            else if (command == "key")
            {
                // The key name must match a KeyCode member by its exact case; only a release is
                // sent.
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
            }
            else if (command == "click")
            {
                // Without an index the first match is clicked: "click Restart" is the same as
                // "click Restart 0".
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
            }
            else if (command == "show")
            {
                Show();
            }
            else if (command != null)
            {
                Console.WriteLine("unknown command: " + line);
            }
        }

        /// <summary>
        /// The n-th active object of that name: its button's onClick, else its BaseGUI's Touched, else
        /// a line that it has nothing to click.
        /// </summary>
        public static void Click(string name, int n)
        {
            // ElementAtOrDefault gives null when there are n or fewer matches, which leads to the
            // message below.
            var go = Engine.Active().Where(g => g.name == name).ElementAtOrDefault(n);
            if (go == null)
            {
                Console.WriteLine("no active object " + name + " " + n);
            }
            else if (go.GetComponent<Button>() != null)
            {
                // A Button takes precedence over a BaseGUI on the same object.
                go.GetComponent<Button>().onClick.Invoke();
            }
            else if (go.GetComponent<BaseGUI>() != null)
            {
                go.GetComponent<BaseGUI>().Touched();
            }
            else
            {
                Console.WriteLine("nothing to click on " + name + " " + n);
            }
        }

        private static void Show()
        {
            Console.WriteLine("level " + Engine.LoadedLevel);
            foreach (var go in Engine.Active())
            {
                var text = go.GetComponent<Text>();
                var vehicle = go.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;
                if (text != null)
                {
                    // Newlines are replaced so each object prints on one line; null text prints as
                    // empty.
                    Console.WriteLine("text " + go.name + ": " + (text.text ?? "").Replace(Environment.NewLine, " | "));
                }
                else if (go.GetComponent<Image>() != null)
                {
                    Console.WriteLine("image " + go.name + " width " + ((RectTransform)go.transform).rect.width.ToString("F1"));
                }
                else if (vehicle != null)
                {
                    // The wheel spins around its own x axis: its signed angle there.
                    var wheel = go.transform.Find("Wheel").localRotation;
                    // For a rotation about x alone, x = sin(θ/2) and w = cos(θ/2), so 2·atan2
                    // gives θ. Repeat then wraps it into [-180, 180): 270° gives -90.
                    var spin = Mathf.Repeat(2 * Mathf.Atan2(wheel.x, wheel.w) * Mathf.Rad2Deg + 180, 360) - 180;
                    Console.WriteLine("vehicle " + go.name + " at " + go.transform.position + " life " + vehicle.Life + "/" + vehicle.MaxLife
                        + " heading " + go.transform.eulerAngles.y.ToString("F1") + " Wheel " + spin.ToString("F1")
                        + " Dust " + (go.transform.Find("Dust").GetComponent<ParticleSystem>().enableEmission ? "on" : "off"));
                }
                else if (go.GetComponent(typeof(IShell)) != null || go.GetComponent<BasePowerUp>() != null)
                {
                    Console.WriteLine((go.GetComponent<BasePowerUp>() != null ? "power-up " : "shell ") + go.name + " at " + go.transform.position);
                }
            }
            // Immediate-mode GUI entries from GUI.LastPass print after all objects.
            foreach (var drawn in GUI.LastPass)
            {
                Console.WriteLine("gui " + drawn);
            }
        }
    }
}
