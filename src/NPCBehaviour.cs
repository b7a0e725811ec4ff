/*
 * A pooled NPC that BotController resets with Init on each spawn, so Init must restore every
 * per-life field. TakeDamage lowers current_health, updates the HealthIndicator and provokes NPCs
 * that deal damage. At zero health, Die marks the NPC dead, may turn it into edible Food and
 * raises OnDeath. Each frame, Update uses the squared distance to the player to decide whether the
 * NPC is provoked. A provoked NPC turns toward the player, walks until within attack_range, then
 * attacks every attack_cd seconds, by fireball when one is set or by direct damage otherwise.
 */
using System;
using UnityEngine;

// An animal of the world: takes damage, fights back or attacks on its own, and dies (its corpse may become food).
public class NPCBehaviour : Food
{
    [Header("NPC info")]
    public int health = 30;
    public int reward;
    public int damage;
    public bool agressive;
    public float attack_range = 3f;
    public float attack_cd = 1f;
    public float calm_down_distance = 30f;
    public float speed = 5f;
    public bool eatable_corpse;
    public bool dontDestroy;
    public Fireball fireball;

    public event Action<NPCBehaviour> OnDeath;

    private int current_health;
    private bool dead;
    private bool provoked;
    private float attack_timer;
    private InterractableType own_type;
    private HealthIndicator health_indicator;
    private NPCAutoBattleRange battle_range;

    public bool Alive
    {
        get { return !dead; }
    }

    protected virtual void Awake()
    {
        // own_type keeps the type set before base.Awake (Ally sets Ally first), so Init can undo
        // the switch to Food that Die makes.
        own_type = obj_interractable_type;
        health_indicator = GetComponentInChildren<HealthIndicator>();
        battle_range = GetComponent<NPCAutoBattleRange>();
    }

    public void Init()
    {
        current_health = health;
        dead = false;
        provoked = false;
        enable_to_eat = false;
        obj_interractable_type = own_type;
        if (health_indicator != null)
        {
            health_indicator.Init();
            health_indicator.value = 1f;
        }
    }

    public void TakeDamage(int dmg)
    {
        if (dead)
        {
            return;
        }
        // The result is clamped to 0..health, so overkill stops at 0: 30 health hit for 45 gives
        // 0. A negative dmg heals, but never above full.
        current_health = Mathf.Clamp(current_health - dmg, 0, health);
        if (health_indicator != null)
        {
            health_indicator.value = (float)current_health / health;
            health_indicator.Show();
        }
        // Only NPCs that can hurt back become provoked. With damage 0, as Ally sets, being hit
        // never makes them chase.
        if (damage > 0)
        {
            provoked = true;
        }
        if (current_health == 0)
        {
            Die();
        }
    }

    private void Die()
    {
        dead = true;
        provoked = false;
        if (eatable_corpse)
        {
            obj_interractable_type = InterractableType.Food;
            enable_to_eat = true;
        }
        if (OnDeath != null)
        {
            OnDeath(this);
        }
    }

    private void Update()
    {
        if (dead)
        {
            return;
        }
        Transform player = PlayerController.Instance.transform;
        float sqr_distance = (player.position - transform.position).sqrMagnitude;
        // Without an NPCAutoBattleRange, an aggressive NPC only notices the player inside
        // attack_range: 3 gives a squared range of 9.
        float aggro_range_sqr = battle_range != null ? battle_range.agrro_range_sqr : attack_range * attack_range;
        if (agressive && sqr_distance < aggro_range_sqr)
        {
            provoked = true;
        }
        if (sqr_distance > calm_down_distance * calm_down_distance)
        {
            provoked = false;
        }
        // The cooldown keeps running down even while the NPC is calm, so a freshly provoked NPC
        // whose timer is already below zero attacks at once.
        attack_timer -= Time.deltaTime;
        if (!provoked)
        {
            return;
        }

        transform.LookAt(player);
        transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
        if (sqr_distance > attack_range * attack_range)
        {
            transform.Translate(0f, 0f, speed * Time.deltaTime);
        }
        else if (attack_timer <= 0f)
        {
            attack_timer = attack_cd;
            if (fireball != null)
            {
                fireball.Cast(player, transform);
            }
            else
            {
                PlayerController.Instance.TakeDamege(damage, this);
            }
        }
    }
}
