using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
    private AchievementsData achievementsData;

    // Start is called before the first frame update
    void Start()
    {
        achievementsData = GameDataContainer.Instance.achievements;
        achievementsData.ListenAchievementChanges();

        // on achievement completed
        for (int i = 0; i < achievementsData.achievements.Length; i++)
        {
            achievementsData.achievements[i].Completed += AchievementController_Completed;
        }
    }

    /// <summary>
    /// Show achievement to user
    /// </summary>
    private void AchievementController_Completed(Achievement achievement)
    {
        ShowAchievement(achievement.sprite, achievement.localizationKeyName);
    }

    /// <summary>
    /// Show achievemnt window
    /// </summary>
    private void ShowAchievement(Sprite sprite, string name)
    {
        MainConroller.Instance.popup.ShowTimeIndependent(name);
    }

    // Listens again when enabled after a disable; the first time, Start does it
    private void OnEnable()
    {
        if (achievementsData != null)
        {
            Start();
        }
    }

    private void OnDisable()
    {
        achievementsData.UnlistenAchievementChanges();
        for (int i = 0; i < achievementsData.achievements.Length; i++)
        {
            achievementsData.achievements[i].Completed -= AchievementController_Completed;
        }
    }
}
