// Drives the game as a player does: the host's own command handling on the scenes the host builds.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        // A fresh run on cleared progress, at the menu; tutorialDone skips the first-launch tutorial.
        public static void Menu(bool tutorialDone = true)
        {
            Engine.Reset();
            Random.InitState(1); // where the animals spawn
            Program.Start();
            PlayerPrefs.DeleteAll();
            StaticData.LoadDefault();
            StaticData.TutorialCompleted = tutorialDone;
            StaticData.Save();
            Run("axis Horizontal 0", "axis Vertical 0");
        }

        // The game scene on a level, entered from the menu as a player does (level 0 = free play).
        public static void Game(int level, bool tutorialDone = true)
        {
            Menu(tutorialDone);
            Enter(level);
        }

        public static void Enter(int level)
        {
            if (level == 0) Run("click FreePlay");
            else
            {
                if (StaticData.HigestLevel < level) StaticData.HigestLevel = level;
                Run(new[] { "click Play" }.Concat(Enumerable.Repeat("click Forw", (level - 1) / 15)).Append("click " + level).ToArray());
            }
            Run("wait 0.04"); // Start has run and what it destroyed is gone
        }

        // The player walks to (x, z); a short wait lets the triggers see it.
        public static string At(float x, float z, params string[] then) => At(new Vector3(x, 0, z), then);

        public static string At(Vector3 at, params string[] then)
        {
            PlayerController.Instance.transform.position = at;
            return Run(then.Prepend("wait 0.1").ToArray());
        }

        public static string Run(params string[] commands)
        {
            return string.Concat(commands.Select(Program.Run));
        }

        public static void NoErrors()
        {
            Assert.Empty(Engine.Errors);
        }
    }
}
