// The "game" scene: the world, the player, the animals' pools, the missions and the whole in-game UI.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Water;

namespace Host
{
    static class GameScene
    {
        /// <summary>
        /// Root of the HUD; it is assigned partway through Make, and Indicator, Cooldown and
        /// Tutorial all parent to it, so they only work after that assignment.
        /// </summary>
        static Transform hud;

        /// <summary>
        /// Objects are built in dependency order: shared objects, controllers, world, player,
        /// pools, HUD, window, end screens, missions and tutorial. Later steps read references made
        /// earlier, such as player methods bound to HUD buttons, the mission box and arrow handed
        /// to the TaskController, and the icon, upgrade and close buttons handed to the tutorial.
        /// </summary>
        public static void Make()
        {
            MenuScene.Common();
            var main = Build.Add<MainConroller>("GameController");
            Build.Add<AchievementController>("AchievementController");

            // World
            var light = Build.Go("Light", null, typeof(Light)).AddComponent<SetDayTime>();
            // The Light is on the same object as SetDayTime.
            light.light = light.GetComponent<Light>();
            // Eight values from 4 to 39, spaced five apart.
            light.levels = new[] { 4, 9, 14, 19, 24, 29, 34, 39 };
            light.nightSky = new Material("NightSky");
            light.daySky = new Material("DaySky");

            var points = Build.Add<MissionPoints>("MissionPoints");
            Vector3[] spots = { new(0, 0, 25), new(25, 0, 25), new(-25, 0, 25), new(25, 0, -25), new(-25, 0, -25), new(0, 0, -30), new(40, 0, 0), new(-40, 0, 0) };
            // Creates the children Point_1 to Point_8 under MissionPoints at the spots listed
            // above; Tasks looks them up through points with the strings "1" to "8".
            for (int i = 0; i < spots.Length; i++) Build.Go("Point_" + (i + 1), points).transform.position = spots[i];

            var lakeStart = Build.Add<PlayerStartPosition>("LakeStart");
            lakeStart.levelNumber = 2;
            // The start transform is the object's own transform, so the position set on the next
            // line is the start position for level 2.
            lakeStart.startPosition = lakeStart.transform;
            lakeStart.transform.position = new Vector3(0, 0, 22);

            foreach (Vector3 at in new Vector3[] { new(0, 0, 8), new(4, 0, 9) })
                Food("Apple", FoodType.FoodSingle, at, 1f, Build.Stat(StatType.hunger, 20), Build.Stat(StatType.health, 5)).gameObject.AddComponent<QuestItem>();
            Food("Bamboo", FoodType.FoodEndless, new(-10, 0, 10), 1.5f, Build.Stat(StatType.hunger, 10));
            Food barrel = Food("Barrel", FoodType.WaterSingle, new(10, 0, 10), 1f, Build.Stat(StatType.water, 40));
            // The barrel and the lake are the two objects tagged "water"; the barrel also gets a
            // MeshRenderer and water_barrel.
            barrel.tag = "water";
            barrel.gameObject.AddComponent<MeshRenderer>();
            barrel.gameObject.AddComponent<water_barrel>();
            Food lake = Food("Lake", FoodType.WaterEndless, new(0, 0, 40), 8f, Build.Stat(StatType.water, 20));
            lake.tag = "water";
            var wave = new Material("Water");
            // The lake's single material gets the wave speed and scale; the MeshRenderer shares it
            // and WaterBasic is added after the renderer.
            wave.SetVector("WaveSpeed", new Vector4(9f, 4.5f, -8f, -3.5f));
            wave.SetFloat("_WaveScale", 0.063f);
            lake.gameObject.AddComponent<MeshRenderer>().sharedMaterial = wave;
            lake.gameObject.AddComponent<WaterBasic>();

            var flower = Build.Go("Flower", null, typeof(MeshRenderer), typeof(IllumFlower));
            flower.transform.position = new Vector3(-5, 0, 5);
            flower.GetComponent<MeshRenderer>().materials = new[] { new Material("Petals"), new Material("Glow") };

            GameObject mother = Build.Go("Mother", null, typeof(SphereCollider));
            // A trigger sphere of radius 6 tagged Mother; the level 6 task targets this transform
            // with a radius of 3.
            mother.tag = "Mother";
            mother.transform.position = new Vector3(-30, 0, 30);
            mother.GetComponent<SphereCollider>().isTrigger = true;
            mother.GetComponent<SphereCollider>().radius = 6f;
            GameObject cub = Build.Go("Cub", null, typeof(SphereCollider), typeof(Animator), typeof(FollwingAnimals));
            cub.transform.position = new Vector3(2, 0, -3);
            // The cub is half scale, and its FollwingAnimals uses the Animator on the same object;
            // DestroyIfLevelDoesntMatch gets 6, the level whose task uses the key "cub".
            cub.transform.localScale = Vector3.one * 0.5f;
            cub.GetComponent<FollwingAnimals>().anim = cub.GetComponent<Animator>();
            cub.AddComponent<DestroyIfLevelDoesntMatch>().levelNumber = 6;

            GameObject questBots = Build.Go("QuestBots", null);
            var piglet = Build.Npc<NPCBehaviour>("Piglet", "piglet", 0, false, 20);
            // The piglet is moved under QuestBots, which the radar is given later, and its
            // position is set after the reparenting.
            piglet.transform.SetParent(questBots.transform);
            piglet.transform.position = new Vector3(15, 0, -10);
            piglet.gameObject.AddComponent<QuestItem>();

            // Player
            GameObject p = Build.Go("Player", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(AudioSource));
            p.tag = "Player";
            // main.player and the local player refer to the same component, so everything set
            // below is visible through main.
            var player = main.player = p.AddComponent<PlayerController>();
            player.base_speed = 5f;
            player.damage = 10;
            player.back_speed = 2.5f;
            player.rotation_speed = 120f;
            player.jump_speed = 2f;
            player.maxVelocityChange = 10f;
            player.jump_cd = 1f;
            player.attack_cd = 0.5f;
            player.dash_cd = 5f;
            player.dash_time = 1f;
            player.dash_multipler = 2f;
            // The animator and step sound source are the components added to the player object at
            // creation.
            player.anim = p.GetComponent<Animator>();
            player.step_snd = p.GetComponent<AudioSource>();
            player.head = Build.Go("Head", p).transform;
            player.head.localPosition = new Vector3(0, 2.5f, 0);
            player.jump_target = Build.Go("JumpTarget", p).transform;
            player.jump_target.localPosition = new Vector3(0, 3, 2);
            // A trigger sphere of radius 4 on a child object holds the player's
            // InterractableSercher.
            var search = Build.Go("Searcher", p, typeof(SphereCollider));
            search.GetComponent<SphereCollider>().isTrigger = true;
            search.GetComponent<SphereCollider>().radius = 4f;
            player.inter_serch = search.AddComponent<InterractableSercher>();
            player.camera = Build.Go("Camera", p, typeof(Camera)).GetComponent<Camera>();
            player.camera.tag = "MainCamera";
            // The camera is a child, so this offset places it six units up and ten behind the
            // player in the player's own frame.
            player.camera.transform.localPosition = new Vector3(0, 6, -10);
            player.camera.gameObject.AddComponent<ColorCorrectionEffect>().textureRamp = new Texture2D();
            // The arrow starts hidden, three units above the player; the TaskController receives
            // it later as its arrow.
            GameObject arrow = Build.Hidden(Build.Go("Arrow", p));
            arrow.transform.localPosition = new Vector3(0, 3, 0);
            // Four named clips are assigned here and then reused as the last four entries of
            // Sounder's clips, after "event" and "fireball", for six entries in all.
            player.attack_snd = new AudioClip { name = "attack" };
            player.eat_snd = new AudioClip { name = "eat" };
            player.drink_snd = new AudioClip { name = "drink" };
            player.jump_snd = new AudioClip { name = "jump" };
            player.drink_spr = new Sprite();
            player.eat_spr = new Sprite();
            player.ally_spr = new Sprite();
            player.baby_spr = new Sprite();

            var sounder = Build.Go("Sounder", null, typeof(AudioSource)).AddComponent<Sounder>();
            sounder.source = sounder.GetComponent<AudioSource>();
            sounder.clips = new[] { new AudioClip { name = "event" }, new AudioClip { name = "fireball" },
                player.attack_snd, player.eat_snd, player.drink_snd, player.jump_snd };

            // Animals: pools, spawner, herd
            main.pull = Build.Add<MonoPull>("Pull");
            var wolf = Build.Npc<NPCBehaviour>("Wolf", "wolf", 5, true, 40);
            wolf.attack_range = 2.5f;
            wolf.speed = 4f;
            // aggro range is a squared value: 100 corresponds to a distance of 10.
            wolf.gameObject.AddComponent<NPCAutoBattleRange>().agrro_range_sqr = 100f;
            wolf.gameObject.AddComponent<ConfineBot>();
            var dragon = Build.Npc<NPCBehaviour>("Dragon", "dragon", 10, true, 60);
            dragon.attack_range = 10f;
            dragon.attack_cd = 2f;
            dragon.gameObject.AddComponent<NPCDontMove>();
            // The fireball is a hidden trigger child of the dragon, with destroy set to false.
            var fire = Build.Hidden(Build.Go("Fireball", dragon, typeof(SphereCollider)));
            fire.GetComponent<SphereCollider>().isTrigger = true;
            dragon.fireball = fire.AddComponent<Fireball>();
            dragon.fireball.destroy = false;
            dragon.fireball.damage = 10;
            dragon.fireball.speed = 15f;
            dragon.fireball.TTL = 2f;
            dragon.fireball.start_local_pos = new Vector3(0, 1, 1);
            var deer = Build.Npc<NPCBehaviour>("Deer", "deer", 3, false, 30);
            // Only the deer gets a Rigidbody, which its NPCJump uses with force 3.
            deer.gameObject.AddComponent<Rigidbody>().mass = 10f;
            deer.gameObject.AddComponent<NPCJump>().jumpForce = 3f;
            Ally template = Panda(), panda = Panda();
            // Both pandas point their prefab field at the template's object; the second panda goes
            // into the pool and to the AllyController, while the template becomes a prefab after
            // pooling.
            template.prefab = template.gameObject;
            panda.prefab = template.gameObject;
            var popup = Build.Go("Popup", null).AddComponent<InGamePopup>();
            popup.text = Build.Go("Text", popup, typeof(MeshRenderer)).AddComponent<TextMesh>();
            popup.TTL = 1.5f;
            popup.speed = 2f;
            popup.fade_time = 0.5f;
            // Pool sizes are Popup 5, wolf 3, dragon 2, deer 3 and panda 2.
            Pool(main.pull, "Popup", popup, 5);
            Pool(main.pull, "wolf", wolf, 3);
            Pool(main.pull, "dragon", dragon, 2);
            Pool(main.pull, "deer", deer, 3);
            Pool(main.pull, "panda", panda, 2);
            Build.Prefab(template);

            main.spawn_controller = Build.Add<BotController>("BotController");
            // The spawn population is wolf 2, dragon 1, deer 3 and panda 2, each within the pool
            // count for the same key.
            foreach (var (key, count) in new[] { ("wolf", 2), ("dragon", 1), ("deer", 3), ("panda", 2) })
                main.spawn_controller.population.Add(new BotController.SpawnGroup { key = key, count = count });
            main.ally_controller = Build.Add<AllyController>("AllyController");
            main.ally_controller.ally_prefab = panda;

            // HUD
            hud = Build.Ui("HUD", null).transform;
            main.gold = Build.Text("Gold", hud, "0");
            // The message panel starts hidden, and its label is a child Text.
            main.popup = Build.Hidden(Build.Ui("Message", hud)).AddComponent<PopupInfo>();
            main.popup.label = Build.Text("MessageText", main.popup);
            main.popup.show_time = 2f;
            main.popup.flash_time = 1f;
            var box = Build.Ui("Mission", hud).AddComponent<MissionBox>();
            box.task = Build.Text("MissionText", box);
            box.progress = Build.Text("Progress", box);
            player.hp_indicator = Indicator("Health");
            player.hunger_indicator = Indicator("Hunger");
            player.water_indicator = Indicator("Water");
            // The radar holds a PlayerDot and then 80 Dot images as children in creation order; it
            // is given the pool object and the QuestBots object.
            main.radar = Build.Image("Radar", hud).gameObject.AddComponent<Radar>();
            main.radar.pull = main.pull.gameObject;
            main.radar.questBots = questBots;
            Build.Image("PlayerDot", main.radar);
            for (int i = 0; i < 80; i++) Build.Image("Dot", main.radar);

            // Each cooldown button calls a player method through a delegate bound to this player
            // component.
            player.attack_button = Cooldown("Attack", player.Attack);
            player.jump_button = Cooldown("Jump", player.Jump);
            player.dash_button = Cooldown("Dash", player.Dash);
            // Eat and Ally start hidden; the player keeps only their Image components.
            player.btn_eat_image = Build.Hidden(Build.Button("Eat", hud, player.Eat).gameObject).GetComponent<Image>();
            player.btn_ally_image = Build.Hidden(Build.Button("Ally", hud, player.AddAlly).gameObject).GetComponent<Image>();
            Build.Button("Grab", hud, player.Grab);
            Build.Button("Drop", hud, player.Drop);
            // DamagePopup sits on the HUD object itself; its flash image is hidden,
            // half-transparent red.
            var damage = player.damage_popup = hud.gameObject.AddComponent<DamagePopup>();
            damage.image = Build.Hidden(Build.Image("DamageFlash", hud).gameObject).GetComponent<Image>();
            damage.image.color = new Color(1f, 0f, 0f, 0.5f);
            var rig = Build.Ui("MobileControlRig", hud).AddComponent<MobileControlRig>();
            rig.joystick = Build.Image("Joystick", rig).gameObject;

            // The in-game window, opened by the menu icon
            GameObject window = Build.Hidden(Build.Ui("Window", hud, typeof(InfoWindow)));
            // The lambdas capture the local window: MenuIcon shows it and pauses, and Close hides
            // it and resumes.
            Button icon = Build.Button("MenuIcon", hud, () => { window.SetActive(true); main.Pause(); });
            var upgrades = Build.Hidden(Build.Ui("UpgradeBox", window)).AddComponent<UpgradeBox>();
            Button upgrade = Build.Button("Upgrade", window, upgrades.Show);
            var earn = Build.Button("Earn", window).gameObject.AddComponent<EarnButton>();
            earn.rewardText = Build.Text("EarnText", earn);
            Build.Button("Restart", window, main.Restart);
            Build.Button("Menu", window, main.Menu);
            Button close = Build.Button("Close", window, () => { window.SetActive(false); main.Play(); });
            // UpgradeBox.gold and EarnButton.moneyText are one and the same Text.
            upgrades.gold = earn.moneyText = Build.Text("UpgradeGold", upgrades);
            upgrades.mainGold = main.gold;
            // The numbers 0, 1 and 2 are the type arguments later passed to IncreaseStat by each
            // buy button.
            upgrades.health = Upgrade(upgrades, "Health", 0);
            upgrades.hunger = Upgrade(upgrades, "Hunger", 1);
            upgrades.water = Upgrade(upgrades, "Water", 2);
            upgrades.crit = Build.Image("Crit", upgrades);
            upgrades.crit_locked = new Sprite();
            upgrades.crit_unlocked = new Sprite();

            // Win and lose screens
            main.win_screen = Build.Hidden(Build.Ui("WinScreen", hud, typeof(Animator))).AddComponent<WinScreen>();
            main.win_screen.anim = main.win_screen.GetComponent<Animator>();
            main.win_screen.anim.AddEvent("WinScreen", "AE_ShowMoney");
            Build.Text("WinTitle", main.win_screen, "Mission complete!");
            main.win_screen.money = Build.Text("WinMoney", main.win_screen, "0");
            main.win_screen.mainGold = main.gold;
            // The Next button is stored both as main.next and, by its object, as the win screen's
            // NextLevel.
            main.next = Build.Button("Next", main.win_screen, main.NextLevel);
            main.win_screen.NextLevel = main.next.gameObject;
            Build.Button("WinRestart", main.win_screen, main.Restart);
            Build.Button("WinMenu", main.win_screen, main.Menu);
            // lose_screen holds the GameObject that carries LooseScrin, not the component.
            main.lose_screen = Build.Hidden(Build.Ui("LoseScreen", hud, typeof(LooseScrin)));
            Build.Text("LoseTitle", main.lose_screen, "You died");
            Build.Button("LoseRestart", main.lose_screen, main.Restart);
            Build.Button("LoseMenu", main.lose_screen, main.Menu);

            // The debug panel is not hidden, so its five buttons are shown with the HUD.
            var debug = Build.Ui("DebugPanel", hud).AddComponent<TestUI>();
            Build.Button("DebugLevel", debug, debug.GetLvl);
            Build.Button("DebugGold", debug, debug.GetGold);
            Build.Button("DebugWin", debug, debug.Win);
            Build.Button("DebugClear", debug, debug.ClearData);
            Build.Button("DebugRefill", debug, debug.RefreshPlayer);

            // Missions: the zone and arrow, one task per level
            var tasks = main.task_controller = Build.Go("TaskZone", null, typeof(SphereCollider)).AddComponent<TaskController>();
            // TaskZone is a trigger sphere; the controller gets the mission box, the arrow and the
            // mission points built above.
            tasks.GetComponent<SphereCollider>().isTrigger = true;
            tasks.task_box = box;
            tasks.arrow = arrow.transform;
            tasks.MP = points;
            tasks.TaskText = new TextAsset();
            tasks.SOAOL = Build.Add<SetObjActiveOnLevel>("LevelObjects");
            Build.Button("Teleport", hud, tasks.TelepotFromMissionTarget);
            // The task list is filled before the tutorial is built.
            Tasks(tasks, points, lake.transform, mother.transform, piglet.transform);

            // These casts hold because each object was made through Ui or Button, which put a
            // RectTransform first.
            Tutorial(main, (RectTransform)icon.transform, (RectTransform)upgrade.transform, (RectTransform)close.transform, (RectTransform)window.transform);
        }

        static Food Food(string name, FoodType type, Vector3 at, float radius, params StatValuePair[] values)
        {
            // A trigger is not set here; the food's sphere radius is taken from the argument.
            var food = Build.Go(name, null, typeof(SphereCollider)).AddComponent<Food>();
            food.transform.position = at;
            food.GetComponent<SphereCollider>().radius = radius;
            food.values = values;
            // type_of_food is written through reflection with Set.
            Build.Set(food, "type_of_food", type);
            return food;
        }

        static Ally Panda()
        {
            // An Ally built as an animal with no damage, no reward, key "panda", and a corpse that
            // cannot be eaten.
            var panda = Build.Npc<Ally>("Panda", "panda", 0, false, 0);
            panda.eatable_corpse = false;
            var follow = panda.gameObject.AddComponent<FollwingAnimals>();
            follow.anim = panda.GetComponent<Animator>();
            // FollwingAnimals starts disabled on each panda.
            follow.enabled = false;
            return panda;
        }

        static void Pool(MonoPull pull, string key, Component prefab, int count)
        {
            // The item stores what Engine.MakePrefab returns for the component's object, under the
            // given key and count.
            pull.items.Add(new MonoPull.PullItem { key = key, prefab = Engine.MakePrefab(prefab.gameObject), count = count });
        }

        static Indicator Indicator(string name)
        {
            // The indicator's Animator is on its own object, and the fill image is a child named
            // name + "Fill".
            var indicator = Build.Ui(name, hud, typeof(Animator)).AddComponent<Indicator>();
            indicator.anim = indicator.GetComponent<Animator>();
            indicator.fill = Build.Image(name + "Fill", indicator);
            return indicator;
        }

        static CD_Button Cooldown(string name, UnityEngine.Events.UnityAction action)
        {
            // A HUD button that runs the action, plus a CD_Button on the same object with a child
            // fill image.
            var cd = Build.Button(name, hud, action).gameObject.AddComponent<CD_Button>();
            cd.fill = Build.Image(name + "Fill", cd);
            return cd;
        }

        static UpgradeItem Upgrade(UpgradeBox box, string stat, int type)
        {
            var item = Build.Ui(stat + "Upgrade", box).AddComponent<UpgradeItem>();
            item.slider = Build.Ui(stat + "Level", item).AddComponent<Slider>();
            item.price_label = Build.Text(stat + "Price", item);
            // The lambda captures type, so each buy button raises its own stat.
            item.button = Build.Button("Buy" + stat, item, () => box.IncreaseStat(type)).gameObject;
            return item;
        }

        // Level 0 is free play, 2 drinking at the lake, 6 the lost cub; the rest cycle through the actions.
        static void Tasks(TaskController tc, MissionPoints points, Transform lake, Transform mother, Transform piglet)
        {
            // Example: level 1 takes cycle[0] Kill, level 7 takes cycle[6] Bring, and level 8
            // wraps back to Kill; levels 2 and 6 are overridden below.
            TaskAction[] cycle = { TaskAction.Kill, TaskAction.Eat, TaskAction.Reach, TaskAction.KillThemAll, TaskAction.Take, TaskAction.Save, TaskAction.Bring };
            // Added before the loop, so the levels that follow are appended after it in order 1 to
            // MaxLevel.
            tc.tasks.Add(Task("Free play: explore, eat, fight and grow", TaskAction.Eat, "", 0, points["1"], 0f, 0));
            for (int level = 1; level <= StaticData.MaxLevel; level++)
            {
                // Integer division: levels 1–9 need 1, 10–19 need 2. The reward grows by 20 per
                // level, so level 5 pays 200.
                int n = 1 + level / 10, reward = 100 + 20 * level;
                // Example: level 1 takes point "2", level 7 takes "8", and level 8 takes "1".
                Transform point = points[(1 + level % 8).ToString()];
                Task task = level == 2 ? Task("Drink water at the lake", TaskAction.KillThemAll, "lake", 1, lake, 10f, reward)
                    : level == 6 ? Task("Lead the lost cub to its mother", TaskAction.Save, "cub", 1, mother, 3f, reward)
                    : cycle[(level - 1) % cycle.Length] switch
                    {
                        TaskAction.Kill => Task("Hunt the wolves", TaskAction.Kill, "wolf", n, null, 3f, reward),
                        TaskAction.Eat => Task("Hunt and eat deer", TaskAction.Eat, "deer", n, null, 0f, reward),
                        TaskAction.Reach => Task("Reach the marked place", TaskAction.Reach, "", 0, point, 3f, reward),
                        TaskAction.KillThemAll => Task("Drive off the wolves", TaskAction.KillThemAll, "wolf", n, null, 0f, reward),
                        TaskAction.Take => Task("Carry the piglet to the marked place", TaskAction.Take, "piglet", 1, piglet, 3f, reward),
                        TaskAction.Save => Task("Save the forest from the dragons", TaskAction.Save, "dragon", n, null, 0f, reward),
                        _ => Task("Bring your friends to the marked place", TaskAction.Bring, "panda", n, point, 3f, reward),
                    };
                // Every task from the loop gets takePoint, including the lake and cub tasks.
                task.takePoint = point;
                tc.tasks.Add(task);
            }
        }

        static Task Task(string text, TaskAction action, string key, int count, Transform point, float radius, int reward)
        {
            // The key and count travel together in one TaskKeyValuePair, while reward is set after
            // construction.
            return new Task(text, action, new Task.TaskKeyValuePair(key, count), point, radius) { reward = reward };
        }

        // Thirteen steps carrying the controller's own messages; three of them lead to a button.
        static void Tutorial(MainConroller main, RectTransform icon, RectTransform upgrade, RectTransform close, RectTransform window)
        {
            // The tutorial root starts hidden and is stored in main.tutorialObj.
            GameObject go = main.tutorialObj = Build.Hidden(Build.Ui("Tutorial", hud));
            var tut = go.AddComponent<TutorialController>();
            tut.clicker = Build.Button("TutorialNext", tut, tut.OnClick);
            tut.popup = (RectTransform)Build.Ui("TutorialPopup", tut).transform;
            tut.message = Build.Text("TutorialMessage", tut.popup);
            tut.arrow = (RectTransform)Build.Image("TutorialArrow", tut).transform;
            tut.whale_menu = icon;
            tut.upgrages = upgrade;
            tut.window = window;
            // Three hidden hint images, children of the tutorial, one for each of steps 1 to 3.
            tut.icons = new[] { "JoystickHint", "AttackHint", "StatsHint" }
                .Select(n => Build.Hidden(Build.Image(n, tut).gameObject)).ToArray();
            // The step count follows the length of the controller's own messages array, read
            // through reflection.
            var messages = (string[])Build.Get(tut, "messages");
            for (int i = 0; i < messages.Length; i++)
            {
                // Steps 7, 9 and 11 point at the menu icon, the upgrade button and the close
                // button; every other step has no target.
                RectTransform refered = i == 7 ? icon : i == 9 ? upgrade : i == 11 ? close : null;
                // GetUninitializedObject skips all constructors and field initializers, so every
                // field not set below stays at zero or null.
                var step = (TutorialController.TutorialStep)RuntimeHelpers.GetUninitializedObject(typeof(TutorialController.TutorialStep));
                step.message = messages[i];
                step.refered_object = refered;
                step.show_arrow = refered != null;
                // Only steps with a target show the arrow and get its value.
                step.arrow_value = refered != null ? new Vector3(0f, -120f, 180f) : Vector3.zero;
                step.popup_position = new Vector2(0f, 200f);
                // Example: step 1 gets JoystickHint, 2 AttackHint and 3 StatsHint.
                step.icons_parent = i >= 1 && i <= 3 ? tut.icons[i - 1] : null;
                tut.steps.Add(step);
            }
        }
    }
}
