/*
 * Holds the player's progress in static fields shared across the game. LoadDefault resets every
 * field, clears achievements when a GameDataContainer exists, and saves. Save writes all fields,
 * with one key per StatType, and flushes PlayerPrefs. AddExp and AddGold save at once, while
 * direct writes to the fields stay in memory until something calls Save. StatLevels is empty until
 * Init or LoadDefault fills it, so GetStatValue and GetUpgradePrice need one of them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Saved progress, kept in PlayerPrefs. Init loads once per run; later calls keep what is in memory.
public static class StaticData
{
    public class AllyInfo
    {
        public int AllyCount;
        public int ChildCount;

        public int NextAllyLevel
        {
            get { return AllyCount + 1; }
        }

        public bool AllyAllowed
        {
            // With AllyCount 2, the next ally needs player level 3. Since PlayerLevel stops at 21,
            // this is false once AllyCount reaches 21.
            get { return PlayerLevel >= NextAllyLevel; }
        }

        public int NextChildLevel
        {
            // Children are spaced by ChildLevelStep 2: the first needs level 2 and the second
            // level 4, so ChildCount 3 asks for level 8.
            get { return ChildLevelStep * (ChildCount + 1); }
        }

        public bool ChildAllowed
        {
            get { return PlayerLevel >= NextChildLevel; }
        }
    }

    public const int MaxLevel = 40;
    public const int MaxPlayerLevel = 21;
    private const int StartLevel = 1;
    private const int ExpPerLevel = 100;
    private const int BaseStatValue = 100;
    private const int StatValuePerLevel = 10;
    private const int UpgradePriceStep = 100;
    private const int ChildLevelStep = 2;

    public static int MissionLevel = StartLevel;
    public static int HigestLevel = StartLevel;
    public static int Experience;
    public static int GoldCurrent;
    public static bool TutorialCompleted;
    public static Dictionary<StatType, int> StatLevels = new Dictionary<StatType, int>();
    public static readonly AllyInfo ally_info = new AllyInfo();

    private static int player_level = StartLevel;
    public static int PlayerLevel
    {
        get { return player_level; }
        // The setter clamps, so a saved level outside 1..21 is pulled back into range on load, and
        // AddExp cannot push the level past 21.
        set { player_level = Mathf.Clamp(value, StartLevel, MaxPlayerLevel); }
    }

    private static bool loaded = false;

    public static void Init()
    {
        if (loaded)
        {
            return;
        }
        loaded = true;
        MissionLevel = PlayerPrefs.GetInt("MissionLevel", StartLevel);
        HigestLevel = PlayerPrefs.GetInt("HigestLevel", StartLevel);
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", StartLevel);
        Experience = PlayerPrefs.GetInt("Experience", 0);
        GoldCurrent = PlayerPrefs.GetInt("Gold", 0);
        foreach (StatType type in Enum.GetValues(typeof(StatType)))
        {
            // Keys are built from the enum names, for example StatLevel_health, so renaming a
            // StatType value makes Init fall back to 0 for it.
            StatLevels[type] = PlayerPrefs.GetInt("StatLevel_" + type, 0);
        }
        TutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0) == 1;
        ally_info.AllyCount = PlayerPrefs.GetInt("AllyCount", 0);
        ally_info.ChildCount = PlayerPrefs.GetInt("ChildCount", 0);
    }

    public static void LoadDefault()
    {
        // Marking loaded keeps a later Init from reading PlayerPrefs again; Save below writes the
        // same defaults there.
        loaded = true;
        MissionLevel = StartLevel;
        HigestLevel = StartLevel;
        PlayerLevel = StartLevel;
        Experience = 0;
        GoldCurrent = 0;
        foreach (StatType type in Enum.GetValues(typeof(StatType)))
        {
            StatLevels[type] = 0;
        }
        TutorialCompleted = false;
        ally_info.AllyCount = 0;
        ally_info.ChildCount = 0;
        if (GameDataContainer.Instance != null)
        {
            GameDataContainer.Instance.achievements.ClearInfo();
        }
        Save();
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("MissionLevel", MissionLevel);
        PlayerPrefs.SetInt("HigestLevel", HigestLevel);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("Experience", Experience);
        PlayerPrefs.SetInt("Gold", GoldCurrent);
        foreach (KeyValuePair<StatType, int> pair in StatLevels)
        {
            PlayerPrefs.SetInt("StatLevel_" + pair.Key, pair.Value);
        }
        PlayerPrefs.SetInt("TutorialCompleted", TutorialCompleted ? 1 : 0);
        PlayerPrefs.SetInt("AllyCount", ally_info.AllyCount);
        PlayerPrefs.SetInt("ChildCount", ally_info.ChildCount);
        PlayerPrefs.Save();
    }

    // Every ExpPerLevel points make one player level.
    public static void AddExp(int exp)
    {
        Experience += exp;
        // Leftover experience carries over: 30 plus 250 gives 280, which makes two levels with 80
        // left. At level 21 the loop still takes 100 per step while the clamp holds the level.
        while (Experience >= ExpPerLevel)
        {
            Experience -= ExpPerLevel;
            PlayerLevel++;
        }
        Save();
    }

    public static void AddGold(int gold)
    {
        GoldCurrent += gold;
        Save();
    }

    public static int GetStatValue(StatType type)
    {
        // Each stat level adds 10 to a base of 100, so level 3 gives 130.
        return BaseStatValue + StatValuePerLevel * StatLevels[type];
    }

    public static int GetUpgradePrice(StatType type)
    {
        // The price grows by 100 per level: from level 0 the next costs 100, and from level 4 it
        // costs 500.
        return UpgradePriceStep * (StatLevels[type] + 1);
    }
}
