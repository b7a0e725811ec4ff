/*
 * Rewarded-ad button worth 50 gold. A click subscribes GiveReward and NotGiveReward to the ad
 * events and shows the ad, and either outcome unsubscribes both. The button is clickable only
 * while an ad is available or in debug builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnButton : MonoBehaviour
{
    public Text rewardText;
    public Text moneyText;
    private Button earnButton;

    void Start()
    {
        rewardText.text = "Earn 50";
    }

    /// <summary>
    /// Refreshes both gold labels from stored gold.
    /// </summary>
    void ChangeMoneyText(int newVal)
    {
        moneyText.text = StaticData.GoldCurrent.ToString();
        MainConroller.Instance.gold.text = StaticData.GoldCurrent.ToString();
    }

    void GiveReward()
    {
        StaticData.GoldCurrent += 50;
        moneyText.text = StaticData.GoldCurrent.ToString();
        ChangeMoneyText(StaticData.GoldCurrent);

        StaticData.Save();
        NotGiveReward();
    }

    void NotGiveReward()
    {
        MIBEVO_Show.IncentivizedComplited -= GiveReward;
        MIBEVO_Show.IncentivizedIncomplited -= NotGiveReward;
    }

    void OnEnable()
    {
        if (earnButton == null)
        {
            earnButton = gameObject.GetComponent<Button>();
        }

        // Clearing first keeps repeated enables from stacking handlers.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButtonHandler);
    }

    private void OnDisable()
    {
        MIBEVO_Show.IncentivizedComplited -= GiveReward;
        MIBEVO_Show.IncentivizedIncomplited -= NotGiveReward;
    }

    public void EarnButtonHandler()
    {
        MIBEVO_Show.IncentivizedComplited += GiveReward;
        MIBEVO_Show.IncentivizedIncomplited += NotGiveReward;
        MIBEVO_Show.Instance.ShowIncentivized();
        // Debug builds credit the reward at once.
        if (Debug.isDebugBuild)
        {
            GiveReward();
        }
    }

    void Update()
    {
        // disable-enable button
        earnButton.interactable = MIBEVO_Show.IncentivizedAvailable || Debug.isDebugBuild;
    }
}
