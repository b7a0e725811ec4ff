/*
 * Defines food items the player can interact with. A serialized list of stat/value pairs describes
 * what eating or drinking grants. Drink and Eated show a pooled popup above the item listing those
 * amounts and then raise OnEat with the item. Through IInterractable the item reports its
 * interactable type and hands itself out as a MonoBehaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class StatValuePair{
	public StatType type;
	public int value;
}
public class Food : MonoBehaviour, IInterractable {

	[Header("Food info")]
	public StatValuePair[] values;

	[SerializeField]
	protected InterractableType obj_interractable_type; 
	public event Action<Food> OnEat;
	[SerializeField]
	private FoodType type_of_food;
	public FoodType TypeOfFood 
	{
		get {return type_of_food;}
	}
	public string[] task_key;
	public bool enable_to_eat = true;
	
	public virtual void Drink()
	{
		int thirst_add = 0;
		// If several pairs carry the water type, the last one wins; with no water pair the popup
		// shows +0.
		foreach (var stat in values) {
			if(stat.type == StatType.water)
			{
				thirst_add = stat.value;
			}
		}

		// Takes a popup from the pool under "Popup"; InGamePopup returns it there when its
		// lifetime ends.
		InGamePopup popup = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>();
		popup.Show(transform.position + Vector3.up*3, Color.white, string.Format("Water +{0} \n " ,  thirst_add), 1.0f);
		if(OnEat != null) OnEat(this);
	}
	public virtual void Eated()
	{
		int health_add = 0;
		int hunger_add = 0;
		// Same last-match rule for health and hunger; a missing type shows as 0.
		foreach (var stat in values) {
			if(stat.type == StatType.health)
			{
				health_add = stat.value;
			}
			if(stat.type == StatType.hunger)
			{
				hunger_add = stat.value;
			}

		}
		InGamePopup popup = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>();
		popup.Show(transform.position + Vector3.up*3, Color.white, string.Format("Health +{0} \n Food +{1}" , health_add,  hunger_add), 1.0f);
		if(OnEat != null) OnEat(this);

	}
	public virtual InterractableType interractale_type 
	{
		get {return obj_interractable_type;}
	}
	public MonoBehaviour GetMB()
	{
		return this;
	}
}
