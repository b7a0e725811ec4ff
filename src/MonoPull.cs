/*
 * Keeps, for each key, a stack of inactive GameObjects made from that key's prefab. Init must run
 * first: it builds both dictionaries and pre-creates count copies per item through Return. Pop
 * hands back a pooled copy, or a new Instantiate when the stack is empty, and activates it. Return
 * deactivates the object and pushes it, so a later Pop reuses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Pools of inactive copies of prefabs, by key.
public class MonoPull : MonoBehaviour
{
    [Serializable]
    public class PullItem
    {
        public string key;
        public GameObject prefab;
        public int count;
    }

    public List<PullItem> items;

    private Dictionary<string, Stack<GameObject>> pulls;
    private Dictionary<string, GameObject> prefabs;

    private static MonoPull instance = null;
    public static MonoPull Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MonoPull>();
            }
            return instance;
        }
    }

    public void Init()
    {
        pulls = new Dictionary<string, Stack<GameObject>>();
        prefabs = new Dictionary<string, GameObject>();
        foreach (PullItem item in items)
        {
            pulls[item.key] = new Stack<GameObject>();
            prefabs[item.key] = item.prefab;
            for (int i = 0; i < item.count; i++)
            {
                Return(Instantiate(item.prefab), item.key);
            }
        }
    }

    public GameObject Pop(string key)
    {
        // A key that Init did not register throws KeyNotFoundException from the dictionary lookup.
        GameObject go = pulls[key].Count > 0 ? pulls[key].Pop() : Instantiate(prefabs[key]);
        go.SetActive(true);
        return go;
    }

    public void Return(GameObject go, string key)
    {
        go.SetActive(false);
        pulls[key].Push(go);
    }

    public void PrintHash()
    {
        foreach (KeyValuePair<string, Stack<GameObject>> pull in pulls)
        {
            Debug.Log(string.Format("{0}: {1}", pull.Key, pull.Value.Count));
        }
    }
}
