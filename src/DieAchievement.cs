/*
 * Tracks player deaths through the player's Dead event, adding one to info.Value per death until
 * requireActionCount is reached.
 */
using UnityEngine;

/// <summary>
/// Count player deaths
/// </summary>
[CreateAssetMenu(fileName = "DieAchievement", menuName = "Data/Achievements/Die Achievement", order = 2)]
public class DieAchievement : Achievement
{
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.player.Dead += AddValue;
        }
    }

    private void AddValue()
    {
        // Once completed, further deaths are ignored, so Value stays at the required count;
        // reaching it sets GiveRewardToPlayer and notifies Completed subscribers.
        if(info.Completed == false)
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
        MainConroller.Instance.player.Dead -= AddValue;
    }
}
