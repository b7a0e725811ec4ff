/*
 * Runs the player character. Update reads the joystick axes and turns the body, and FixedUpdate
 * moves it forward or back. Init has to run before any interaction, because it creates the list of
 * objects in reach, the stats and the indicator map, hooks the search callbacks and starts the
 * hunger and water coroutines. inter_serch reports objects entering and leaving reach into
 * linked_ojects; Attack, Grab, Eat and AddAlly pick their targets from that list and toggle the
 * eat and ally buttons. Stat changes flow through PlayerStats.OnValueChanged into UpdateIndicator,
 * and health reaching zero through TakeDamege ends in Death, which shows the lose screen and
 * pauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

// Player movements and consumption 

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Recomputed on every physics step by Motion: positive when moving forward, negative when
    /// backing up, zero when idle.
    /// </summary>
    private float motion_speed;

    [Header("Motion")]
    public float base_speed;
    public float back_speed;
    public float rotation_speed;
    public float jump_speed;
    public float maxVelocityChange;

    /// <summary>
    /// Grab parents the held NPC to this transform and snaps it to its position.
    /// </summary>
    public Transform head;
    private Transform startParent;
    private NPCBehaviour grabbed;

    [Header("Aux Objects")]
    public Transform jump_target;
    public InterractableSercher inter_serch;
    public Camera camera;
    public Animator anim;
    public DamagePopup damage_popup;
    /// <summary>
    /// Overwritten every frame in Update from the Horizontal and Vertical axes; x drives Rotation
    /// and y drives Motion.
    /// </summary>
    public Vector2 joystic_value;

    [Header("UI")]
    public Image btn_eat_image;
    public Image btn_ally_image;
    public Indicator hp_indicator;
    public Indicator hunger_indicator;
    public Indicator water_indicator;
    public CD_Button attack_button;
    public CD_Button jump_button;
    public CD_Button dash_button;
    public Sprite drink_spr;
    public Sprite eat_spr;
    public Sprite ally_spr;
    public Sprite baby_spr;

    [Header("Stats")]
    public float hunger_consume_time = 2f;
    public float water_consume_time = 5f;
    public int out_of_food_damage = 5;
    public int damage = 5;

    [Header("Abilites")]
    public float jump_cd;
    public float attack_cd;
    public float dash_cd;
    public float dash_time;
    public float dash_multipler;
    /// <summary>
    /// 1 normally and dash_multipler while a dash lasts; Motion applies it only to forward speed,
    /// so backing up is never boosted.
    /// </summary>
    private float speed_multipler = 1f;

    [Header("Sounds")]
    public AudioSource step_snd;
    public AudioClip attack_snd;
    public AudioClip eat_snd;
    public AudioClip drink_snd;
    public AudioClip jump_snd;

    private static PlayerController instance = null;
    /// <summary>
    /// Lazily finds a PlayerController in the scene on first access and caches it; if none exists,
    /// it returns null and searches again on the next access.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }
            return instance;
        }
    }

    public event System.Action<NPCBehaviour> OnAttackEnemy;
    public event System.Action<NPCBehaviour> OnGrab;
    public event System.Action<NPCBehaviour> OnDrop;
    public event System.Action Drinking;
    public event System.Action Eating;
    public event System.Action MakingBaby;
    public event System.Action AddingAlly;
    public event System.Action Dead;


    private Transform _trans;
    private Rigidbody _rb;

    /// <summary>
    /// Caches GetComponent results so repeated access in FixedUpdate does not look the component up
    /// each time.
    /// </summary>
    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = GetComponent<Transform>();
            }
            return _trans;
        }
    }

    public Rigidbody rb
    {
        get
        {
            if (_rb == null)
            {
                _rb = GetComponent<Rigidbody>();
            }
            return _rb;
        }
    }

    #region Others

    /// <summary>
    /// Set by Jump and cleared by the next collision, so a second jump is refused until the body
    /// touches something.
    /// </summary>
    private bool jumping;

    /// <summary>
    /// Interactables currently in reach, kept free of duplicates by Interractable_Enter. Order
    /// matters: Attack and Grab take the last match, while Eat and AddAlly take the first.
    /// </summary>
    private List<IInterractable> linked_ojects;
    private Dictionary<StatType, Indicator> indicators;

    /// <summary>
    /// Throttle for the level-requirement popups, cleared for ally_info_popup_delay seconds by
    /// cr_AllyPopupInfoTimer.
    /// </summary>
    private bool ally_info_popup_enable = true;
    public float ally_info_popup_delay = 15;
    #endregion



    #region Init
    public void Init()
    {
        
        linked_ojects = new List<IInterractable>();

        indicators = new Dictionary<StatType, Indicator>();
        indicators.Add(StatType.health, hp_indicator);
        indicators.Add(StatType.hunger, hunger_indicator);
        indicators.Add(StatType.water, water_indicator);

        // Maximum health comes from the stored stat only at mission level 0; every other mission
        // level uses a fixed 500. Hunger and water always use the stored values, and PlayerStats
        // starts every current value at its maximum.
        stats = new PlayerStats(StaticData.MissionLevel == 0 ? StaticData.GetStatValue(StatType.health) : 500, StaticData.GetStatValue(StatType.hunger), StaticData.GetStatValue(StatType.water));
        // Subscribed before the consumption coroutines start, so every change from then on reaches
        // an indicator.
        stats.OnValueChanged += UpdateIndicator;

        // From here on, objects entering and leaving the search area are added to and removed from
        // linked_ojects.
        inter_serch.Init(Interractable_Enter, Interractable_Exit);

        StartCoroutine("cr_HungerConsume");
        StartCoroutine("cr_WaterConsume");

        jump_button.Init(jump_cd);
        attack_button.Init(attack_cd);
        dash_button.Init(dash_cd);
        // Any spawned object that dies with an eatable corpse is offered to EatableFound, which
        // shows the eat button only if that corpse is already in reach and is an enabled Food.
        MainConroller.Instance.spawn_controller.OnDeath += obj =>
        {
            if (obj.eatable_corpse)
            {
                EatableFound(obj);
            }
        };
        
        Gain();
    }

    public void Gain()
    {
        // Scaling applies only at mission level 0 and for a player level between 1 and
        // MaxPlayerLevel inclusive.
        if (StaticData.MissionLevel == 0 && StaticData.PlayerLevel > 0 && StaticData.PlayerLevel <= StaticData.MaxPlayerLevel) //scale player if it is a real player and not quest put it
        {
            // Scale is 0.5 + 0.25 * (PlayerLevel / 7); for example, PlayerLevel 7 gives 0.75 and
            // PlayerLevel 14 gives 1.0 on every axis.
            Vector3 size = Vector3.one * (0.5f + 0.25f * (StaticData.PlayerLevel/7)); //each bonus level increase it by 1/4
            trans.localScale = size;
        }
    }

    #endregion

    #region Eatabling Objects Managment

    private void EatableFound(IInterractable sender)
    {
        // Ignores food outside reach, such as corpses reported by the death event from anywhere in
        // the scene.
        if (!linked_ojects.Contains(sender))
        {
            return;
        }

        if (!(sender is Food) || !(sender as Food).enable_to_eat)
        {
            return;
        }

        FoodType type = (sender as Food).TypeOfFood;

        // Food types get the eat sprite and every other food type gets the drink sprite.
        btn_eat_image.sprite = type == FoodType.FoodEndless || type == FoodType.FoodSingle ? eat_spr : drink_spr;

        btn_eat_image.gameObject.SetActive(true);
    }

	#endregion

	#region Player Accessories

	public Vector3 position
    {
        get { return trans.position; }
    }

	#endregion

	#region Stats

    private PlayerStats stats;
    public PlayerStats Stats
    {
        get
        {
            return stats;
        }
    }

	#endregion
	
    #region Ally Managment

    private void OnTriggerStay(Collider col)
    {
        // Runs on every physics step while something stays in a trigger, and picks the first
        // linked object that carries an Ally component. The Unity bool check treats both null and
        // a destroyed ally as false.
        Ally ally = (Ally)linked_ojects.FirstOrDefault(x=> x.GetMB().GetComponent<Ally>() != null);

        if (ally)
        {
            AllyFound(ally);
        }
    }



    /// <summary>
    /// ally.ally marks a herd member. A herd member that already has child_flag is skipped.
    /// Outsiders get the recruit button and herd members the breed button, if StaticData allows
    /// each one; otherwise a popup names the level needed.
    /// </summary>
    private void AllyFound(Ally ally)
    {
        if (ally.ally && ally.child_flag) //already flagged as a child
        {
            return;
        }

        if (!ally.ally) //looks like adult
        {
            if (StaticData.ally_info.AllyAllowed)
            {
                btn_ally_image.sprite = ally_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to get a new ally", StaticData.ally_info.NextAllyLevel));
                    // OnTriggerStay calls this on every physics step, so the timer limits the
                    // popup to once per ally_info_popup_delay seconds.
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }
        }
        else
        {
            if (StaticData.ally_info.ChildAllowed)
            {
                btn_ally_image.sprite = baby_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to breed", StaticData.ally_info.NextChildLevel));
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }
        }
    }

    private IEnumerator cr_AllyPopupInfoTimer()
    {
        ally_info_popup_enable = false;
        yield return new WaitForSeconds(ally_info_popup_delay);
        ally_info_popup_enable = true;
    }

    public void AddAlly()
    {
        // First throws InvalidOperationException when no Ally-type object is linked.
        Ally ally = (Ally)linked_ojects.First(x => x.interractale_type == InterractableType.Ally);

        if (!ally.ally) //not a child
        {
            ally.AddToHerd();

            if (AddingAlly != null)
            {
                AddingAlly();
            }

            StaticData.ally_info.AllyCount++;
        }
        else //flagged as a child
        {
            // Breeding with a herd member also sets its child_flag inside MakeBaby, so AllyFound
            // skips it afterwards.
            MakeBaby(ally);

            StaticData.ally_info.ChildCount++;
        }
        // Hidden in both branches, because the ally just used can no longer be recruited or bred.
        btn_ally_image.gameObject.SetActive(false); //Since if player has add a close-to ally and it capturated, btn_inter has had to be switched off as well
    }

    public Ally MakeBaby(Ally ally) //Making child of a given ally
    {
        if (MakingBaby != null)
        {
            MakingBaby();
        }

        // Marks the parent so AllyFound returns early for it from now on.
        ally.child_flag = true;

        // The child is a new instance of the ally's prefab, placed 5 world units along +x from the
        // player, under the same parent, at half the prefab's scale. It is added to the herd and
        // flagged so it cannot breed either.
        GameObject child = Instantiate(ally.prefab);
        child.transform.position = position + Vector3.right * 5; //Spawn child to the right side from player

      

        child.transform.SetParent(ally.transform.parent);
        child.transform.localScale = child.transform.localScale * 0.5f;
        child.name = "Child";

        Ally ally_child = child.GetComponent<Ally>();
        ally_child.AddToHerd();
        ally_child.child_flag = true;

        return ally_child;
    }
    #endregion

    #region Actions

    public void Attack()
    {
        // Targets the last linked Enemy-type object. The animation and sound play even when no
        // enemy is in reach.
        NPCBehaviour enemy = (NPCBehaviour)linked_ojects.FindLast(x => x.interractale_type == InterractableType.Enemy);

        anim.SetTrigger("Attack");
        Sounder.Instance.Play(attack_snd.name);

        if (enemy == null)
        {
            return;
        }

        int trueDamage = damage;
        // Critical hits exist only at the maximum player level: a 20% chance (Random.value below
        // 0.2) doubles the damage, for example from 5 to 10.
        if (StaticData.PlayerLevel >= StaticData.MaxPlayerLevel)
        {
            float randomCriticalDamage = Random.value;
            if (randomCriticalDamage < 0.2f)
            {
                trueDamage *= 2;
            }
        }
        enemy.TakeDamage(trueDamage);

        if (OnAttackEnemy != null)
        {
            OnAttackEnemy(enemy);
        }

    }

    public void Dash() //Quick speed load
    {
        StartCoroutine("cr_DashCD");
    }

    private IEnumerator cr_DashCD()
    {
        // Saves the current multiplier so it can be restored after dash_time seconds.
        float tmp_speed_mul = speed_multipler;
        speed_multipler = dash_multipler;

        yield return new WaitForSeconds(dash_time);

        speed_multipler = tmp_speed_mul;
    }

    public void Jump()
    {
        if (jumping)
        {
            return;
        }
        anim.SetTrigger("Jump");
        Sounder.Instance.Play(jump_snd.name);

        // Velocity is the vector to jump_target times jump_speed, so jump strength grows with that
        // distance; a target 2 up and 1 ahead with jump_speed 3 gives a velocity of (0, 6, 3) in
        // world terms.
        rb.velocity = (jump_target.position - trans.position) * jump_speed;

        jumping = true;
    }

    public void Grab()
    {
        // Takes the last linked NPC that is not an Ally, and does nothing while another NPC is
        // already held.
        NPCBehaviour npc = (NPCBehaviour)linked_ojects.FindLast(x => x is NPCBehaviour && !(x is Ally));
        if (npc == null || grabbed != null)
        {
            return;
        }
        grabbed = npc;
        // Remembers the original parent so Drop can restore it.
        startParent = grabbed.transform.parent;
        grabbed.transform.SetParent(head);
        grabbed.transform.position = head.position;
        if (OnGrab != null)
        {
            OnGrab(grabbed);
        }
    }

    public void Drop()
    {
        if (grabbed == null)
        {
            return;
        }
        // Only the parent is restored; the NPC keeps whatever world position it had on the head.
        grabbed.transform.SetParent(startParent);
        if (OnDrop != null)
        {
            OnDrop(grabbed);
        }
        grabbed = null;
    }

    public void Eat()
    {
        // Only the first linked Food is consumed; with no Food linked, indexing [0] throws.
        IInterractable[] eating_objects = linked_ojects.Where(x => x.interractale_type == InterractableType.Food).ToArray();

        Food first_food = (Food)eating_objects[0];

        // Each stat entry on the food is added to the player's stats; PlayerStats clamps the
        // results to between zero and each maximum.
        foreach (var value in first_food.values)
        {
            stats.AddValue(value.type, value.value);
        }

        switch (first_food.TypeOfFood)
        {
            // Single-use water is removed from reach after drinking, and a water_barrel on the
            // same object is also used.
            case FoodType.WaterSingle:
                Sounder.Instance.Play(drink_snd.name);
                first_food.Drink();
                water_barrel barrel = first_food.GetComponent<water_barrel>();
                if (barrel != null)
                {
                    barrel.Use();
                }
                linked_ojects.Remove(first_food);
                break;
            case FoodType.WaterEndless:
                Sounder.Instance.Play(drink_snd.name);
                if (Drinking != null)
                {
                    Drinking();
                }

                // At mission level 2, drinking from an endless water source completes the mission.
                if (StaticData.MissionLevel == 2)
                {
                    MainConroller.Instance.task_controller.CompleteMission();
                }
                break;
            case FoodType.FoodSingle:
                if (Eating != null)
                {
                    Eating();
                }

                // Checked before the Remove below, so a count of 1 means this food was the only
                // object in reach.
                if (linked_ojects.Count == 1) //Only eating object -> Need to hide button
                {
                    btn_eat_image.gameObject.SetActive(false);
                }

                first_food.Eated();
                linked_ojects.Remove(first_food);

                Sounder.Instance.Play(eat_snd.name);
                break;
            case FoodType.FoodEndless:
                if (Eating != null)
                {
                    Eating();
                }

                Sounder.Instance.Play(eat_snd.name);
                break;
            default:
                break;
        }

        anim.SetTrigger("Event");
        // The button stays visible only if more than one Food was in reach before eating; endless
        // sources force it back on just below.
        btn_eat_image.gameObject.SetActive(eating_objects.Length > 1);

        if (first_food.TypeOfFood == FoodType.WaterEndless || first_food.TypeOfFood == FoodType.FoodEndless)
        {
            btn_eat_image.gameObject.SetActive(true); //If player has been eating an endless source
        }
    }

    #endregion

    #region Controller

    void FixedUpdate()
    {
        Motion();
    }

    private void Motion()
    {
        float vertical_motion = joystic_value.y;

        // Forward speed is y * base_speed * speed_multipler and backward speed is y * back_speed;
        // for example, y = 0.5, base_speed 10 and a dash multiplier of 2 give 10 units per second.
        motion_speed = 0;

        if (vertical_motion > 0)
        {
            motion_speed = vertical_motion * base_speed * speed_multipler;
        }

        if (vertical_motion < 0)
        {
            motion_speed = vertical_motion * back_speed; //Negative
        }

        step_snd.mute = motion_speed == 0;
        // Pitch is motion_speed / base_speed * 1.5, clamped to 0.1–2: full forward with no dash
        // gives 1.5, and backing up gives a negative ratio and so 0.1.
        step_snd.pitch = Mathf.Clamp(motion_speed / base_speed * 1.5f, 0.1f, 2f);


        // Translate moves along the body's own forward axis, so Rotation decides the direction.
        trans.Translate(0, 0, motion_speed * Time.fixedDeltaTime);

        anim.SetBool("Moving", (joystic_value.x != 0 || joystic_value.y != 0)); //Play running animation

        // Animation speed follows movement speed within 0.3–2, but is forced to 1 while the
        // Attack1 state plays.
        anim.SetFloat("Speed", Mathf.Clamp(motion_speed / base_speed * 1.2f, 0.3f, 2f));

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack1"))
        {
            anim.SetFloat("Speed", 1);
        }

        SetSpeedOfAnimation();
    }

    private void SetSpeedOfAnimation()
    {
    }

    private void Rotation()
    {
        float hor_motion = joystic_value.x;

        // Input of magnitude 0.5 or less is ignored. Above that, 0.3 is taken off toward zero, so
        // a full stick (1) turns at 0.7 × rotation_speed and 0.6 turns at 0.3 ×.
        if (hor_motion != 0 && Mathf.Abs(hor_motion) > 0.5)
        {
            if (hor_motion > 0)
            {
                hor_motion -= 0.3f;
            }
            else
            {
                hor_motion += 0.3f;
            }
            trans.Rotate(0, rotation_speed * hor_motion * Time.deltaTime, 0);
        }
    }

    private void Update()
    {
        // Input is read once per frame here, and FixedUpdate uses the latest value on each physics
        // step.
        joystic_value.Set(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"), UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical"));
        Rotation();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Any collision at all ends a jump, not only contact with the ground.
        if (!jumping)
        {
            return;
        }
        jumping = false;
    }

    #endregion

    #region InterractableObject

    /// <summary>
    /// Adds new objects once, then refreshes the eat or ally button according to the object's type.
    /// </summary>
    private void Interractable_Enter(IInterractable interractable)
    {
        if (!linked_ojects.Contains(interractable))
        {
            linked_ojects.Add(interractable);
        }

        if (interractable.interractale_type == InterractableType.Food)
        {
            EatableFound(interractable);
        }

        if (interractable.interractale_type == InterractableType.Ally)
        {
            AllyFound((Ally)interractable);
        }
    }

    /// <summary>
    /// Each button is hidden only when no object of its type remains in reach.
    /// </summary>
    private void Interractable_Exit(IInterractable interractable)
    {
        if (linked_ojects.Contains(interractable))
        {
            linked_ojects.Remove(interractable);
        }

        if (interractable.interractale_type == InterractableType.Food)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Food).Count == 0)
            {
                btn_eat_image.gameObject.SetActive(false);
            }
        }

        if (interractable.interractale_type == InterractableType.Ally)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Ally).Count == 0)
            {
                btn_ally_image.gameObject.SetActive(false);
            }
        }
    }

	#endregion

	#region IndicatorManagment

	private void UpdateIndicator(StatType type, int val)
    {
        // The indicator shows the fraction of the maximum; the float cast avoids integer division,
        // so hunger 30 of 120 gives 0.25 instead of 0.
        indicators[type].Value = (float)val / stats.GetMaxValue(type);
    }

    private IEnumerator cr_HungerConsume()
    {
        // The wait is built once, so a later change to hunger_consume_time does not affect a
        // running loop.
        WaitForSeconds wfs = new WaitForSeconds(hunger_consume_time);
        while (true)
        {
            yield return wfs;

            // Every interval, hunger drops by 1. Once it is at zero, health loses
            // out_of_food_damage each interval instead, and the indicator stays in panic until
            // hunger rises again.
            if (stats.GetCurrentValue(StatType.hunger) == 0)
            {
                stats.AddValue(StatType.health, -out_of_food_damage);
                indicators[StatType.hunger].Panic = true;
            }
            else
            {
                stats.Decriment(StatType.hunger);
                indicators[StatType.hunger].Panic = false;
            }
        }
    }

    private IEnumerator cr_WaterConsume()
    {
        WaitForSeconds wfs = new WaitForSeconds(water_consume_time);
        while (true)
        {
            yield return wfs;

            // Same cycle as hunger, on water_consume_time and with the same out_of_food_damage.
            if (stats.GetCurrentValue(StatType.water) == 0)
            {
                stats.AddValue(StatType.health, -out_of_food_damage);
                indicators[StatType.water].Panic = true;
            }
            else
            {
                stats.Decriment(StatType.water);
                indicators[StatType.water].Panic = false;
            }
        }
    }

    public void StatIncreased(StatType s_type)
    {
        // Raises the maximum to the stored stat value and then refills the current value to it;
        // the setter clamps against the new maximum, so the order matters.
        stats.SetMaxValue(s_type, StaticData.GetStatValue(s_type));
        stats[s_type] = StaticData.GetStatValue(s_type);
    }
    #endregion

    #region Damage & Death 

    public void TakeDamege(int dmg, NPCBehaviour sender = null)
    {
        // The indexer clamps at zero, so health never goes negative and the check below catches
        // the zero.
        stats[StatType.health] -= dmg;
        if (stats[StatType.health] <= 0)
        {
            Death();
        }

        // The attacker is reported through the same OnAttackEnemy event used when the player
        // strikes.
        if (sender != null && OnAttackEnemy != null)
        {
            OnAttackEnemy(sender);
        }

        damage_popup.Show();
    }

    public void Death()
    {
        step_snd.mute = true;

        MainConroller.Instance.lose_screen.SetActive(true);
        MainConroller.Instance.Pause();

        if (Dead != null)
        {
            Dead();
        }
        MIBEVO_Show.Instance.ShowNow();
    }
    #endregion


}
