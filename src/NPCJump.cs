/*
 * Each frame rolls 0–99, and values above 50 (49 in 100) apply an upward impulse of jumpForce. The
 * vector is built once in Start, so later changes to jumpForce don't apply.
 */
using UnityEngine;

public class NPCJump : MonoBehaviour
{
    public float jumpForce;

    private Rigidbody rb;
    private Vector3 jump;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        jump = new Vector3(0, jumpForce, 0);
    }

    private void Update()
    {
        var rand = Random.Range(0, 100);
        if (rand > 50)
        {
            Jump();
        }
    }

    public void Jump()
    {
        rb.AddForce(jump, ForceMode.Impulse);
    }
}
