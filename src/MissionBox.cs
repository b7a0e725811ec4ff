/*
 * Fills the mission panel. SetText shows the task, and SetProgress writes "Completed: now/req", so
 * 2 of 5 reads "Completed: 2/5". HideProgress blanks the progress line.
 */
using UnityEngine;
using UnityEngine.UI;

	public class MissionBox : MonoBehaviour {

		public Text task;
		public Text progress;

		public void SetText(string text)
		{
			task.text = text;		
		}
		public void SetProgress(int now, int req)
		{
			progress.text = string.Format("Completed: {0}/{1}", now.ToString(), req.ToString());
		}
		public void HideProgress()
		{
			progress.text = string.Empty;
		}
	}
