/*
 * Counts the player's Eating events into info.Value and marks the achievement complete, with a
 * reward owed, at requireActionCount.
 */
using UnityEngine;

/// <summary>
/// Count eating
/// </summary>
[CreateAssetMenu(fileName = "Eat Achievement", menuName = "Data/Achievements/Eat Achievement", order = 5)]
public class EatAchievement : Achievement
{
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.player.Eating += AddValue;
        }
    }

    private void AddValue()
    {
        // The completed check stops counting after completion, so an extra event arriving before
        // Unlisten leaves Value unchanged.
        if (info.Completed == false)
        {
            info.Value++;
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
        MainConroller.Instance.player.Eating -= AddValue;
    }
}
