/*
 * Counts MainConroller's LevelUp events and completes the achievement once requireActionCount of
 * them have arrived.
 */
using UnityEngine;

/// <summary>
/// Count level ups
/// </summary>
[CreateAssetMenu(fileName = "LevelAchievement", menuName = "Data/Achievements/Level Achievement", order = 7)]
public class LevelAchievement : Achievement
{
    /// <summary>
    /// Listens to the controller itself rather than the player; nothing is subscribed if the
    /// achievement is already complete.
    /// </summary>
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.LevelUp += AddValue;
        }
    }

    private void AddValue()
    {
        if (info.Completed == false)
        {
            info.Value++;
            // Value 4 against a target of 5 stays open; the next level-up completes it.
            if (info.Value >= requireActionCount)
            {
                info.Completed = true;
                info.GiveRewardToPlayer = true;
                AchievementCompleted(this);
            }
        }
    }

    public override void Unlisten()
    {
        MainConroller.Instance.LevelUp -= AddValue;
    }
}
