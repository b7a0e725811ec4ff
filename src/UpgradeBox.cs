/*
 * Upgrade shop for health, hunger and water. Init maps each stat type to its row, and Show
 * refreshes the gold labels, the sliders and prices, and the crit icon. IncreaseStat buys one
 * level when gold covers the price, tells the player, saves and redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBox : MonoBehaviour
{
	public UpgradeItem health;

	public UpgradeItem hunger;

	public UpgradeItem water;

	[Space(5f)]
	public Text gold;

	[Space(5f)]
	public Text mainGold;

	public Image crit;

	[Space(5f)]
	public Sprite crit_locked;

	public Sprite crit_unlocked;

	private Dictionary<StatType, UpgradeItem> items;

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		items = new Dictionary<StatType, UpgradeItem>();
		items.Add(StatType.health, health);
		items.Add(StatType.hunger, hunger);
		items.Add(StatType.water, water);
		Show();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		gold.text = StaticData.GoldCurrent.ToString();
		mainGold.text = StaticData.GoldCurrent.ToString();
		foreach (KeyValuePair<StatType, UpgradeItem> item in items)
		{
			// Level over 10 gives the fraction: level 4 shows 0.4, and level 10 shows 1, which
			// hides the buy button.
			float percentage = StaticData.StatLevels[item.Key] / 10f;
			item.Value.SetValue(percentage, StaticData.GetUpgradePrice(item.Key));
		}
		// Crit shows as unlocked from player level 21.
		crit.sprite = StaticData.PlayerLevel >= StaticData.MaxPlayerLevel ? crit_unlocked : crit_locked;
	}

	public void IncreaseStat(int s_type)
	{
		// The UI passes the stat as an int, which is cast to StatType.
		StatType statType = (StatType)s_type;
		if (StaticData.GoldCurrent >= StaticData.GetUpgradePrice(statType))
		{
			// The price is taken before the level rises, so the current level's price is paid.
			StaticData.GoldCurrent -= StaticData.GetUpgradePrice(statType);
			StaticData.StatLevels[statType]++;
			PlayerController.Instance.StatIncreased(statType);
			StaticData.Save();
			Show();
		}
	}
}
