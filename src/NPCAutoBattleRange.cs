/*
 * Holds a squared aggro radius that NPCBehaviour reads in place of attack_range squared; 100 means
 * 10 units.
 */
using UnityEngine;

public class NPCAutoBattleRange : MonoBehaviour
{
    public float agrro_range_sqr = 100f;
}
