/*
 * Increments info.Value whenever the player's Drinking event fires and completes the achievement
 * at requireActionCount drinks.
 */
using UnityEngine;

/// <summary>
/// Count drinking
/// </summary>
[CreateAssetMenu(fileName = "DrinkAchievement", menuName = "Data/Achievements/Drink Achievement", order = 6)]
public class DrinkAchievement : Achievement
{
    /// <summary>
    /// Skips subscribing when no MainConroller exists or the achievement is already done, so a
    /// completed achievement gets no handler.
    /// </summary>
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.player.Drinking += AddValue;
        }
    }

    private void AddValue()
    {
        if (info.Completed == false)
        {
            info.Value++;
            // The >= check completes at the first drink if requireActionCount is zero or below.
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
        MainConroller.Instance.player.Drinking -= AddValue;
    }
}
