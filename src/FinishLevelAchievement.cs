/*
 * Completes after task_controller raises OnComplete requireActionCount times while
 * StaticData.MissionLevel equals the configured levelNumber.
 */
using UnityEngine;

/// <summary>
/// Achieved when finish level
/// </summary>
[CreateAssetMenu(fileName = "FinishLevelAchievement", menuName = "Data/Achievements/Finish Level Achievement", order = 1)]
public class FinishLevelAchievement : Achievement
{
    /// <summary>
    /// Mission level this achievement counts; completions on other levels are ignored.
    /// </summary>
    [SerializeField]
    private int levelNumber;

    public override void Listen()
    {
        if (MainConroller.Instance != null && info.Completed == false)
        {
            MainConroller.Instance.task_controller.OnComplete += AddValue;
        }
    }

    private void AddValue()
    {
        // Example: levelNumber 2 and requireActionCount 1 complete on the first OnComplete during
        // mission level 2; an OnComplete on level 3 changes nothing.
        if (info.Completed == false && StaticData.MissionLevel == levelNumber)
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
        MainConroller.Instance.task_controller.OnComplete -= AddValue;
    }
}
