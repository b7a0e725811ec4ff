// The start: registers the two scene builders, loads the menu and runs typed commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Parsing and formatting both use the invariant culture, so "0.5" parses and prints with a
        /// dot on any machine.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Start()
        {
            // Each builder sets loaded after making its scene, which lets Settle run that scene's
            // first frame.
            Engine.RegisterScene("menu", () => { MenuScene.Make(); loaded = true; });
            Engine.RegisterScene("game", () => { GameScene.Make(); loaded = true; });
            Application.identifier = "com.wildanimal.pandafamily";
            SceneManager.LoadScene("menu");
            Frame();
        }

        // A newly loaded scene gets its first frame (Start, Update) before the next command, as on screen.
        static bool loaded;
        static void Frame()
        {
            // Advances one engine frame, then gives any scene loaded during it one extra frame.
            Engine.Frame();
            Settle();
        }

        static void Settle()
        {
            // Clears the flag first, so a scene is settled only once.
            if (loaded) { loaded = false; Engine.Frame(); }
        }

        public static void Main()
        {
            Start();
            string line;
            // The loop ends on end of input, on "quit", or when the engine asks to quit, in which
            // case PlayerPrefs are saved.
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(Run(line));
                if (line.Trim() == "quit") break;
                if (Engine.QuitRequested) { PlayerPrefs.Save(); break; }
            }
        }

        public static string Run(string line)
        {
            TextWriter real = Console.Out;
            var output = new StringWriter(Inv);
            Console.SetOut(output);
            // Split with a count of 2 gives the command word and the rest; for example, "axis
            // Horizontal 0.5" gives "axis" and "Horizontal 0.5".
            try { Command(line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("bad arguments: " + line); }
            finally { Console.SetOut(real); }
            return output.ToString();
        }

        static void Command(string[] words)
        {
            if (words.Length == 0) return;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click": Click(arg); break;
                case "axis":
                    // A missing value makes a[1] throw IndexOutOfRangeException, which Run reports
                    // as bad arguments.
                    string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    CrossPlatformInputManager.SetAxis(a[0], float.Parse(a[1], Inv));
                    break;
                // Runs the engine for the given seconds, then settles any scene loaded during that
                // time.
                case "wait": Engine.Run(float.Parse(arg, Inv)); Settle(); break;
                case "show": Show(); break;
                case "pos": Pos(arg); break;
                // Saves here; Main breaks out of its loop after printing.
                case "quit": PlayerPrefs.Save(); break;
                default: Console.WriteLine("unknown command"); break;
            }
        }

        static void Click(string name)
        {
            // Find matches by object name, and a missing object is reported the same way as a
            // missing button.
            GameObject go = GameObject.Find(name);
            Button button = go ? go.GetComponent<Button>() : null;
            if (!button) Console.WriteLine("no button " + name);
            else if (!button.interactable || !button.enabled) Console.WriteLine(name + " is not interactable");
            else
            {
                // A handler's exception is logged and not passed on, and a frame still runs
                // afterwards.
                try { button.onClick.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Frame();
        }

        // Behaviours come in creation order, so Texts, Buttons and Images print as they were made.
        static void Show()
        {
            Console.WriteLine(Engine.SceneName);
            foreach (Behaviour c in UnityEngine.Object.FindObjectsOfType<Behaviour>())
            {
                if (c is Text t) Console.WriteLine(t.name + ": " + t.text);
                else if (c is Button b) Console.WriteLine("[" + b.name + "]" + (b.interactable ? "" : " (off)"));
                else if (c is Image i && i.fillAmount < 1f) Console.WriteLine(i.name + " fill " + i.fillAmount.ToString("F2", Inv));
            }
        }

        static void Pos(string name)
        {
            GameObject go = GameObject.Find(name);
            if (!go) { Console.WriteLine("no object " + name); return; }
            Transform t = go.transform;
            Vector3 p = t.position;
            // Prints the world position, the yaw and the x scale, each to two decimals.
            Console.WriteLine(string.Format(Inv, "{0} {1:F2} {2:F2} {3:F2} angle {4:F2} scale {5:F2}",
                name, p.x, p.y, p.z, t.eulerAngles.y, t.localScale.x));
        }
    }
}
