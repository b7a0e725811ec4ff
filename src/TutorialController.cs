/*
 * Runs the first-launch tutorial from a list of steps. ShowStep places the message popup and
 * arrow, shows the step's icons and, when a step refers to a button, moves that button under the
 * tutorial so it draws on top and wires it to OnClick. ClosePreviousStep restores the button's
 * parent, sibling index and listener. OnClick advances through the steps; after the last one it
 * saves completion, hides the tutorial and starts play. The context-menu and save methods are for
 * laying out steps in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
	[Serializable]
	public class TutorialStep
	{
		public RectTransform refered_object;

		public GameObject icons_parent;

		public Vector2 popup_position;

		public string message = string.Empty;

		/// <summary>
		/// Holds the arrow's anchored x and y in x and y, and its z rotation in z.
		/// </summary>
		public Vector3 arrow_value;

		public bool show_arrow = true;

		public Vector2 ArrowPosition => new Vector2(arrow_value.x, arrow_value.y);

		public Vector3 ArrowRotation => new Vector3(0f, 0f, arrow_value.z);

		/// <summary>
		/// Gives currentStep its own copy, so editor edits reach steps only through
		/// SaveCurrentStep.
		/// </summary>
		public TutorialStep(TutorialStep other)
		{
			message = other.message;
			arrow_value = other.arrow_value;
			refered_object = other.refered_object;
			icons_parent = other.icons_parent;
			show_arrow = other.show_arrow;
			popup_position = other.popup_position;
		}
	}

	public Text message;

	public RectTransform arrow;

	public RectTransform whale_menu;

	public RectTransform upgrages;

	public RectTransform window;

	public Button clicker;

	public RectTransform popup;

	[Header("pos: x, pos: y, rt: z")]
	public Vector3[] arrow_values;

	public Vector2[] popup_positions;

	public GameObject[] icons;

	public int step;

	public TutorialStep currentStep;

	public List<TutorialStep> steps;

	public Transform previous_parent;

	/// <summary>
	/// Saved with previous_parent in ShowStep, so one highlighted object at a time can go back to
	/// its place.
	/// </summary>
	private int previous_sibling_index;

	public TutorialStep current_step;

	private string[] messages = new string[]
	{
		"Welcome to the Panda Family , now you are officially a Panda. Enjoy!", "It’s easy to control your panda. Use the left joystick to move it left/right or forward/backward.", "Use attack button to attack enemies. ", "You have health indicator and hunger. Your panda needs to eat, if your hunger indicator is getting low your health will start to decrease. ", "Health indicator is very important. ", "If it’s getting low your panda feels bad, and will die if indicator will get to zero. ", "For completing missions you will get gold. You can spend gold to upgrade your panda.", "Hit the panda icon to access main menu", "Here you can check all of your parameters and your current mission.", "Hit Upgrade button.",
		"Here you can also upgrade your panda. Earn gold and spend it for upgrades wisely.", "Hit close button.", "Good luck!"
	};

	[ContextMenu("Load Current Step")]
	public void LoadCurrentStep()
	{
		currentStep = new TutorialStep(steps[step]);
	}

	[ContextMenu("Save Current Step")]
	public void SaveCurrentStep()
	{
		steps[step] = new TutorialStep(currentStep);
	}

	[ContextMenu("Save Arrow Value")]
	public void SaveArrowValue()
	{
		currentStep.arrow_value = new Vector3(arrow.anchoredPosition.x, arrow.anchoredPosition.y, arrow.eulerAngles.z);
	}

	public void SavePopUpPosition()
	{
		currentStep.popup_position = popup.anchoredPosition;
	}

	public void PrewStep()
	{
		ClosePreviousStep();
		step--;
		// Wraps from the first step to the last.
		if (step == -1)
		{
			step = steps.Count - 1;
		}
		LoadCurrentStep();
		ShowStep();
	}

	public void NextStep()
	{
		ClosePreviousStep();
		step++;
		// Wraps from the last step back to 0.
		step %= steps.Count;
		LoadCurrentStep();
		ShowStep();
	}

	private void Start()
	{
		step = 0;
		// The tutorial shows only until completion is saved, and the object is deactivated
		// otherwise.
		if (!StaticData.TutorialCompleted)
		{
			Show();
		}
		gameObject.SetActive(!StaticData.TutorialCompleted);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		ShowStep();
	}

	public void OnClick()
	{
		// Closes before incrementing, so it closes the step that is on screen.
		ClosePreviousStep();
		step++;
		// Example: with 13 steps, step reaches 13 after the last click and the tutorial ends.
		if (step == steps.Count)
		{
			StaticData.TutorialCompleted = true;
			StaticData.Save();
			gameObject.SetActive(false);
			window.gameObject.SetActive(false);
			MainConroller.Instance.Play(true);
		}
		else
		{
			ShowStep();
		}
	}

	private void Update()
	{
	}

	[ContextMenu("Show Step")]
	public void ShowStep()
	{
		current_step = steps[step];
		message.text = current_step.message;
		popup.anchoredPosition = current_step.popup_position;
		arrow.gameObject.SetActive(current_step.show_arrow);
		if (current_step.show_arrow)
		{
			arrow.anchoredPosition = current_step.ArrowPosition;
			arrow.eulerAngles = current_step.ArrowRotation;
		}
		if (current_step.icons_parent != null)
		{
			current_step.icons_parent.SetActive(true);
		}
		if (current_step.refered_object != null)
		{
			previous_parent = current_step.refered_object.parent;
			previous_sibling_index = current_step.refered_object.GetSiblingIndex();
			// Reparenting makes it the last child of the tutorial, so it draws above the overlay.
			current_step.refered_object.SetParent(transform);
			current_step.refered_object.GetComponent<Button>().onClick.AddListener(OnClick);
			Debug.Log(current_step.refered_object);
			// With the general clicker off, only the highlighted button advances.
			clicker.enabled = false;
		}
	}

	private void ClosePreviousStep()
	{
		// Reads steps[step], so it must run while step still points at the step that was shown.
		TutorialStep tutorialStep = steps[step];
		if (tutorialStep.icons_parent != null)
		{
			tutorialStep.icons_parent.SetActive(false);
		}
		if (tutorialStep.refered_object != null)
		{
			tutorialStep.refered_object.SetParent(previous_parent);
			tutorialStep.refered_object.SetSiblingIndex(previous_sibling_index);
			tutorialStep.refered_object.GetComponent<Button>().onClick.RemoveListener(OnClick);
			clicker.enabled = true;
		}
	}
}
