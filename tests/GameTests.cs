/*
 * Xunit tests that play missions through the Play helper and check the outcome. Play.Game loads a
 * mission level. Play.Run runs script commands such as click, axis, wait, show and pos, and
 * returns the text it prints. Play.At takes x and z coordinates and optional commands. Assertions
 * read that text, the singletons, StaticData and PlayerPrefs. Every test ends with Play.NoErrors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// These are expression-bodied, so each access reads the current singleton again and
        /// follows a restart, as G7 does after Restart.
        /// </summary>
        static PlayerController P => PlayerController.Instance;
        static PlayerStats Stats => P.Stats;
        static MainConroller Main => MainConroller.Instance;

        /// <summary>
        /// Looks up the NPC by its key through BotController and stands it on the ground plane y =
        /// 0, where the physics stub treats a body as landed.
        /// </summary>
        static NPCBehaviour Bot(string key, float x, float z)
        {
            NPCBehaviour npc = BotController.Instance.FindWithKey(key);
            npc.transform.position = new Vector3(x, 0, z);
            return npc;
        }

        [Fact]
        public void G1_MissionStart_ShowsTaskAndSpawnsTarget()
        {
            Play.Game(1);
            string screen = Play.Run("show");
            // Mission 1 shows its task both as a message and as the mission line, with 0 of 1
            // targets done.
            Assert.Contains("MessageText: Hunt the wolves\nMissionText: Hunt the wolves\nProgress: Completed: 0/1", screen);
            TaskController tc = Main.task_controller;
            NPCBehaviour target = tc.current_task.point.GetComponent<NPCBehaviour>();
            Assert.True(target.dontDestroy);
            Assert.Equal("wolf", target.task_key[0]);
            // The task controller sits on its target, and the Arrow object points the player at
            // it.
            Assert.Equal(target.transform.position, tc.transform.position);
            Assert.NotNull(GameObject.Find("Arrow"));
            Play.NoErrors();
        }

        [Fact]
        public void G2_Joystick_MovesAndTurnsThePlayer()
        {
            Play.Game(0);
            // One second at full Vertical axis moves the player 4.90 along z. One second at full
            // Horizontal turns the player to 84 degrees.
            Assert.Contains("Player 0.00 0.00 4.90 angle 0.00", Play.Run("axis Vertical 1", "wait 1", "axis Vertical 0", "pos Player"));
            Assert.Contains("angle 84.00", Play.Run("axis Horizontal 1", "wait 1", "axis Horizontal 0", "pos Player"));
            Play.NoErrors();
        }

        [Fact]
        public void G3_Attack_KillPaysExperienceAndGoldAndLevelsUp()
        {
            Play.Game(0);
            // Every achievement is marked completed first, so no achievement message or reward
            // gets into this test's screen.
            Array.ForEach(GameDataContainer.Instance.achievements.achievements, a => a.info.Completed = true);
            StaticData.PlayerLevel = 6;
            StaticData.Experience = 90;
            NPCBehaviour wolf = Bot("wolf", 0, 2);
            Play.Run("wait 0.1", "click Attack");
            // One hit leaves 20 of 30 health, so each normal hit takes 10 and three hits kill. The
            // 0.6 s waits space the next clicks.
            Assert.Equal(20f / 30f, wolf.GetComponentInChildren<HealthIndicator>().value, 3);
            string screen = Play.Run("wait 0.6", "click Attack", "wait 0.6", "click Attack", "show", "pos Player");
            Assert.False(wolf.Alive);
            // The kill pays 40 gold, shown as a "+40" popup, and takes 90 experience past the
            // level 6 threshold to level 7.
            Assert.Equal(7, StaticData.PlayerLevel);
            Assert.Contains("Gold: 40", screen);
            Assert.Contains("MessageText: Level UP!", screen);
            Assert.Contains("scale 0.75", screen);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<InGamePopup>(), p => p.text.text == "+40");
            StaticData.PlayerLevel = 21;
            wolf = Bot("wolf", 0, 2);
            Play.Run("wait 0.6");
            UnityEngine.Random.InitState(14); // the next roll, 0.04, is a critical hit
            Play.Run("click Attack");
            // The critical hit leaves 10 of 30 health, so it takes 20, twice a normal hit.
            Assert.Equal(10f / 30f, wolf.GetComponentInChildren<HealthIndicator>().value, 3);
            Play.NoErrors();
        }

        [Fact]
        public void G4_JumpAndDash_WithCooldowns()
        {
            Play.Game(0);
            string screen = Play.Run("click Dash", "axis Vertical 1", "wait 0.5", "axis Vertical 0", "show", "pos Player");
            // The show text marks a button that is not interactable with "(off)". Dash reaches
            // 4.80 after half a second, against 4.90 for a whole second of walking.
            Assert.Contains("[Dash] (off)", screen);
            Assert.Contains("Player 0.00 0.00 4.80", screen);
            screen = Play.Run("click Jump", "wait 0.1", "show", "pos Player");
            // Jump is off right after use, its cooldown fill starts below 1, and the player is off
            // the ground 0.1 s later.
            Assert.Contains("[Jump] (off)\nJumpFill fill 0.", screen);
            Assert.Matches("Player 0.00 0.[1-9]", screen);
            // One more second restores the Jump button.
            Assert.Contains("[Jump]\n", Play.Run("wait 1", "show"));
            Play.NoErrors();
        }

        [Fact]
        public void G5_EatAndDrink_RaiseStatsAndTheLakeCompletesMission2()
        {
            Play.Game(2);
            Stats[StatType.hunger] = 50;
            Stats[StatType.water] = 10;
            // At (-2, 7) there is food, so the Eat button shows.
            Assert.Contains("[Eat]", Play.At(-2, 7, "show"));
            Play.Run("click Eat", "wait 0.1");
            // Eating takes hunger from 50 to 70 (+20) and leaves exactly one Apple.
            Assert.Equal(70, Stats[StatType.hunger]);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Food>(), f => f.name == "Apple");
            Play.At(10, 12, "click Eat");
            // The barrel at (10, 12) adds 40 water (10 to 50), then its collider is disabled.
            Assert.Equal(50, Stats[StatType.water]);
            Assert.False(GameObject.Find("Barrel").GetComponent<Collider>().enabled);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<InGamePopup>(), p => p.text.text.StartsWith("Water +40"));
            Play.At(0, 33, "click Eat");
            // The lake at (0, 33) adds 20 more (50 to 70) and completes mission 2, so the highest
            // level reaches 3.
            Assert.Equal(70, Stats[StatType.water]);
            Assert.Equal(3, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Fact]
        public void G6_HungerAndThirst_DrainThenHurt()
        {
            Play.Game(0);
            Stats[StatType.hunger] = 0;
            Stats[StatType.water] = 0;
            string screen = Play.Run("wait 5.1", "show");
            // With hunger and water both at zero, 5.1 s take health from 100 to 85. The fill shows
            // 85/100 = 0.85, and both indicators panic.
            Assert.Equal(85, Stats[StatType.health]);
            Assert.Contains("HealthFill fill 0.85", screen);
            Assert.True(P.hunger_indicator.Panic);
            Assert.True(P.water_indicator.Panic);
            Play.NoErrors();
        }

        [Fact]
        public void G7_Herd_BefriendBreedAndComeBack()
        {
            Play.Game(0);
            var panda = (Ally)Bot("panda", 2, 0);
            Play.Run("wait 0.1", "click Ally");
            // The first Ally click befriends the panda. The second is refused below player level
            // 2.
            Assert.True(panda.ally);
            Assert.Contains("MessageText: You must be at lest level 2 to breed", Play.Run("wait 0.1", "show"));
            StaticData.PlayerLevel = 2;
            Play.Run("wait 0.1", "click Ally");
            // At level 2 the same click breeds, spawning a Child.
            Assert.NotNull(GameObject.Find("Child"));
            Play.At(0, 20);
            Play.Run("wait 2");
            // After the player moves 20 away, two seconds of following bring the panda back within
            // 19 units.
            Assert.True((panda.transform.position - P.transform.position).magnitude < 19f);
            Play.Run("click MenuIcon", "click Restart");
            // After a restart both the panda and its child are still allies.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Ally>().Count(a => a.ally));
            Play.NoErrors();
        }

        [Fact]
        public void G8_Enemies_HitInMeleeAndWithFireballUntilDeath()
        {
            Play.Game(0);
            Stats[StatType.health] = 15;
            Bot("wolf", 0, 2);
            Bot("dragon", 0, 8);
            string screen = Play.Run("wait 0.1", "show");
            // The wolf next to the player bites within 0.1 s, taking health from 15 to 10 and
            // showing the damage flash.
            Assert.Equal(10, Stats[StatType.health]);
            Assert.NotNull(GameObject.Find("DamageFlash"));
            screen = Play.Run("wait 0.7", "show");
            // Within another 0.7 s the dragon's fireball takes the rest. The lose screen shows and
            // the game freezes at timeScale 0.
            Assert.Equal(0, Stats[StatType.health]);
            Assert.Contains("LoseTitle: You died", screen);
            Assert.Equal(0f, Time.timeScale);
            Play.NoErrors();
        }

        [Fact]
        public void G9_TakeMission_CompletesAndPaysTheReward()
        {
            Play.Game(5);
            // Grabbing at (15, -8) does not complete the mission by itself.
            Assert.Contains("Progress: Completed: 0/1", Play.At(15, -8, "click Grab", "show"));
            Play.At(0, -30);
            // Bringing the item to (0, -30) completes mission 5, so the highest level becomes 6.
            Assert.Equal(6, StaticData.HigestLevel);
            string screen = Play.Run("wait 2", "show");
            Assert.Contains("WinTitle: Mission complete!", screen);
            Assert.Contains("FakeMessageText: Interstitial", screen);
            // The win screen comes after 2 s with an interstitial ad. The 200 reward shows 1.1 s
            // later and is saved as Gold.
            Assert.Contains("WinMoney: 200", Play.Run("wait 1.1", "show"));
            Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
            Play.NoErrors();
        }

        [Fact]
        public void G10_WinAndLoseScreens_NextRestartMenu()
        {
            Play.Game(1);
            // Next after a debug win moves from mission 1 to mission 2, and WinRestart replays
            // mission 2.
            Assert.Contains("MissionText: Drink water", Play.Run("click DebugWin", "click Next", "show"));
            Assert.Equal(2, StaticData.MissionLevel);
            Assert.Contains("MissionText: Drink water", Play.Run("click DebugWin", "click WinRestart", "show"));
            // Leaving the win screen resumes time.
            Assert.Equal(1f, Time.timeScale);
            P.TakeDamege(1000);
            // After a fatal hit, the lose screen's menu button returns to the menu, whose show
            // text starts with "menu", and time is resumed.
            Assert.StartsWith("menu\n", Play.Run("click LoseMenu", "show"));
            Assert.Equal(1f, Time.timeScale);
            Play.NoErrors();
        }

        [Fact]
        public void G11_Upgrades_BuyRaisesMaximumAndTakesThePrice()
        {
            Play.Game(0);
            StaticData.GoldCurrent = 1100;
            // Water upgrade level 9 makes one purchase its last, so BuyWater disappears. 1100 gold
            // pays for exactly one water and two health upgrades.
            StaticData.StatLevels[StatType.water] = 9;
            string screen = Play.Run("click MenuIcon", "click Upgrade", "click BuyWater", "click BuyHealth", "click BuyHealth", "show");
            Assert.Contains("Gold: 0", screen);
            Assert.Contains("UpgradeGold: 0", screen);
            Assert.Contains("HealthPrice: 200", screen);
            Assert.Contains("[BuyHealth]", screen);
            Assert.DoesNotContain("[BuyWater]", screen);
            // Two health upgrades raise its maximum to 110. The water upgrade raises its maximum
            // to 200.
            Assert.Equal(110, Stats.GetMaxValue(StatType.health));
            Assert.Equal(200, Stats.GetMaxValue(StatType.water));
            Play.NoErrors();
        }

        [Fact]
        public void G12_Tutorial_StepsThenSavesAndPlays()
        {
            // The false argument leaves the tutorial on, and the tutorial pauses the game.
            Play.Game(0, false);
            Assert.Equal(0f, Time.timeScale);
            string screen = Play.Run(Enumerable.Repeat("click TutorialNext", 8).Append("show").ToArray());
            // Eight Next clicks reach a step where Next is disabled and the player must press the
            // panda icon.
            Assert.Contains("TutorialNext is not interactable", screen);
            Assert.Contains("TutorialMessage: Hit the panda icon", screen);
            var tutorial = GameObject.Find("Tutorial").GetComponent<TutorialController>();
            tutorial.NextStep(); // the shown step's button goes back to its place
            Assert.NotSame(tutorial.transform, GameObject.Find("MenuIcon").transform.parent);
            tutorial.PrewStep();
            // The remaining steps go through the menu and the upgrade panel.
            screen = Play.Run("click MenuIcon", "click TutorialNext", "click Upgrade", "click TutorialNext", "click Close", "show");
            Assert.Contains("TutorialMessage: Good luck!", screen);
            Play.Run("click TutorialNext");
            // The last Next saves TutorialCompleted = 1, removes the tutorial and resumes time.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
            Assert.Null(GameObject.Find("Tutorial"));
            Assert.Equal(1f, Time.timeScale);
            Play.NoErrors();
        }

        [Fact]
        public void G13_Earn_RewardedAdPays50()
        {
            Play.Game(0);
            string screen = Play.Run("click MenuIcon", "click Earn", "show");
            // The Earn button plays a rewarded ad, adds 50 gold and saves it at once.
            Assert.Contains("Gold: 50", screen);
            Assert.Contains("FakeMessageText: Incentivized", screen);
            Assert.Equal(50, PlayerPrefs.GetInt("Gold"));
            Play.NoErrors();
        }

        [Fact]
        public void G14_Ads_InterstitialOnDeathAndFreePlayTimer()
        {
            Play.Game(0);
            // The timer is cut to one second so that the free-play interstitial comes within the
            // test.
            MIBEVO_Show.Instance.timer = 1f;
            P.TakeDamege(1000);
            // Death shows an interstitial with a close button.
            Assert.Contains("FakeMessageText: Interstitial\n[CloseButton]", Play.Run("show"));
            Assert.DoesNotContain("FakeMessageText", Play.Run("click CloseButton", "click LoseRestart", "show"));
            // After a restart no ad shows until the 1 s timer runs out.
            Assert.Contains("FakeMessageText: Interstitial", Play.Run("wait 1.1", "show"));
            Assert.DoesNotContain("FakeMessageText", Play.Run("click CloseButton", "wait 0.5", "show"));
            MIBEVO_Show.Instance.show_on_first_run = true; // shown on the first enable only
            for (int i = 0; i < 2; i++)
            {
                MIBEVO_Show.Instance.gameObject.SetActive(false);
                MIBEVO_Show.Instance.gameObject.SetActive(true);
                // With show_on_first_run, re-enabling the object shows the ad on the first pass of
                // this loop only.
                Assert.Equal(i == 0, Play.Run("show").Contains("FakeMessageText: Interstitial"));
                Play.Run("click CloseButton");
            }
            Play.NoErrors();
        }

        [Fact]
        public void G15_Radar_ShowsColouredDotsTurningWithThePlayer()
        {
            Play.Game(0);
            // Turning the player to 90 degrees turns the radar to 90 about z after one frame.
            P.transform.rotation = Quaternion.Euler(0, 90, 0);
            Play.Run("wait 0.1");
            UnityEngine.UI.Image[] dots = Main.radar.radarObjects;
            // Radar dots are named and coloured by kind: red for enemies, yellow for neutrals,
            // green for friends.
            Assert.Contains(dots, d => d.name.StartsWith("Enemy") && d.color == Color.red);
            Assert.Contains(dots, d => d.name.StartsWith("Neutral") && d.color == Color.yellow);
            Assert.Contains(dots, d => d.name.StartsWith("Friend") && d.color == Color.green);
            Assert.Equal(90f, Main.radar.transform.eulerAngles.z, 1);
            Play.NoErrors();
        }

        [Fact]
        public void G16_Achievements_CompleteInPlayWithPopup()
        {
            Play.Game(0);
            // Three drinks at the lake complete the "Drink 3 times" achievement.
            Play.At(0, 33, "click Eat", "click Eat", "click Eat");
            Assert.Contains("MessageText: Drink 3 times", Play.Run("show"));
            P.TakeDamege(1000);
            Assert.Contains("MessageText: Die once", Play.Run("wait 0.1", "show"));
            // The death adds "Die once", so two achievements end completed.
            Assert.Equal(2, GameDataContainer.Instance.achievements.achievements.Count(a => a.info.Completed));
            Play.NoErrors();
        }

        [Fact]
        public void G17_DebugPanel()
        {
            Play.Game(0);
            Stats[StatType.hunger] = 10;
            // The debug buttons in turn raise the level to 2, set gold to 1000, refill hunger from
            // 10 to 100 and force a win.
            string screen = Play.Run("click DebugLevel", "click DebugGold", "click DebugRefill", "click DebugWin", "show");
            Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
            Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
            Assert.Equal(100, Stats[StatType.hunger]);
            Assert.Contains("WinTitle: Mission complete!", screen);
            // DebugClear wipes the saved gold and returns to the menu.
            Assert.StartsWith("menu\n", Play.Run("click DebugClear", "show"));
            Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
            Play.NoErrors();
        }

        [Fact]
        public void G18_Teleport_NextToTheMissionTarget()
        {
            Play.Game(3);
            // Teleport puts the player next to mission 3's target at (25, 0, -17), facing 180
            // degrees.
            Assert.Contains("Player 25.00 0.00 -17.00 angle 180.00", Play.Run("click Teleport", "pos Player"));
            Play.NoErrors();
        }

        [Fact]
        public void G19_LostCub_FollowsToItsMotherAndCompletes()
        {
            Play.Game(6);
            int completes = 0;
            // The handler counts completions, so a second completion would show up in the count.
            Main.task_controller.OnComplete += () => completes++;
            var cub = GameObject.Find("Cub").GetComponent<FollwingAnimals>();
            Play.At(-30, 30);
            // Waits in 0.1 s steps, at most 200 of them (20 s), for the cub to start heading to
            // its mother.
            for (int i = 0; i < 200 && !cub.TofindMother; i++) Play.Run("wait 0.1");
            Assert.True(cub.TofindMother);
            Transform mother = GameObject.Find("Mother").transform;
            mother.position += Vector3.right * 100; // the cub leaves her trigger and enters it again
            Play.Run("wait 0.1");
            mother.position -= Vector3.right * 100;
            Play.Run("wait 20");
            // Entering the mother's trigger a second time does not complete the mission again.
            // Completing mission 6 sets the highest level to 7.
            Assert.Equal(1, completes);
            Assert.Equal(7, StaticData.HigestLevel);
            Assert.Contains("WinTitle", Play.Run("wait 2", "show"));
            Play.NoErrors();
        }

        /// <summary>
        /// Each row sets the level, its sky, the player's start position, and whether the lost cub
        /// exists.
        /// </summary>
        [Theory]
        [InlineData(2, "DaySky", "0.00 0.00 22.00", false)]
        [InlineData(4, "NightSky", "0.00 0.00 0.00", false)]
        [InlineData(6, "DaySky", "0.00 0.00 0.00", true)]
        public void G20_LevelScenery(int level, string sky, string start, bool cub)
        {
            Play.Game(level);
            Assert.Equal(sky, RenderSettings.skybox.name);
            // Night levels dim the light to 0.25. Day levels use 1.03.
            Assert.Equal(sky == "NightSky" ? 0.25f : 1.03f, UnityEngine.Object.FindObjectOfType<Light>().intensity);
            Assert.Contains("Player " + start, Play.Run("pos Player"));
            Assert.Equal(cub, GameObject.Find("Cub") != null);
            Play.NoErrors();
        }

        [Fact]
        public void G21_AnimalHabits_HomeHopsAndHealthBars()
        {
            Play.Game(0);
            NPCBehaviour deer = Bot("deer", 10, 0), wolf = BotController.Instance.FindWithKey("wolf");
            Vector3 home = wolf.transform.position;
            // Samples the deer's height over ten 0.02 s steps. Any height above 0 shows that it
            // hops.
            Assert.True(Enumerable.Range(0, 10).Max(_ => { Play.Run("wait 0.02"); return deer.transform.position.y; }) > 0f);
            Assert.Equal(243.4f, deer.GetComponentInChildren<HealthIndicator>().transform.eulerAngles.y, 1); // the camera is 5 behind the half-size player
            Play.At(500, 0);
            wolf.transform.position = home + Vector3.right * 5;
            Play.Run("wait 0.1");
            // With the player 500 away, a wolf pushed 5 from home is back exactly at home within
            // 0.1 s.
            Assert.Equal(home, wolf.transform.position);
            Play.NoErrors();
        }

        [Fact]
        public void G22_Effects_FlowerWaterAndColourRamp()
        {
            Play.Game(0);
            Play.Run("wait 1");
            Vector2 glow = GameObject.Find("Flower").GetComponent<MeshRenderer>().materials[1].GetTextureOffset("_MainTex");
            // After a second the flower's glow texture has scrolled, with x rising and y always
            // -x.
            Assert.True(glow.x > 0f && glow.y == -glow.x);
            Assert.NotEqual(new Vector4(0, 0, 0, 0), GameObject.Find("Lake").GetComponent<MeshRenderer>().sharedMaterial.GetVector("_WaveOffset"));
            var ramp = P.camera.GetComponent<ColorCorrectionEffect>();
            // The colour correction effect blits with its own material, with the ramp texture
            // bound as _RampTex.
            Assert.Same(ramp.material, Graphics.lastMaterial);
            Assert.Same(ramp.textureRamp, Graphics.lastMaterial.GetTexture("_RampTex"));
            Play.NoErrors();
        }

        [Fact]
        public void G23_MessagesFloatingTextsAndSounds()
        {
            Play.Game(1);
            Assert.Contains("MessageText: Hunt the wolves", Play.Run("show"));
            // The mission message disappears within 4.1 s.
            Assert.DoesNotContain("MessageText", Play.Run("wait 4.1", "show"));
            var log = new StringWriter();
            TextWriter err = Console.Error;
            // Standard error is redirected to catch the PlayOneShot log lines. It is put back in
            // finally, so a failing step does not leave it redirected.
            Console.SetError(log);
            try { Play.At(-2, 7, "click Eat", "click Attack", "click Jump"); }
            finally { Console.SetError(err); }
            // The sounds play in the same order as the actions: eat, attack, jump.
            Assert.Contains("PlayOneShot eat\nPlayOneShot attack\nPlayOneShot jump", log.ToString().Replace("\r", ""));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<InGamePopup>(), p => p.text.text.StartsWith("Health +5"));
            Play.Run("wait 1.1");
            // Floating popups such as "Health +5" are gone 1.1 s later.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<InGamePopup>());
            Play.NoErrors();
        }
    }
}
