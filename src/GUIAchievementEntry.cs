/*
 * Renders one row of the achievements list. The text properties write straight into their Text
 * components, SetAchievementState colors the row from the completion and reward flags, and
 * DisableButton locks the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIAchievementEntry : MonoBehaviour
{
    [SerializeField]
    private Text achievementText;

    [SerializeField]
    private Text achievementCountText;

    [SerializeField]
    private Text goldText;

    [SerializeField]
    private Image goldImage;

    [SerializeField]
    private Image backImage;

    [SerializeField]
    private Button achievementButton;

    [SerializeField]
    private Color colorTextCompletedAchievement;

    [SerializeField]
    private Color colorOpenedAchievement;

    [SerializeField]
    private Color colorCompletedAchievement;

    [SerializeField]
    private Color colorClosedAchievement;

    private List<GameObject> instanceatedObjects = new List<GameObject>();

    public string GoldText { get => goldText.text; set => goldText.text = value; }
    public string AchievementText { get => achievementText.text; set => achievementText.text = value; }
    public string AchievementCountText { get => achievementCountText.text; set => achievementCountText.text = value; }

    /// <summary>
    /// MenuAchievements calls this after SetAchievementState, so rows end up non-interactable
    /// whatever the reward flag; a white disabled color leaves the button graphic untinted.
    /// </summary>
    public void DisableButton()
    {
        achievementButton.interactable = false;
        var colorBlock = achievementButton.colors;
        colorBlock.disabledColor = Color.white;
        achievementButton.colors = colorBlock;
    }

    public void SetAchievementState(Achievement achievement)
    {
        // Three states: completed with reward still owed uses the opened colors, completed with no
        // reward owed uses the completed background, anything else the closed one.
        if (achievement.info.Completed == true && achievement.info.GiveRewardToPlayer == true)
        {
            backImage.color = colorOpenedAchievement;
            achievementText.color = colorTextCompletedAchievement;
        }
        else if (achievement.info.Completed == true)
        {
            backImage.color = colorCompletedAchievement;
            achievementText.color = Color.white;
        }
        else
        {
            backImage.color = colorClosedAchievement;
            achievementText.color = Color.white;
        }

        achievementButton.interactable = achievement.info.GiveRewardToPlayer;
        // Clearing listeners first keeps repeated calls on the same entry from stacking click
        // handlers.
        achievementButton.onClick.RemoveAllListeners();
        achievementButton.onClick.AddListener(() => { });
    }
}
