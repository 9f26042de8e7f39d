/*
 * Each frame eases the body's rotation toward zero at rate 3, keeping it upright.
 */
using UnityEngine;

public class chicken : MonoBehaviour
{
    public Rigidbody2D rb;
    void Update()
    {
        rb.MoveRotation( Mathf.LerpAngle(rb.rotation, 0, 3*Time.deltaTime));
    }
}
