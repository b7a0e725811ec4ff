using UnityEngine;

public class Fireball : MonoBehaviour
{
    public Vector3 start_local_pos; // local pos of the spawn point of fireball relative to caster
    private Transform target;       // target to explode
    public int damage;              // damage to be applied to target
    public float speed;             // movement speed
    public float TTL;               // fireball lifetime 
    private float life_time = 0f;   // fireball timer
    public bool destroy = true;     // if set true, prefab will be destroed instead of disable

    /// <summary>
    /// prepare fireball to fly
    /// </summary>
    /// <param name="targ">target to fly</param>
    /// <param name="caster">caster who is casting fireball</param>
    public void Cast(Transform targ, Transform caster)
    {
        gameObject.SetActive(true);
        transform.position = caster.position;
        target = targ;
        transform.Translate(start_local_pos);

        transform.LookAt(target);

        life_time = 0f;
    }

    private void Update()
    {
        life_time += Time.deltaTime;
        if (life_time > TTL)
        {
            Hide();
        }

        transform.Translate(0f, 0f, speed * Time.deltaTime);
    }

    /// <summary>
    /// fireball disapear
    /// </summary>
    public void Hide()
    {
        if (destroy)
        {
            Destroy(this.gameObject);
        }
        else
        {
            gameObject.SetActive(false);
            transform.localPosition = start_local_pos;
        }
    }

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform != target)
        {
            return;
        }

        Sounder.Instance.Play("fireball");
        MainConroller.Instance.player.TakeDamege(damage, null);
        Invoke("Hide", 0.3f);
    }
}
