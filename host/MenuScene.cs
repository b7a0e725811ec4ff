// The "menu" scene: level select, achievements list, links, ads; plus the objects both scenes share.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VALRABEX.Utilites;

namespace Host
{
    static class MenuScene
    {
        /// <summary>
        /// Cached in a static field, so every Make call in one run reuses the same asset.
        /// </summary>
        static AchievementsData achievements;

        public static void Make()
        {
            // Shared objects come first, then the canvas, which the panels below hang from.
            Common();
            Transform canvas = Build.Ui("Canvas", null).transform;

            var menu = Build.Add<MenuController>("MenuController");
            menu.lvl_opened = new Sprite();
            menu.lvl_completed = new Sprite();
            GameObject main = Build.Ui("MainPanel", canvas);
            // The levels panel starts hidden; the Play and LevelsBack buttons swap it with the
            // main panel.
            GameObject levels = Build.Hidden(Build.Ui("LevelsPanel", canvas));
            menu.Levels = (RectTransform)Build.Ui("Levels", levels.transform, typeof(GridLayoutGroup)).transform;
            menu.Levels.GetComponent<GridLayoutGroup>().spacing = new Vector2(20f, 20f);
            // Forw and Prew call Swipe with +1 and -1.
            menu.Forw = Build.Button("Forw", levels.transform, () => menu.Swipe(1));
            menu.Prew = Build.Button("Prew", levels.transform, () => menu.Swipe(-1));
            Build.Button("LevelsBack", levels.transform, () =>
            {
                menu.ClearMissionButtons();
                levels.SetActive(false);
                main.SetActive(true);
            });
            // The block template is a root-level object with a GridLayoutGroup; the menu keeps the
            // component returned by Prefab.
            menu.PrefabBlock = Build.Prefab(Build.Ui("Block", null).AddComponent<GridLayoutGroup>());
            Button lvl = Build.Button("LvlButton", null);
            // The level-button template starts non-interactable, with a Lvl text child.
            lvl.interactable = false;
            Build.Text("Lvl", lvl);
            menu.PrefabBtn = Build.Prefab(lvl.gameObject.AddComponent<LvlButton>());

            Build.Button("Play", main, () =>
            {
                main.SetActive(false);
                levels.SetActive(true);
                // Level buttons are created before the levels are opened.
                menu.CreateLevelButtons();
                menu.OpenLevels();
            });
            // Loads level 0, the index where the game scene's Tasks puts the free play task.
            Build.Button("FreePlay", main, () => menu.LoadLevel(0));
            Build.Button("Clear", main, menu.ClearData);
            Build.Button("Quit", main, menu.Quit);

            var list = Build.Add<MenuAchievements>("MenuAchievements");
            // The open button is on the main panel, and the achievements window starts hidden
            // under the canvas.
            list.openButton = Build.Button("Achievements", main);
            list.achievementsMenu = Build.Hidden(Build.Ui("AchievementsWindow", canvas));
            list.achievementsContainer = Build.Ui("AchievementsList", list.achievementsMenu).transform;
            list.closeButton = Build.Button("AchievementsClose", list.achievementsMenu);
            list.achievementEntryPrefab = AchievementEntry();

            var social = Build.Add<GMSocialButtons>("SocialButtons");
            social.title = "Panda Family";
            social.description = "Live the life of a panda";
            // No click handlers are attached to these three buttons here.
            social.privacyButton = Build.Button("Privacy", main);
            social.facebookButton = Build.Button("Facebook", main);
            social.vkButton = Build.Button("VK", main);

            var urls = Build.Add<URLsManager>("URLsManager");
            urls.gameURL = "http://studio-two.example/games/panda-family";
            urls.freeGamesURL = "http://studio-two.example/games/";
            Build.Button("GamePage", main, urls.OpenGameURL);
            Build.Button("FreeGames", main, urls.OpenFreeGamesURL);
        }

        static GameObject AchievementEntry()
        {
            // The entry's Image and Button are on its root object, while its texts and gold icon
            // are children.
            GameObject go = Build.Ui("Entry", null);
            var entry = go.AddComponent<GUIAchievementEntry>();
            Build.Set(entry, "backImage", go.AddComponent<Image>());
            Build.Set(entry, "achievementButton", go.AddComponent<Button>());
            Build.Set(entry, "achievementText", Build.Text("Name", go));
            Build.Set(entry, "achievementCountText", Build.Text("Count", go));
            Build.Set(entry, "goldImage", Build.Image("GoldIcon", go));
            Build.Set(entry, "goldText", Build.Text("Gold", go));
            Build.Set(entry, "colorTextCompletedAchievement", Color.yellow);
            Build.Set(entry, "colorOpenedAchievement", Color.green);
            Build.Set(entry, "colorCompletedAchievement", Color.blue);
            Build.Set(entry, "colorClosedAchievement", Color.gray);
            // Returns what MakePrefab gives back for the entry, not the scene object itself.
            return Engine.MakePrefab(go);
        }

        // In both scenes: the event system, the loading screen and the objects kept across loads.
        public static void Common()
        {
            // The EventSystem is created directly, outside the Build helpers, as a root object.
            new GameObject("EventSystem", typeof(EventSystem));
            var loading = Build.Add<Loading>("Loading");
            // The loading screen is hidden under the Loading object, with a Loading... text and a
            // progress slider.
            loading.Back = Build.Hidden(Build.Ui("LoadingScreen", loading));
            Build.Text("LoadingText", loading.Back, "Loading...");
            loading.Progress = Build.Ui("Progress", loading.Back).AddComponent<Slider>();

            // Because Achievements caches its asset, each scene's GameDataContainer gets the same
            // instance.
            Build.Add<GameDataContainer>("GameDataContainer").achievements = Achievements();

            GameObject ads = Build.Go("MIBEVO", null, typeof(MIBEVO_Show), typeof(MIBEVO_Init));
            // A hidden ad canvas with a text and a CloseButton that has no handler attached.
            GameObject canvas = Build.Hidden(Build.Ui("AdCanvas", ads));
            Build.Text("FakeMessageText", canvas);
            Build.Button("CloseButton", canvas);
        }

        // The AchievementsData asset with one achievement of each kind, made once per run.
        static AchievementsData Achievements()
        {
            // Unity's object truth test is used, so a null or destroyed asset is rebuilt.
            if (achievements) return achievements;
            var finish = New<FinishLevelAchievement>("Finish level 1", 1, 100);
            // The finish achievement's levelNumber is written through reflection before the list
            // is built.
            Build.Set(finish, "levelNumber", 1);
            achievements = ScriptableObject.CreateInstance<AchievementsData>();
            achievements.achievements = new Achievement[]
            {
                finish,
                New<DieAchievement>("Die once", 1, 50),
                New<KillBotsAchievement>("Kill 5 animals", 5, 100),
                New<EatAchievement>("Eat 5 times", 5, 50),
                New<DrinkAchievement>("Drink 3 times", 3, 50),
                New<LevelAchievement>("Level up", 1, 100),
                New<MakeBabyAchievement>("Make a baby", 1, 200),
                New<PlayTimeAchievement>("Play 1 minute", 1, 50),
                New<AddAllyAchievement>("Add an ally", 1, 100),
            };
            return achievements;
        }

        static T New<T>(string name, int count, int reward) where T : Achievement
        {
            T a = ScriptableObject.CreateInstance<T>();
            a.name = name;
            // The display string also serves as the localization key.
            a.localizationKeyName = name;
            a.sprite = new Sprite();
            a.rewardMoney = reward;
            // requireActionCount is written through reflection; for example, "Kill 5 animals" gets
            // 5.
            Build.Set(a, "requireActionCount", count);
            return a;
        }
    }
}
