/*
 * Debug buttons: raise and save the player level, add 1000 gold, force a win with the current task
 * reward, reset saved data and return to the menu, and refill every stat to its maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUI : MonoBehaviour
{
	public void GetLvl()
	{
		StaticData.PlayerLevel++;
		StaticData.Save();
	}

	public void GetGold()
	{
		StaticData.AddGold(1000);
	}

	public void Win()
	{
		WinScreen win_screen = MainConroller.Instance.win_screen;
		TaskController task_controller = MainConroller.Instance.task_controller;
		win_screen.Show(task_controller.Current_task.reward);
	}

	public void ClearData()
	{
		StaticData.LoadDefault();
		MainConroller.Instance.Menu();
	}

	public void RefreshPlayer()
	{
		PlayerController player = PlayerController.Instance;
		foreach (StatType key in StaticData.StatLevels.Keys)
		{
			player.Stats.SetCurrentValue(key, player.Stats.GetMaxValue(key));
		}
	}
}
