/*
 * Central game-scene controller, reached through a lazily found static Instance. Awake initialises
 * StaticData, then the pool, spawner, player, allies and tasks in that order. It hooks kill
 * rewards to the spawner, selects the current mission's task and pauses for the tutorial if that
 * is not marked complete. Finishing a mission may unlock the next level, saves, and shows the win
 * screen two seconds later. Kills grant experience and gold, and a level-up adds a popup and the
 * LevelUp event. The controller also raises MinuteTicked every minute and handles pausing,
 * restarting, the menu and the next level through Loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

    public class MainConroller : MonoBehaviour
    {

        public PlayerController player;
        private static MainConroller cInstance = null;
        /// <summary>
        /// Found via FindObjectOfType on first access and cached; FollwingAnimals reads the player,
        /// radar and task controller through it.
        /// </summary>
        public static MainConroller Instance
        {
            get
            {
                if (cInstance == null)
                {
                    cInstance = FindObjectOfType<MainConroller>();
                }
                return cInstance;
            }
        }

        /// <summary>
        /// Raised from RewardForKill when a kill raises StaticData.PlayerLevel.
        /// </summary>
        public event Action LevelUp;

        [Header("Controllers")]
        public MonoPull pull;
        public BotController spawn_controller;
        public TaskController task_controller;
        public AllyController ally_controller;
        [Header("GUI")]
        public Radar radar;
        public PopupInfo popup;
        public Text gold;

        public GameObject tutorialObj;
        
        public WinScreen win_screen;
        public GameObject lose_screen;

        public Button next;

        public int PlayerLevel;
        public int Experience = 100;

        void Awake()
        {
            Profiler.maxNumberOfSamplesPerFrame = -1;

            // StaticData is initialised before the mission level, highest level and gold are read
            // further down.
            StaticData.Init();
            pull.Init();
            spawn_controller.Init();
            spawn_controller.OnDeath += RewardForKill;
            player.Init();
            ally_controller.Init();
            task_controller.Init();

            // On the last level the Next button is disabled.
            if(StaticData.MissionLevel == StaticData.MaxLevel)
            {
                next.interactable = false;
            }
            task_controller.SetTask(StaticData.MissionLevel);
            // HigestLevel advances only when the finished mission is the highest unlocked one and
            // still below MaxLevel. Finishing level 3 with HigestLevel 3 and MaxLevel 10 unlocks
            // 4; replaying level 2 changes nothing. Progress is saved at once.
            task_controller.OnComplete += () => {
                if (StaticData.MissionLevel == StaticData.HigestLevel) {
                    if (StaticData.MissionLevel < StaticData.MaxLevel) {
                        StaticData.HigestLevel++;
                    }
                }
                Invoke("InvokeWinShow", 2f);
                StaticData.Save();
            };
            
				gold.text = StaticData.GoldCurrent.ToString();

            // When the key is absent the default 0 applies, so the game pauses and the tutorial
            // opens.
            int isTutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0);
            if (isTutorialCompleted == 0)
            {
                Pause();
                tutorialObj.GetComponent<TutorialController>().Show();
            }
        }

        void InvokeWinShow()
        {
            // The win screen receives the reward of the task that has just completed.
            MIBEVO_Show.Instance.ShowNow();
            win_screen.Show(task_controller.Current_task.reward);
        }

        void Start()
        {
            // Timer-based display is turned on only for mission level 0.
            MIBEVO_Show.Instance.show_on_timer = StaticData.MissionLevel == 0;
            StartCoroutine("CheckTime");
        }
        public event Action MinuteTicked;

        /// <summary>
        /// WaitForSeconds counts scaled time, so while Pause holds timeScale at 0 no minute ticks.
        /// </summary>
        IEnumerator CheckTime()
        {
            while (true)
            {
                yield return new WaitForSeconds(60f);
                if (MinuteTicked != null) MinuteTicked();
            }
        }
        public void OnDisable()
        {
            // Stops CheckTime together with any other coroutine running on this component.
            StopAllCoroutines();
        }

        /// <summary>
        /// A level-up is detected by comparing the player level before and after adding the kill
        /// reward as experience. The same amount is added as gold. The reward popup is then moved 4
        /// up and 8 forward along the player's local axes.
        /// </summary>
        void RewardForKill(NPCBehaviour sender)
        {
            var playerLevel = StaticData.PlayerLevel;
            StaticData.AddExp(sender.reward);
            StaticData.AddGold(sender.reward);
            if (StaticData.PlayerLevel > playerLevel)
            {
                popup.Show("Level UP!");
                if (LevelUp != null) LevelUp();
                if (StaticData.MissionLevel == 0)
                {
                    MIBEVO_Show.Instance.ShowNow();
                }
                PlayerController.Instance.Gain();
            }
            Sounder.Instance.Play("event");
            gold.text = StaticData.GoldCurrent.ToString();
            InGamePopup reward_popup = pull.Pop("Popup").GetComponent<InGamePopup>();
            reward_popup.Show(player.transform.position, Color.yellow, "+" + sender.reward.ToString());
            reward_popup.transform.Translate(0f, 4f, 8f, player.transform);
        }

#region Show/Hide Mobile Controls
        /// <summary>
        /// Hides the on-screen stick, mutes footsteps and sets timeScale to 0; Play reverses these,
        /// showing the stick only when asked.
        /// </summary>
        public void Pause()
        {
            FindObjectOfType<MobileControlRig>().ShowStick(false);
            player.step_snd.mute = true;
            Time.timeScale = 0;
        }
        public void Play(bool showStick = true)
        {
            if (showStick) FindObjectOfType<MobileControlRig>().ShowStick(true);
            Time.timeScale = 1;
            player.step_snd.mute = false;
        }

#endregion

        public void Restart()
        {
            pull.PrintHash();
            // timeScale is global and survives scene loads, so it is restored to 1 before
            // reloading; the stick stays hidden.
            Play(false);
            Loading.LoadLevel("game");
        }
        public void Menu()
        {
             Play(false);
             Loading.LoadLevel("menu");
        }

        public void NextLevel()
        {
            Play(false);
            // Advances and saves the mission before reloading the game scene, whose Awake picks
            // the task from MissionLevel.
            StaticData.MissionLevel += 1;

            StaticData.Save();
            Loading.LoadLevel("game");

        }

        /// <summary>
        /// Editor menu action: jumps straight to the highest unlocked level.
        /// </summary>
        [ContextMenu("LoadHigest")]
        public void LoadLast()
        {
            StaticData.MissionLevel = StaticData.HigestLevel;
            Loading.LoadLevel("game");
        }
        [ContextMenu("DeletAll")]
        public void DeletAll()
        {
            PlayerPrefs.DeleteAll();
        }
        /// <summary>
        /// Editor menu action: overwrites the saved player level with the PlayerLevel field.
        /// </summary>
        [ContextMenu("Set Player Level")]
        public void SetPlayerLevel()
        {
            StaticData.PlayerLevel = PlayerLevel;
            StaticData.Save();
        }

        [ContextMenu("Add Expirience")]
        void AddExpirience()
        {
            StaticData.AddExp(Experience);
        }
    }
