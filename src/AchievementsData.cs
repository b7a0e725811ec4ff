using UnityEngine;

/// <summary>
/// Container for all achievements
/// </summary>
[CreateAssetMenu(fileName = "Achievements", menuName = "Data/Achievements Data", order = 4)]
public class AchievementsData : ScriptableObject
{
    /// <summary>
    /// Achievements datas
    /// </summary>
    public Achievement[] achievements;

    /// <summary>
    /// Start achievements listen
    /// </summary>
    public void ListenAchievementChanges()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].Listen();
        }
    }

    /// <summary>
    /// Unsubscribe achievements
    /// </summary>
    public void UnlistenAchievementChanges()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].Unlisten();
        }
    }

    /// <summary>
    /// Set to not completed all achievements
    /// </summary>
    public void ResetAchievements()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }

    /// <summary>
    /// Clear values for all achievements
    /// </summary>
    internal void ClearInfo()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }
}
