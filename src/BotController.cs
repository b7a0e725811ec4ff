/*
 * Keeps a steady population of NPCs taken from MonoPull pools. Init spawns each group's count, and
 * every spawned NPC is recorded in spawned together with its pool key. The controller listens to
 * each NPC's death and eat events and passes them on through its own OnDeath and OnEated events.
 * It then returns the NPC to its pool and spawns a new one of the same key. MonoPull.Init must run
 * before Init or Spawn, and a PlayerController must exist to give the spawn centre.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Spawns the world's animals from MonoPull around the player and keeps their number.
public class BotController : MonoBehaviour
{
    [Serializable]
    public class SpawnGroup
    {
        public string key;
        public int count;
    }

    public List<SpawnGroup> population;
    public float spawn_radius = 30f;

    public event Action<NPCBehaviour> OnDeath;
    public event Action<NPCBehaviour> OnEated;

    private Dictionary<NPCBehaviour, string> spawned = new Dictionary<NPCBehaviour, string>();

    private static BotController instance = null;
    public static BotController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotController>();
            }
            return instance;
        }
    }

    public void Init()
    {
        foreach (SpawnGroup group in population)
        {
            for (int i = 0; i < group.count; i++)
            {
                Spawn(group.key);
            }
        }
    }

    public NPCBehaviour Spawn(string key)
    {
        NPCBehaviour npc = MonoPull.Instance.Pop(key).GetComponent<NPCBehaviour>();
        // This picks a random point on a circle of spawn_radius around the player, in the
        // horizontal plane. A yaw of 90 degrees turns forward (0,0,1) into (1,0,0), so with radius
        // 30 the NPC lands 30 units along x.
        npc.transform.position = PlayerController.Instance.position + Quaternion.Euler(0f, UnityEngine.Random.value * 360f, 0f) * Vector3.forward * spawn_radius;
        npc.Init();
        // Removing the handler before adding it stops a pooled NPC that is spawned again from
        // getting a second handler for the same event.
        npc.OnDeath -= OnNPCDie;
        npc.OnDeath += OnNPCDie;
        npc.OnEat -= NPCEated;
        npc.OnEat += NPCEated;
        spawned[npc] = key;
        return npc;
    }

    public NPCBehaviour FindWithKey(string key)
    {
        foreach (KeyValuePair<NPCBehaviour, string> pair in spawned)
        {
            if (pair.Value == key && pair.Key.Alive)
            {
                return pair.Key;
            }
        }
        return Spawn(key);
    }

    public List<NPCBehaviour> GetSpawnedObjects()
    {
        return new List<NPCBehaviour>(spawned.Keys);
    }

    public void OnNPCDie(NPCBehaviour npc)
    {
        if (OnDeath != null)
        {
            OnDeath(npc);
        }
        // A corpse that can be eaten stays registered until NPCEated removes it. A dontDestroy NPC
        // is left in place on death.
        if (!npc.dontDestroy && !npc.eatable_corpse)
        {
            Remove(npc);
        }
    }

    private void NPCEated(Food food)
    {
        NPCBehaviour npc = (NPCBehaviour)food;
        if (OnEated != null)
        {
            OnEated(npc);
        }
        Remove(npc);
    }

    // A spawned NPC goes back to its pool and a new one of its key takes its place; any other is hidden.
    private void Remove(NPCBehaviour npc)
    {
        string key;
        if (spawned.TryGetValue(npc, out key))
        {
            spawned.Remove(npc);
            MonoPull.Instance.Return(npc.gameObject, key);
            Spawn(key);
        }
        else
        {
            npc.gameObject.SetActive(false);
        }
    }
}
