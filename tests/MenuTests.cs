/*
 * Menu-screen tests that reset the game to the menu with Play.Menu, write saved progress straight
 * into StaticData, then send click and show commands through Play.Run and check the rendered text,
 * where a disabled button carries "(off)". Game state is static and shared, so every test begins
 * with Play.Menu before changing it, and tests run one at a time. Each test ends with
 * Play.NoErrors, so an engine error logged anywhere during the run fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void M1_LevelSelect_OpensReachedLevelsInBlocksOf15()
        {
            Play.Menu();
            // HigestLevel is set after Play.Menu and before the list opens, so the first block of
            // 15 is built from 3: levels 1 to 3 clickable, 4 to 15 shown but off, and nothing from
            // the second block.
            StaticData.HigestLevel = 3;
            string screen = Play.Run("click Play", "show");
            Assert.Contains("[3]\n", screen);
            Assert.Contains("[4] (off)", screen);
            Assert.Contains("[15] (off)", screen);
            Assert.DoesNotContain("[16]", screen);
            Play.NoErrors();
        }

        [Fact]
        public void M2_Swipe_PagesThroughTheBlocks()
        {
            Play.Menu();
            StaticData.HigestLevel = 20;
            // With HigestLevel 20, one Forw shows the second block, 16 to 30. Level 20 is the
            // highest open one, 21 is off, and Prew becomes enabled.
            string next = Play.Run("click Play", "click Forw", "show");
            Assert.Contains("[Forw]\n[Prew]\n", next);
            Assert.Contains("[20]\n", next);
            Assert.Contains("[21] (off)", next);
            Assert.DoesNotContain("[15]", next);
            // Going back returns to the first block, where Prew is disabled again and no level of
            // the second block is shown.
            string back = Play.Run("click Prew", "show");
            Assert.Contains("[Forw]\n[Prew] (off)", back);
            Assert.Contains("[1]\n", back);
            Assert.DoesNotContain("[16]", back);
            Play.Menu(); // 40 levels in blocks of 20: no empty third block
            // CountInGroup is changed on the live controller before Play is clicked, so the list
            // is built with the new block size. The test expects that after one Forw the second
            // block is the last one, so Forw turns off.
            Object.FindObjectOfType<MenuController>().CountInGroup = 20;
            Assert.Contains("[Forw] (off)\n[Prew]\n", Play.Run("click Play", "click Forw", "show"));
            Play.NoErrors();
        }

        [Fact]
        public void M3_StartLevel_OpensTheGameOnThatMission()
        {
            Play.Menu();
            StaticData.HigestLevel = 3;
            // Clicking level 3 switches the show output to the game scene, whose text starts with
            // "game", and stores 3 as MissionLevel. Free play is checked after a fresh Play.Menu
            // and stores 0.
            string screen = Play.Run("click Play", "click 3", "show");
            Assert.StartsWith("game\n", screen);
            Assert.Equal(3, StaticData.MissionLevel);
            Assert.Contains("MissionText: Reach the marked place", screen);
            Play.Menu();
            Assert.Contains("MissionText: Free play", Play.Run("click FreePlay", "show"));
            Assert.Equal(0, StaticData.MissionLevel);
            Play.NoErrors();
        }

        [Fact]
        public void M4_Achievements_ListShowsEachEntryAndCloses()
        {
            Play.Menu();
            Achievement[] all = GameDataContainer.Instance.achievements.achievements;
            // Every entry's saved info is reset first so that only the entry at index 2 has
            // progress (5, completed). The expected texts then come from its 5/5 and from an
            // untouched entry's 0/1.
            foreach (Achievement a in all) a.info = new Achievement.AchievementSaveData();
            all[2].info = new Achievement.AchievementSaveData(true, 5, false);
            string screen = Play.Run("click Achievements", "show");
            Assert.Contains("Name: Kill 5 animals\nCount: 5/5\nGold: 100\n", screen);
            Assert.Contains("Name: Finish level 1\nCount: 0/1\nGold: 100\n", screen);
            Transform list = GameObject.Find("AchievementsList").transform;
            // Rows are read by child index, so these color checks depend on the order the list is
            // filled in.
            Assert.Equal(9, list.childCount);
            Assert.Equal(Color.blue, list.GetChild(0).GetComponent<Image>().color);
            Assert.Equal(Color.gray, list.GetChild(1).GetComponent<Image>().color);
            Assert.DoesNotContain("Name:", Play.Run("click AchievementsClose", "show"));
            Play.NoErrors();
        }

        [Fact]
        public void M5_Links_OpenInTheBrowser()
        {
            Play.Menu();
            const string store = "https://play.google.com/store/apps/details?id=com.wildanimal.pandafamily";
            // All five buttons are clicked in one run, and each prints an "open" line with its
            // address. Both share links embed the store address, and the VK one also adds a
            // URL-encoded title and description.
            Assert.Equal("open http://studio-two.example/privacy/\nopen http://m.facebook.com/sharer.php?u=" + store
                + "\nopen http://vkontakte.ru/share.php?url=" + store + "&title=Panda%20Family&description=Live%20the%20life%20of%20a%20panda"
                + "\nopen http://studio-two.example/games/panda-family\nopen http://studio-two.example/games/\n",
                Play.Run("click Privacy", "click Facebook", "click VK", "click GamePage", "click FreeGames"));
            Play.NoErrors();
        }

        [Fact]
        public void M6_ClearDataAndQuit()
        {
            Play.Menu();
            StaticData.AddGold(50);
            // Clear must remove the Gold key from PlayerPrefs and must not request quit. Only the
            // Quit button sets Engine.QuitRequested.
            Play.Run("click Clear");
            Assert.False(PlayerPrefs.HasKey("Gold"));
            Assert.False(Engine.QuitRequested);
            Play.Run("click Quit");
            Assert.True(Engine.QuitRequested);
            Play.NoErrors();
        }
    }
}
