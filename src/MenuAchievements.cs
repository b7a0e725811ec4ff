/*
 * Runs the achievements menu. Start stretches the list container to fit one fixed-height row per
 * achievement and hooks the open and close buttons; Open shows the menu and rebuilds every row
 * from the entry prefab, ordered with owed rewards first, then other completed achievements, then
 * the rest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuAchievements : MonoBehaviour
{
    public GameObject achievementsMenu;
    public Transform achievementsContainer;
    public GameObject achievementEntryPrefab;
    public Button openButton;
    public Button closeButton;

    private List<GameObject> instanceatedObjects;
    private AchievementsData achievementsData;

    private const float HEIGHT_PER_ENTRY = 85f;

    /// <summary>
    /// Creates the row list; Open and SetupAchievementsContainer depend on it, so they only work
    /// after Start has run.
    /// </summary>
    public void Start()
    {
        instanceatedObjects = new List<GameObject>();
        achievementsData = GameDataContainer.Instance.achievements;
        var rectTransform = achievementsContainer.GetComponent<RectTransform>();
        // Lowers the container's bottom edge by 85 per entry: with 6 achievements offsetMin.y
        // becomes -510.
        rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, achievementsData.achievements.Length * -HEIGHT_PER_ENTRY);

        openButton.onClick.AddListener(() =>
        {
            Open();
        });

        closeButton.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void Open()
    {
        achievementsMenu.SetActive(true);
        SetupAchievementsContainer();
    }

    public void Close()
    {
        achievementsMenu.SetActive(false);
    }

    public void SetupAchievementsContainer()
    {
        ClearAchievementsContainers();
        FillAchievementsContainer();
    }

    private void FillAchievementsContainer()
    {
        for (int i = 0; i < instanceatedObjects.Count; i++)
        {
            Destroy(instanceatedObjects[i]);
        }

        instanceatedObjects.Clear();
        var achievements = achievementsData.achievements;
        // OrderByDescending on a bool puts true first, and LINQ ordering is stable, so
        // achievements keep their array order within each group.
        var achievementsSorted = achievements
            .OrderByDescending((g) => g.info.GiveRewardToPlayer)
            .ThenByDescending((c) => c.info.Completed);
        foreach (var achievement in achievementsSorted)
        {
            GameObject go = Instantiate(achievementEntryPrefab, achievementsContainer, false);
            var guiAchievementEntry = go.GetComponent<GUIAchievementEntry>();
            guiAchievementEntry.AchievementText = achievement.localizationKeyName;
            // Progress reads as value over target, for example "3/10".
            guiAchievementEntry.AchievementCountText = $"{achievement.info.Value}/{achievement.RequireActionCount}";
            guiAchievementEntry.SetAchievementState(achievement);
            // Called after SetAchievementState, so every row ends non-interactable regardless of
            // GiveRewardToPlayer.
            guiAchievementEntry.DisableButton();
            guiAchievementEntry.GoldText = achievement.rewardMoney.ToString();

            instanceatedObjects.Add(go);
        }
    }

    private void ClearAchievementsContainers()
    {
        for (int i = 0; i < instanceatedObjects.Count; i++)
        {
            Destroy(instanceatedObjects[i]);
        }

        instanceatedObjects.Clear();
    }
}
