/*
 * Win screen: Show pauses, shows the next-level button only while levels remain, plays a sound and
 * the animation, and stores the reward. The animation event AE_ShowMoney then counts the reward up
 * and credits the gold.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
	public Text money;

	public Text mainGold;

	public Animator anim;

	public GameObject NextLevel;

	private int reward;

	private float money_anim_time = 1f;

	[ContextMenu("Show")]
	public void Show(int reward)
	{
		MainConroller.Instance.Pause();
		NextLevel.SetActive(StaticData.MissionLevel < StaticData.MaxLevel);
		gameObject.SetActive(true);
		Sounder.Instance.Play("event");
		this.reward = reward;
		anim.Play("WinScreen");
		// Shows the rate prompt only at mission levels 5, 7 and 9.
		if (StaticData.MissionLevel == 5 || StaticData.MissionLevel == 7 || StaticData.MissionLevel == 9)
		{
			AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
		}
	}

	public void AE_ShowMoney()
	{
		StartCoroutine("cr_MoneyTick");
	}

	private IEnumerator cr_MoneyTick()
	{
		float current_time = 0f;
		int val_at_tick = 0;
		while (current_time < money_anim_time)
		{
			// Example: a reward of 200 at 0.5 s of 1 s shows 100.
			float percent = current_time / money_anim_time;
			val_at_tick = (int)(reward * percent);
			money.text = val_at_tick.ToString();
			// Unscaled time keeps the count running even when the time scale is zero.
			current_time += Time.unscaledDeltaTime;
			yield return null;
		}
		money.text = reward.ToString();
		// Gold is added and saved only after the count finishes.
		StaticData.GoldCurrent += reward;
		StaticData.Save();
		mainGold.text = StaticData.GoldCurrent.ToString();
	}
}
