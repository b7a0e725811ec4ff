/*
 * Counts the player's MakingBaby events and completes the achievement, owing its reward, when
 * requireActionCount is reached.
 */
using UnityEngine;

/// <summary>
/// Count babies made
/// </summary>
[CreateAssetMenu(fileName = "MakeBabyAchievement", menuName = "Data/Achievements/Make Baby Achievement", order = 8)]
public class MakeBabyAchievement : Achievement
{
    /// <summary>
    /// Both MainConroller.Instance and an incomplete state are required to subscribe; otherwise no
    /// event is hooked until Listen is called again.
    /// </summary>
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.player.MakingBaby += AddValue;
        }
    }

    private void AddValue()
    {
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
        MainConroller.Instance.player.MakingBaby -= AddValue;
    }
}
