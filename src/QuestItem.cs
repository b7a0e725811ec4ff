using UnityEngine;

/// <summary>
/// Interracts to 1. food 2. NPC (Interface?) and postrprocess under the activities (MainController related)
/// </summary>
public class QuestItem : MonoBehaviour
{
    void Start()
    {
        Food food = this.GetComponent<Food>();

        if (food != null)
        {
            food.OnEat += obj =>
            {
                MainConroller.Instance.task_controller.ItemEated(food);
                Destroy(this.gameObject);
            };            
        }

        NPCBehaviour npc = this.GetComponent<NPCBehaviour>();

        if (npc != null)
        {
            npc.Init();

            npc.OnDeath += obj =>
            {
                BotController.Instance.OnNPCDie(npc);
            };
        }
    }
}
