/*
 * Init makes AllyCount adults first and then ChildCount children, each a copy of ally_prefab
 * placed to the player's right and put into the herd through AddToHerd. The counts come from
 * StaticData.ally_info, so they stay zero unless StaticData was loaded first.
 */
using UnityEngine;

// Brings back the saved herd next to the player.
public class AllyController : MonoBehaviour
{
    private const float ChildScale = 0.5f;

    public Ally ally_prefab;
    public float spawn_distance = 5f;

    public void Init()
    {
        for (int i = 0; i < StaticData.ally_info.AllyCount + StaticData.ally_info.ChildCount; i++)
        {
            Ally ally = Instantiate(ally_prefab);
            // Each copy sits one unit further back along z. With spawn_distance 5, index 2 lands
            // at the player position plus (5, 0, -2).
            ally.transform.position = PlayerController.Instance.position + Vector3.right * spawn_distance + Vector3.back * i;
            if (i >= StaticData.ally_info.AllyCount)
            {
                ally.transform.localScale = ally.transform.localScale * ChildScale;
                ally.child_flag = true;
            }
            ally.AddToHerd();
        }
    }
}
