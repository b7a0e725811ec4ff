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
