/*
 * Tracks the active mission and acts as its target zone. SetTask copies a task template, shows its
 * text, spawns a target NPC when the template has no point, and moves this object's sphere trigger
 * onto the point. Init subscribes to bot death, eat, grab and drop events, which lower the
 * remaining count, move the point to the next matching NPC or move the zone. Progress updates the
 * mission box and raises OnComplete when the count reaches zero. Init must run before SetTask,
 * because SetTask spawns through BC, which Init assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[Serializable]
public class Task
{
	[Serializable]
	public class TaskKeyValuePair
	{
		public string task_key;

		public int value;

		public TaskKeyValuePair(string task_key, int value)
		{
			this.task_key = task_key;
			this.value = value;
		}

		public TaskKeyValuePair(TaskKeyValuePair other)
		{
			task_key = other.task_key;
			value = other.value;
		}

		public TaskKeyValuePair()
		{
			task_key = string.Empty;
			value = 0;
		}
	}

	public string description;

	public TaskAction action_req;

	public TaskKeyValuePair task_key_value;

	public Transform point;

	public Transform takePoint;

	public float radius;

	public int reward;

	/// <summary>
	/// A zone is required only when a point is set and the radius is positive, so a radius of 0
	/// lets progress count anywhere.
	/// </summary>
	public bool ZoneReq
	{
		get
		{
			if (point != null)
			{
				return radius > 0f;
			}
			return false;
		}
	}

	/// <summary>
	/// Reports 0 when there is no key pair, and Progress treats 0 as complete.
	/// </summary>
	public int TotalReq
	{
		get
		{
			if (task_key_value == null)
			{
				return 0;
			}
			return task_key_value.value;
		}
	}

	public Task()
	{
		action_req = TaskAction.Eat;
		task_key_value = new TaskKeyValuePair();
		point = null;
		radius = 0f;
		description = string.Empty;
		reward = 0;
	}

	public Task(Task other)
	{
		action_req = other.action_req;
		task_key_value = new TaskKeyValuePair(other.task_key_value);
		point = other.point;
		takePoint = other.takePoint;
		radius = other.radius;
		description = other.description;
		reward = other.reward;
	}

	public Task(string Description, TaskAction action, TaskKeyValuePair TaskKey, Transform point, float Radius)
	{
		description = Description;
		action_req = action;
		task_key_value = TaskKey;
		this.point = point;
		radius = Radius;
	}
}
public class TaskController : MonoBehaviour
{
	/// <summary>
	/// Working copy built by SetTask; its point can be moved to the next NPC that matches the key.
	/// </summary>
	public Task current_task;

	public List<Task> tasks;

	public MissionBox task_box;

	public Transform arrow;

	public MissionPoints MP;

	public TextAsset TaskText;

	public SetObjActiveOnLevel SOAOL;

	private BotController BC;

	private Vector3 tmpVect3;

	/// <summary>
	/// Count captured in SetTask and used as the total in the mission box.
	/// </summary>
	private int total_req;

	private Coroutine follow_routine;

	/// <summary>
	/// True while the player is inside this trigger. It gates progress on zone tasks and is reset
	/// whenever the zone moves.
	/// </summary>
	public bool correct_zone;

	public event Action OnComplete;

	public void CompleteMission()
	{
		OnComplete();
	}

	public void Init()
	{
		Debug.Log(transform.position);
		// Kill, Save and KillThemAll count deaths of NPCs whose keys include the task key. The
		// count drops before the zone check, and only the retarget and the Progress call wait for
		// the zone.
		BotController.Instance.OnDeath += delegate(NPCBehaviour obj)
		{
			if (current_task.action_req == TaskAction.Kill || current_task.action_req == TaskAction.Save || current_task.action_req == TaskAction.KillThemAll)
			{
				for (int l = 0; l < obj.task_key.Length; l++)
				{
					if (obj.task_key[l] == current_task.task_key_value.task_key && current_task.task_key_value.value > 0)
					{
						current_task.task_key_value.value--;
						if (current_task.ZoneReq && correct_zone || !current_task.ZoneReq)
						{
							NPCBehaviour npc = null;
							// Only Kill moves the point to another NPC with the key, so the zone
							// and arrow follow the next target.
							if (current_task.action_req == TaskAction.Kill)
							{
								npc = BotController.Instance.FindWithKey(current_task.task_key_value.task_key);
							}
							if (npc != null && current_task.task_key_value.value > 0)
							{
								current_task.point = npc.transform;
							}
							// Clears the flag SetTask set on the spawned target, so the dead NPC
							// can be removed.
							obj.dontDestroy = false;
							Progress();
						}
					}
				}
			}
		};
		BotController.Instance.OnEated += delegate(NPCBehaviour obj)
		{
			if (current_task.action_req == TaskAction.Eat)
			{
				Task.TaskKeyValuePair taskKeyValuePair = current_task.task_key_value;
				if (taskKeyValuePair != null && taskKeyValuePair.value > 0)
				{
					// Inside the zone, or when no zone is needed, each eaten NPC counts, and the
					// point moves to the next NPC with the key while some remain.
					if (current_task.ZoneReq && correct_zone || !current_task.ZoneReq)
					{
						taskKeyValuePair.value--;
						if (taskKeyValuePair.value > 0)
						{
							current_task.point = BotController.Instance.FindWithKey(taskKeyValuePair.task_key).transform;
						}
						Progress();
					}
					else if (!correct_zone)
					{
						// Outside the zone, an eaten NPC still counts when it carries the task
						// key.
						if (!obj.task_key.Contains(taskKeyValuePair.task_key))
						{
							return;
						}
						taskKeyValuePair.value--;
						if (taskKeyValuePair.value > 0)
						{
							current_task.point = BotController.Instance.FindWithKey(taskKeyValuePair.task_key).transform;
						}
						Progress();
					}
				}
			}
		};
		PlayerController.Instance.OnGrab += delegate(NPCBehaviour obj)
		{
			// For Take, grabbing the item moves the zone to takePoint and stops the follow
			// coroutine so the zone stays there. correct_zone resets because the zone has moved.
			if (current_task.action_req == TaskAction.Take)
			{
				string task_key = obj.task_key.FirstOrDefault(key => key == current_task.task_key_value.task_key);
				if (!string.IsNullOrEmpty(task_key))
				{
					if (follow_routine != null)
					{
						StopCoroutine(follow_routine);
						follow_routine = null;
					}
					transform.position = current_task.takePoint.position;
					correct_zone = false;
				}
			}
		};
		PlayerController.Instance.OnDrop += delegate(NPCBehaviour obj)
		{
			// Dropping the item moves the zone back to the task point.
			if (current_task.action_req == TaskAction.Take)
			{
				string task_key = obj.task_key.FirstOrDefault(key => key == current_task.task_key_value.task_key);
				if (!string.IsNullOrEmpty(task_key))
				{
					transform.position = current_task.point.position;
					correct_zone = false;
				}
			}
		};
		BC = MainConroller.Instance.spawn_controller;
	}

	public void ItemEated(Food obj)
	{
		if (current_task.action_req == TaskAction.Eat)
		{
			Task.TaskKeyValuePair task_key_value = current_task.task_key_value;
			// Eaten food counts like eaten NPCs, but it needs the player in the zone when the task
			// requires one.
			if (task_key_value != null && task_key_value.value > 0 && ((current_task.ZoneReq && correct_zone) || !current_task.ZoneReq))
			{
				task_key_value.value--;
				Progress();
			}
		}
	}

	/// <summary>
	/// ID indexes tasks. Reach tasks and task 0 hide the progress bar, and others show 0 of the
	/// total at once; for example, a count of 5 shows 0/5. A template count of 0 completes the task
	/// immediately through Progress.
	/// </summary>
	public void SetTask(int ID)
	{
		current_task = new Task(tasks[ID]);
		total_req = current_task.TotalReq;
		task_box.SetText(current_task.description);
		if (current_task.action_req == TaskAction.Reach || ID == 0)
		{
			task_box.HideProgress();
		}
		else
		{
			Progress();
		}
		// With no point set, an NPC is spawned by key and kept alive to serve as the target.
		if (current_task.point == null)
		{
			NPCBehaviour npc = BC.Spawn(current_task.task_key_value.task_key);
			npc.dontDestroy = true;
			current_task.point = npc.transform;
		}
		if (current_task.ZoneReq)
		{
			// The sphere collider radius becomes the zone size, and any running follow coroutine
			// is stopped so only one moves the zone.
			GetComponent<SphereCollider>().radius = current_task.radius;
			transform.position = current_task.point.position;
			if (follow_routine != null)
			{
				StopCoroutine(follow_routine);
			}
			follow_routine = StartCoroutine(cr_FollowDestination());
			arrow.gameObject.SetActive(true);
		}
		MainConroller.Instance.popup.Show(current_task.description);
	}

	public Task Current_task => current_task;

	/// <summary>
	/// Waits one frame, then once a second moves the zone onto the point while the count is not
	/// zero, so it tracks a moving target.
	/// </summary>
	private IEnumerator cr_FollowDestination()
	{
		WaitForSeconds wfs = new WaitForSeconds(1f);
		yield return null;
		while (true)
		{
			if (current_task != null && current_task.TotalReq != 0)
			{
				transform.position = current_task.point.position;
			}
			yield return wfs;
		}
	}

	private void Update()
	{
		if (current_task.ZoneReq)
		{
			// The arrow aims at the zone, with its x tilt fixed at 60 degrees.
			arrow.LookAt(transform);
			tmpVect3 = arrow.eulerAngles;
			tmpVect3.x = 60f;
			arrow.eulerAngles = tmpVect3;
		}
	}

	private void OnTriggerEnter(Collider trigger)
	{
		if (trigger.tag == "Player")
		{
			correct_zone = true;
			// Reach and Bring complete on entry. Take completes only when the zone sits at
			// takePoint, which happens after the item is grabbed.
			if ((current_task.action_req == TaskAction.Reach || current_task.action_req == TaskAction.Bring) && OnComplete != null)
			{
				OnComplete();
			}
			else if (current_task.action_req != TaskAction.Kill && current_task.action_req == TaskAction.Take && TaskPointMathes && OnComplete != null)
			{
				OnComplete();
			}
		}
	}

	/// <summary>
	/// Compares each axis with Mathf.Approximately.
	/// </summary>
	private bool TaskPointMathes
	{
		get
		{
			if (Mathf.Approximately(current_task.takePoint.position.x, transform.position.x) && Mathf.Approximately(current_task.takePoint.position.y, transform.position.y))
			{
				return Mathf.Approximately(current_task.takePoint.position.z, transform.position.z);
			}
			return false;
		}
	}

	private void OnTriggerExit(Collider trigger)
	{
		if (trigger.tag == "Player")
		{
			correct_zone = false;
			Debug.Log(Current_task.action_req);
		}
	}

	/// <summary>
	/// Example: total_req 5 and 2 remaining shows 3/5. At 0 remaining, OnComplete is raised.
	/// </summary>
	public void Progress()
	{
		int totalReq = current_task.TotalReq;
		task_box.SetProgress(total_req - totalReq, total_req);
		if (totalReq == 0 && OnComplete != null)
		{
			OnComplete();
		}
	}

	private void OnDrawGizmos()
	{
		if (current_task != null)
		{
			Gizmos.color = new Color(255f, 0f, 0f, 0.1f);
			Gizmos.DrawSphere(transform.position, current_task.radius);
		}
	}

	public void TelepotFromMissionTarget()
	{
		if (Current_task.point != null)
		{
			Vector3 offset = Vector3.zero;
			// Places the player along +z from the point at 2 × radius + capsule height; radius 3
			// and height 2 give 8 units. The player then turns to face the point.
			offset.z = 2f * Current_task.radius + PlayerController.Instance.GetComponent<CapsuleCollider>().height;
			PlayerController.Instance.transform.position = Current_task.point.position + offset;
			PlayerController.Instance.transform.LookAt(Current_task.point);
		}
	}
}
