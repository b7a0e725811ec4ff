/*
 * Plays, as a one-shot through the shared AudioSource, the first clip in clips whose name matches
 * clip_name. The instance is found once with FindObjectOfType.
 */
using System;
using UnityEngine;

// Plays the game's sounds by clip name.
public class Sounder : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips;

    private static Sounder instance = null;
    public static Sounder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Sounder>();
            }
            return instance;
        }
    }

    public void Play(string clip_name)
    {
        source.PlayOneShot(Array.Find(clips, clip => clip.name == clip_name));
    }
}
