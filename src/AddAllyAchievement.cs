/*
 * Counts each ally the player adds and completes the achievement when the count reaches
 * requireActionCount; Listen subscribes only while it is incomplete.
 */
using UnityEngine;

/// <summary>
/// Count added allies
/// </summary>
[CreateAssetMenu(fileName = "AddAllyAchievement", menuName = "Data/Achievements/AddAllyAchievement", order = 10)]
public class AddAllyAchievement : Achievement
{
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.player.AddingAlly += AddValue;
        }
    }

    private void AddValue()
    {
        if (info.Completed == false)
        {
            info.Value++;
            // With requireActionCount 3, the third ally makes Value 3, which completes it, flags
            // the reward as owed and raises Completed.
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
        MainConroller.Instance.player.AddingAlly -= AddValue;
    }
}
