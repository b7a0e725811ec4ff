/*
 * Counts NPC deaths reported by spawn_controller's OnDeath event toward requireActionCount, then
 * completes and flags the reward.
 */
using UnityEngine;

/// <summary>
/// Count killed bots
/// </summary>
[CreateAssetMenu(fileName = "KillBotsAchievement", menuName = "Data/Achievements/Kill Bots Achievement", order = 3)]
public class KillBotsAchievement : Achievement
{
    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.spawn_controller.OnDeath += Spawn_controller_OnDeath;
        }
    }

    /// <summary>
    /// Every reported death counts the same; the NPCBehaviour argument is not inspected. With
    /// requireActionCount 10, the tenth death completes it and later deaths are ignored.
    /// </summary>
    private void Spawn_controller_OnDeath(NPCBehaviour obj)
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
        MainConroller.Instance.spawn_controller.OnDeath -= Spawn_controller_OnDeath;
    }
}
