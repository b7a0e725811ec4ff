/*
 * Every frame, while the player is not within canMoveWhenPlayerCloserThan units, this snaps its
 * object back to the position it had at Start, so it can only wander while the player is nearby.
 */
using UnityEngine;

public class ConfineBot : MonoBehaviour
{
    Vector3 initialPosition;
    NPCBehaviour bot;
    public float canMoveWhenPlayerCloserThan = 100f;

    void Start()
    {
        bot = this.gameObject.GetComponent<NPCBehaviour>();
        initialPosition = this.gameObject.transform.position;
    }

    void Update()
    {
        if (!PlayerIsNear(canMoveWhenPlayerCloserThan))
        {
            this.gameObject.transform.position = initialPosition;
        }
    }

    bool PlayerIsNear(float radius)
    {
        // The test is a strict less-than, so at exactly the radius the player counts as not near
        // and the object is reset.
        return Vector3.Distance(this.transform.position, PlayerController.Instance.gameObject.transform.position) < radius? true : false;
    }
}
