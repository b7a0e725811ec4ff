/*
 * Every frame, this turns the radar by the player's yaw and places a blip for each NPC at its x/z
 * offset from the player. The NPCs are BotController's spawned NPCs, followed by the NPCs found at
 * Start and then transforms registered through AddToRadar. Blips use the Images found under this
 * object, from index 2 up, in list order; the first two are left untouched. Each blip's color
 * shows within about 70 units: red for aggressive damaging NPCs, yellow for non-aggressive
 * damaging ones and green for harmless ones and added transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public GameObject pull;
    List<Transform> pullAnimals;
    List<NPCBehaviour> npces;
    List<NPCBehaviour> questNPCes;
    List<Transform> AddedNpc;
    public Image[] radarObjects;
    public GameObject questBots;
    Transform playerTransform;
    const float MAXR = 150f;
    Color calpha;
    float x;
    float y;
    float a;
    Image[] botColor;

    void Start()
    {
        calpha = new Color(1, 1, 1, 0);
        playerTransform = GameObject.Find("Player").transform;
        pullAnimals = new List<Transform>();
        radarObjects = GetComponentsInChildren<Image>();

        // Snapshot of every NPC in the scene at Start; destroyed ones are pruned each frame.
        questNPCes = FindObjectsOfType<NPCBehaviour>().ToList<NPCBehaviour>();
        botColor = new Image[radarObjects.Length];
        // Only Images from index 2 up are copied, which leaves botColor[0] and [1] null; every
        // loop over botColor therefore starts at 2.
        for (int i = 2; i < radarObjects.Length; i++)
        {
            botColor[i] = radarObjects[i];
        }
    }

    private void Update()
    {
        a = playerTransform.transform.rotation.eulerAngles.y;

        // Turns the radar about its own Z axis by the player's yaw, so the map rotates with the
        // player's heading.
        transform.rotation = Quaternion.Euler(0f, 0f, a);
        for (int i = 2; i < botColor.Length; i++)
        {
            // All blips are hidden first, and only those refreshed below become visible this
            // frame.
            botColor[i].color = calpha;
        }

        pullAnimals.Clear();
        npces = BotController.Instance.GetSpawnedObjects();
        
        foreach (var bot in npces)
        {
            if (bot.gameObject.activeSelf)
            {
                pullAnimals.Add(bot.gameObject.transform);
            }
        }

        // Unity's == null is true for destroyed objects, so NPCs killed since Start drop out here.
        questNPCes.RemoveAll(questBot => questBot == null);

        npces.AddRange(questNPCes);
        
        int count = 2;

        foreach (var npc in npces)
        {
            Vector3 v = npc.transform.position - playerTransform.position;

            // 4950 is a squared distance, which is about 70.4 world units.
            if (v.sqrMagnitude < 4950f)
            {
                if (npc.damage > 0)
                {
                    if (npc.agressive)
                    {
                        botColor[count].color = Color.red;
                        botColor[count].name = string.Format("Enemy {0}", npc.name);
                    }
                    else
                    {
                        botColor[count].color = Color.yellow;
                        botColor[count].name = string.Format("Neutral {0}", npc.name);
                    }
                }
                else
                {
                    botColor[count].color = Color.green;
                    botColor[count].name = string.Format("Friend {0}",  npc.name);
                }
            }
            else
            {
                botColor[count].color = calpha;
            }

            a = playerTransform.rotation.eulerAngles.y;

            // The blip's local position is the world offset's x and z, at one world unit per local
            // unit; it moves even when the blip is hidden.
            radarObjects[count].transform.localPosition = new Vector3(v.x, v.z, 0);

            count++;
        }

        if (AddedNpc != null)
        {
            foreach (var obj in AddedNpc)
            {
                Vector3 v = obj.position - playerTransform.position;

                
                if (v.sqrMagnitude < 4950f)
                {
                    botColor[count].color = Color.green;
                    botColor[count].name = string.Format("Friend {0}", obj.name);
                }
                else
                {
                    botColor[count].color = calpha;
                    // Out-of-range added transforms are hidden and their blip is renamed.
                    botColor[count].name = string.Format("Clear");
                }

                a = playerTransform.rotation.eulerAngles.y;

                radarObjects[count].transform.localPosition = new Vector3(v.x, v.z, 0);

                count++;
            }
        }
    }

    public void AddToRadar(Transform tObj)
    {
        // Created on first use; the same transform can be registered more than once and would then
        // get one blip per registration.
        if (AddedNpc == null)
        {
            AddedNpc = new List<Transform>();
        }
        AddedNpc.Add(tObj);
    }
}
