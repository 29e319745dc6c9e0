/*
 * Pushes its rigidbody with an impulse at start and with the opposite impulse on each collision,
 * so a force of (0,0,5) is reversed as (0,0,-5).
 */
using UnityEngine;

public class trap_1 : MonoBehaviour {

    Rigidbody rb;
    public Vector3 rb_Force = new Vector3(0f, 0f, 0f);

    private void Start () {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(rb_Force, ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision collision)
    {
        rb.AddForce(-rb_Force, ForceMode.Impulse);
    }
}
