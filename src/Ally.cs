using UnityEngine;

// An animal that can join the player's herd and follow it.
public class Ally : NPCBehaviour
{
    [Header("Ally")]
    public bool ally;
    public bool child_flag;
    public GameObject prefab;

    protected override void Awake()
    {
        obj_interractable_type = InterractableType.Ally;
        damage = 0;
        base.Awake();
    }

    public void AddToHerd()
    {
        ally = true;
        GetComponent<FollwingAnimals>().enabled = true;
    }
}
