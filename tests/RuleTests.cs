// The rules and branches the jobs rest on, on the scenes the host builds.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// These are read anew on each use because every Play.Menu resets the engine and restarts
        /// the program, so a cached reference would point at the previous run's objects.
        /// </summary>
        static TaskController Tasks => MainConroller.Instance.task_controller;
        static PlayerStats Stats => PlayerController.Instance.Stats;
        static BotController Bots => BotController.Instance;
        /// <summary>
        /// This follows the current task's point, so it names a different NPC once the task
        /// retargets.
        /// </summary>
        static NPCBehaviour Target => Tasks.current_task.point.GetComponent<NPCBehaviour>();

        /// <summary>
        /// Damage equal to the current health brings it to zero in a single hit.
        /// </summary>
        static void Kill(NPCBehaviour npc) => npc.TakeDamage(npc.health);

        /// <summary>
        /// Returns the first rendered line that starts with name, or null if none does. Tests
        /// compare the whole line, so "Progress: " alone means the progress text is empty.
        /// </summary>
        static string Line(string name) => Play.Run("show").Split('\n').FirstOrDefault(l => l.StartsWith(name));

        [Fact]
        public void TaskController_Kill_RetargetsInTheZone_OutsideOnlyTheCountDrops()
        {
            Play.Game(15); // two wolves, zone 3 around the target
            NPCBehaviour first = Target;
            // The player stands on the zone center, so the first kill happens inside the zone. The
            // task is expected to point at a new living target and count 1 of 2.
            Play.At(Tasks.transform.position);
            Kill(first);
            Assert.NotSame(first, Target);
            Assert.True(Target.Alive);
            Assert.Equal("Progress: Completed: 1/2", Line("Progress:"));
            // At the origin the player is outside the zone of radius 3. The kill only drops
            // TotalReq to 0, and the shown progress stays 1/2.
            Play.At(Vector3.zero);
            Kill(Target);
            Assert.Equal(0, Tasks.current_task.TotalReq);
            Assert.Equal("Progress: Completed: 1/2", Line("Progress:"));
            Tasks.SetTask(15); // the template keeps its count
            Assert.Equal("Progress: Completed: 0/2", Line("Progress:"));
            Play.NoErrors();
        }

        [Theory]
        [InlineData(13, "dragon")] // Save
        [InlineData(11, "wolf")]   // KillThemAll
        public void TaskController_SaveAndKillThemAll_CountKeyedDeathsAnywhere(int level, string key)
        {
            Play.Game(level);
            Transform point = Tasks.current_task.point;
            // A deer is keyed for neither level, so its death leaves progress at 0/2. Two deaths
            // of the keyed animal finish the mission without the player going anywhere, and the
            // task point stays the same between them.
            Kill(Bots.FindWithKey("deer"));
            Assert.Equal("Progress: Completed: 0/2", Line("Progress:"));
            Kill(Bots.FindWithKey(key));
            Assert.Equal("Progress: Completed: 1/2", Line("Progress:"));
            Assert.Same(point, Tasks.current_task.point);
            Kill(Bots.FindWithKey(key));
            // Finishing raises HigestLevel from level to level + 1, for example from 13 to 14.
            Assert.Equal(level + 1, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Fact]
        public void TaskController_Eat_CountsEatenAnimalsAndQuestFood()
        {
            Play.Game(16); // eat two deer, no zone
            NPCBehaviour deer = Target;
            Kill(deer);
            // Only eating the corpse counts, not the kill. The task point then moves off the eaten
            // deer.
            deer.Eated();
            Assert.Equal("Progress: Completed: 1/2", Line("Progress:"));
            Assert.NotSame(deer.transform, Tasks.current_task.point);
            // The apple counts as quest food and is the second of two, so the mission completes
            // and level 17 opens.
            GameObject.Find("Apple").GetComponent<Food>().Eated();
            Assert.Equal(17, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Fact]
        public void TaskController_EatWithZone_OutsideCountsOnlyKeyedAnimals()
        {
            Play.Game(9); // eat one deer
            // The radius is set on the live task to give it a zone, and (0, -15) is outside it.
            // There the wolf and the apple don't count, but the keyed deer still does and finishes
            // the mission.
            Tasks.current_task.radius = 3f;
            Play.At(0, -15);
            NPCBehaviour wolf = Bots.FindWithKey("wolf");
            Kill(wolf);
            wolf.Eated();
            GameObject.Find("Apple").GetComponent<Food>().Eated();
            Assert.Equal("Progress: Completed: 0/1", Line("Progress:"));
            NPCBehaviour deer = Bots.FindWithKey("deer");
            Kill(deer);
            deer.Eated();
            Assert.Equal(10, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Fact]
        public void TaskController_Take_GrabMovesZoneToTakePoint_DropBringsItBack()
        {
            Play.Game(5);
            Transform piglet = Tasks.current_task.point;
            // Standing on the piglet sets correct_zone but doesn't complete level 5.
            Play.At(piglet.position);
            Assert.True(Tasks.correct_zone);
            Assert.Equal(5, StaticData.HigestLevel);
            // After Grab and a bit more than a second, the zone center has moved to takePoint and
            // correct_zone is cleared. Drop puts the zone back on the piglet. Neither step opens
            // level 6.
            Play.Run("click Grab", "wait 1.1");
            Assert.Equal(Tasks.current_task.takePoint.position, Tasks.transform.position);
            Assert.False(Tasks.correct_zone);
            Play.Run("click Drop");
            Assert.Equal(piglet.position, Tasks.transform.position);
            Assert.Equal(5, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Theory]
        [InlineData(3)] // Reach
        [InlineData(7)] // Bring
        public void TaskController_ReachAndBring_CompleteOnEnteringTheZone(int level)
        {
            Play.Game(level);
            Assert.Equal(level, StaticData.HigestLevel);
            // Reaching the zone center alone is enough: HigestLevel goes from level to level + 1.
            Play.At(Tasks.transform.position);
            Assert.Equal(level + 1, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Theory]
        [InlineData(0, "Progress: ")]                 // free play
        [InlineData(3, "Progress: ")]                 // Reach
        [InlineData(22, "Progress: Completed: 0/3")]
        public void TaskController_ProgressText_HiddenForFreePlayAndReach(int level, string progress)
        {
            Play.Game(level);
            // Free play and Reach show an empty progress line, while level 22 shows a counted 0/3.
            Assert.Equal(progress, Line("Progress:"));
        }

        [Theory]
        [InlineData(5, 9, 9)]    // a replayed level opens nothing new
        [InlineData(40, 40, 40)] // the last level stays the highest, no Next
        public void TaskController_OnComplete_OpensTheNextLevelOnlyFromTheHighest(int level, int highest, int expected)
        {
            Play.Menu();
            StaticData.HigestLevel = highest;
            Play.Enter(level);
            // The mission is completed directly. The two-second wait lets the win screen appear
            // before it is read.
            Tasks.CompleteMission();
            string win = Play.Run("wait 2.1", "show");
            Assert.Contains("WinTitle: Mission complete!", win);
            Assert.Equal(level < 40, win.Contains("[Next]"));
            // Only a win on the highest level opens the next one. Replaying 5 with 9 open keeps 9,
            // and level 40 stays at 40 with no Next button. The same value must also be saved in
            // PlayerPrefs.
            Assert.Equal(expected, StaticData.HigestLevel);
            Assert.Equal(expected, PlayerPrefs.GetInt("HigestLevel"));
        }

        [Fact]
        public void PlayerStats_ClampBetweenZeroAndMaximum()
        {
            Play.Game(3);
            PlayerStats s = Stats;
            // Trace: health 900 clamps to its maximum of 500. Water −150 gives 0, and decrementing
            // 0 stays 0. Hunger set to −1 clamps to 0, and one increment gives 1.
            s.AddValue(StatType.hunger, 50);
            s[StatType.health] = 900;
            s.AddValue(StatType.water, -150);
            s.Decriment(StatType.water);
            s.SetCurrentValue(StatType.hunger, -1);
            s.Incriment(StatType.hunger);
            Assert.Equal(500, s[StatType.health]);
            Assert.Equal(0, s[StatType.water]);
            Assert.Equal(1, s[StatType.hunger]);
            // A fill shows value over maximum with two decimals, so hunger 1 over 100 reads 0.01.
            Assert.Equal("WaterFill fill 0.00", Line("WaterFill"));
            Assert.Equal("HungerFill fill 0.01", Line("HungerFill"));
        }

        [Fact]
        public void StaticData_LevelsFromExperience_CappedAt21_PricesPerLevel()
        {
            Play.Menu();
            // From level 1, 250 experience ends at level 3 with 50 left. A further 5000 stops at
            // 21, which is also saved, and setting the level to 0 reads back as 1.
            StaticData.AddExp(250);
            Assert.Equal((3, 50), (StaticData.PlayerLevel, StaticData.Experience));
            StaticData.AddExp(5000);
            Assert.Equal(21, StaticData.PlayerLevel);
            Assert.Equal(21, PlayerPrefs.GetInt("PlayerLevel"));
            StaticData.PlayerLevel = 0;
            Assert.Equal(1, StaticData.PlayerLevel);
            StaticData.StatLevels[StatType.water] = 4;
            // Water at upgrade level 4 costs 500, and health at level 0 costs 100.
            Assert.Equal(500, StaticData.GetUpgradePrice(StatType.water));
            Assert.Equal(100, StaticData.GetUpgradePrice(StatType.health));
        }

        [Theory]
        [InlineData(0, 120)]   // free play: health from its upgrades
        [InlineData(3, 500)]   // missions: 500 health
        public void StaticData_StatMaxima_FromUpgradeLevels(int level, int health)
        {
            Play.Menu();
            StaticData.StatLevels[StatType.health] = 2;
            StaticData.StatLevels[StatType.hunger] = 3;
            // Upgrade levels are set before entering, so the maxima are built from them. Hunger at
            // 3 gives 130, water at 0 gives 100, and health at 2 gives 120 in free play but a
            // fixed 500 in missions.
            Play.Enter(level);
            Assert.Equal(health, Stats.GetMaxValue(StatType.health));
            Assert.Equal(130, Stats.GetMaxValue(StatType.hunger));
            Assert.Equal(100, Stats.GetMaxValue(StatType.water));
        }

        [Theory]
        [InlineData(0, 0, 1, true, false)]
        [InlineData(1, 0, 1, false, false)]
        [InlineData(2, 0, 3, true, true)]
        [InlineData(2, 1, 3, true, false)]
        public void StaticData_AllyAndBreedingLevels(int allies, int children, int level, bool ally, bool child)
        {
            Play.Menu();
            StaticData.ally_info.AllyCount = allies;
            StaticData.ally_info.ChildCount = children;
            StaticData.PlayerLevel = level;
            // The next ally level is allies + 1 and the next child level is 2 × (children + 1).
            // With 2 allies, 0 children and level 3, both (3 and 2) are reached. With 1 child the
            // child level is 4, above 3, so breeding is not allowed.
            Assert.Equal((allies + 1, 2 * (children + 1)), (StaticData.ally_info.NextAllyLevel, StaticData.ally_info.NextChildLevel));
            Assert.Equal((ally, child), (StaticData.ally_info.AllyAllowed, StaticData.ally_info.ChildAllowed));
        }

        [Fact]
        public void StaticData_LoadDefault_ResetsAndSavesProgressAndAchievements()
        {
            Play.Menu();
            (StaticData.MissionLevel, StaticData.HigestLevel, StaticData.PlayerLevel) = (7, 9, 5);
            (StaticData.Experience, StaticData.GoldCurrent, StaticData.TutorialCompleted) = (30, 500, true);
            StaticData.StatLevels[StatType.water] = 4;
            (StaticData.ally_info.AllyCount, StaticData.ally_info.ChildCount) = (2, 1);
            Achievement kills = GameDataContainer.Instance.achievements.achievements[2];
            (kills.info.Value, kills.info.Completed) = (5, true);
            // Every value is first set away from its default and saved. LoadDefault must then
            // reset memory, the achievement's info included, and write the defaults back to
            // PlayerPrefs.
            StaticData.Save();
            StaticData.LoadDefault();
            Assert.Equal((1, 1, 1, 0, 0, false), (StaticData.MissionLevel, StaticData.HigestLevel, StaticData.PlayerLevel,
                StaticData.Experience, StaticData.GoldCurrent, StaticData.TutorialCompleted));
            Assert.Equal((0, 0, 0), (StaticData.StatLevels[StatType.water], StaticData.ally_info.AllyCount, StaticData.ally_info.ChildCount));
            Assert.Equal((0, false), (kills.info.Value, kills.info.Completed));
            Assert.Equal((1, 0, 0, 0), (PlayerPrefs.GetInt("HigestLevel"), PlayerPrefs.GetInt("Gold"),
                PlayerPrefs.GetInt("StatLevel_water"), PlayerPrefs.GetInt("AllyCount")));
        }

        [Fact]
        public void UpgradeBox_TooLittleGoldBuysNothing_Level10HidesBuy()
        {
            Play.Game(3);
            // 99 gold is one short of the 100 health price, so the purchase changes neither the
            // level nor the maximum. Water at level 10 hides its Buy button, while hunger keeps
            // its own.
            StaticData.GoldCurrent = 99;
            StaticData.StatLevels[StatType.water] = 10;
            string shop = Play.Run("click MenuIcon", "click Upgrade", "click BuyHealth", "show");
            Assert.Contains("UpgradeGold: 99\n", shop);
            Assert.Contains("HealthPrice: 100\n", shop);
            Assert.Equal(0, StaticData.StatLevels[StatType.health]);
            Assert.Equal(500, Stats.GetMaxValue(StatType.health));
            Assert.Contains("[BuyHunger]", shop);
            Assert.DoesNotContain("[BuyWater]", shop);
            Play.NoErrors();
        }

        [Theory]
        [InlineData(1)]
        [InlineData(40)]
        public void MenuController_OpenLevels_CompletedUpToTheHighestWhichIsOpen(int highest)
        {
            Play.Menu();
            StaticData.HigestLevel = highest;
            Play.Run("click Play");
            MenuController menu = Object.FindObjectOfType<MenuController>();
            for (int i = 0; i < StaticData.MaxLevel; i++)
            {
                LvlButton b = menu.lvl_buttons[i];
                // For a highest level h, buttons 0 to h − 1 are clickable, 0 to h − 2 show the
                // completed sprite, and only h − 1 shows the opened one. With h = 40 the last
                // button, index 39, is the opened one.
                Assert.Equal(i < highest, b.btn.interactable);
                Sprite sprite = b.GetComponent<UnityEngine.UI.Image>().sprite;
                Assert.Equal(i < highest - 1, sprite == menu.lvl_completed);
                Assert.Equal(i == highest - 1, sprite == menu.lvl_opened);
            }
            Play.NoErrors();
        }

        [Fact]
        public void PlayerController_Eat_SingleFoodGoes_ButtonStaysWhileMoreFoodInReach()
        {
            Play.Game(3);
            Stats[StatType.hunger] = 50;
            // Each apple adds 20 hunger. The first Eat removes one apple but the button stays
            // while the other is in reach, and the second Eat removes the last apple and the
            // button with it.
            Play.At(2, 8.5f); // both apples in reach
            Assert.Contains("[Eat]", Play.Run("click Eat", "show"));
            Assert.Equal(70, Stats[StatType.hunger]);
            Assert.Single(Object.FindObjectsOfType<Food>(), f => f.name == "Apple");
            Assert.DoesNotContain("[Eat]", Play.Run("click Eat", "show"));
            Assert.Equal(90, Stats[StatType.hunger]);
            Assert.DoesNotContain(Object.FindObjectsOfType<Food>(), f => f.name == "Apple");
            Play.NoErrors();
        }

        [Fact]
        public void PlayerController_Eat_EndlessSourcesStay_LakeOutsideMission2CompletesNothing()
        {
            Play.Game(3);
            (Stats[StatType.hunger], Stats[StatType.water]) = (50, 50);
            // Bamboo adds 10 hunger and the lake adds 20 water, and both stay in the scene.
            // Drinking at the lake on level 3 opens nothing.
            Play.At(-10, 12);
            Assert.Contains("[Eat]", Play.Run("click Eat", "show"));
            Play.At(0, 30);
            string screen = Play.Run("click Eat", "show");
            Assert.Equal((60, 70), (Stats[StatType.hunger], Stats[StatType.water]));
            Assert.True(GameObject.Find("Bamboo") && GameObject.Find("Lake"));
            Assert.Contains("[Eat]", screen);
            Assert.Equal(3, StaticData.HigestLevel);
            Play.NoErrors();
        }

        [Fact]
        public void PlayerController_Eat_DrunkBarrelIsGone_NextEatTakesTheApple()
        {
            Play.Game(3);
            (Stats[StatType.hunger], Stats[StatType.water]) = (50, 50);
            // The barrel at (10, 10) adds 40 water and is gone afterwards, so the Eat at (0, 7)
            // takes the apple for 20 hunger.
            Play.At(10, 10);
            Play.Run("click Eat");
            Play.At(0, 7);
            Play.Run("click Eat");
            Assert.Equal((70, 90), (Stats[StatType.hunger], Stats[StatType.water]));
            Play.NoErrors();
        }

        [Fact]
        public void NPCBehaviour_DeadTakesNoDamage_CorpseIsFoodUntilEaten()
        {
            Play.Game(3);
            NPCBehaviour wolf = Bots.FindWithKey("wolf");
            wolf.transform.position = new Vector3(20, 0, -20); // away from other food
            Kill(wolf);
            // The second hit finds the wolf dead, so the gold reward is paid once. The corpse
            // turns into food that can be eaten.
            Kill(wolf);
            Assert.Equal(40, StaticData.GoldCurrent);
            Assert.Equal((false, InterractableType.Food, true), (wolf.Alive, wolf.interractale_type, wolf.enable_to_eat));
            Play.At(wolf.transform.position);
            Play.Run("click Eat");
            // Eating returns the wolf to the pool, and it comes back alive as an enemy, so two
            // living wolves remain.
            Assert.Equal((true, InterractableType.Enemy), (wolf.Alive, wolf.interractale_type)); // back from the pool
            Assert.Equal(2, Bots.GetSpawnedObjects().Count(n => n.task_key[0] == "wolf" && n.Alive));
            Play.NoErrors();
        }

        [Theory]
        [InlineData(false, 2)] // an uneatable corpse is replaced at once
        [InlineData(true, 1)]  // unless it is kept as a task target
        public void NPCBehaviour_UneatableCorpse_RemovedUnlessKept(bool keep, int alive)
        {
            Play.Game(3);
            NPCBehaviour panda = Bots.FindWithKey("panda");
            panda.dontDestroy = keep;
            // A panda corpse can't be eaten. Without dontDestroy it is replaced at once, leaving
            // two alive, and with it kept only one is alive. Its type stays Ally either way.
            Kill(panda);
            Assert.Equal(alive, Bots.GetSpawnedObjects().Count(n => n.task_key[0] == "panda" && n.Alive));
            Assert.Equal(InterractableType.Ally, panda.interractale_type);
        }

        [Fact]
        public void BotController_FindWithKey_ALivingOneElseSpawns()
        {
            Play.Game(3);
            // A living match is returned again rather than a new spawn. After the dragon dies, a
            // different living dragon is returned, and the count per key stays at 2.
            Assert.Same(Bots.FindWithKey("wolf"), Bots.FindWithKey("wolf"));
            NPCBehaviour dragon = Bots.FindWithKey("dragon");
            Kill(dragon);
            NPCBehaviour next = Bots.FindWithKey("dragon");
            Assert.NotSame(dragon, next);
            Assert.True(next.Alive);
            Assert.Equal(2, Bots.GetSpawnedObjects().Count(n => n.task_key[0] == "wolf"));
            Assert.Equal(2, Bots.GetSpawnedObjects().Count(n => n.task_key[0] == "dragon"));
        }

        [Theory]
        [InlineData(0, true)]  // free play shows an ad each time the timer runs out
        [InlineData(3, false)] // missions don't
        public void MIBEVO_Show_Timer_RestartsOnEachAd_OnlyInFreePlay(int level, bool timed)
        {
            Play.Game(level);
            MIBEVO_Show ads = MIBEVO_Show.Instance;
            // With the timer at 5, the ad shown now and closed leaves no ad 4.5 seconds later,
            // because the countdown restarts with each ad. One more second passes 5, and only free
            // play shows the interstitial.
            ads.timer = 5f;
            ads.ShowNow();
            Assert.DoesNotContain("FakeMessageText", Play.Run("click CloseButton", "wait 4.5", "show"));
            Assert.Equal(timed, Play.Run("wait 1", "show").Contains("FakeMessageText: Interstitial"));
            Assert.DoesNotContain("FakeMessageText", Play.Run("click CloseButton", "wait 0.1", "show"));
        }
    }
}
