/*
 * Adds one to info.Value on each MinuteTicked event from MainConroller and completes at
 * requireActionCount ticks.
 */
using UnityEngine;

/// <summary>
/// Count played minutes
/// </summary>
[CreateAssetMenu(fileName = "PlayTimeAchievement", menuName = "Data/Achievements/Play Time Achievement", order = 9)]
public class PlayTimeAchievement : Achievement
{
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.MinuteTicked += AddValue;
        }
    }

    private void AddValue()
    {
        if (info.Completed == false)
        {
            info.Value++;
            // With requireActionCount 30, the 30th tick completes it, owes the reward and raises
            // Completed; later ticks are ignored.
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
        MainConroller.Instance.MinuteTicked -= AddValue;
    }
}
