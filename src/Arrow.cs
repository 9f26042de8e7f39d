/*
 * Turns a flying arrow to face the way it moves. On its first trigger contact while enabled, it
 * damages a Slavik if it is moving faster than 20. After such a hit, the arrow either goes inert
 * (one time in three) or sticks to the target through a Holder.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public Rigidbody2D _rb;
    void Update()
    {
        // Atan2 gives the travel direction in degrees, and the 45-degree offset matches the +45
        // that Bow adds at launch. LerpAngle at 10*deltaTime turns the arrow gradually instead of
        // snapping it.
        _rb.MoveRotation(Mathf.LerpAngle(_rb.rotation, Mathf.Rad2Deg * Mathf.Atan2(_rb.velocity.y, _rb.velocity.x) - 45, 10 * Time.deltaTime));
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (enabled)
        {
            if(_rb.velocity.magnitude > 20 && other.gameObject.GetComponent<Slavik>())
            {

                other.gameObject.GetComponent<Slavik>().Attack(Random.Range(30, 50));
                // With integer arguments Range(0, 3) returns 0, 1 or 2, so this branch runs one
                // time in three. The damage above is 30 to 49 because the integer maximum is
                // exclusive.
                if(Random.Range(0, 3) == 1)
                {
                    _rb.velocity = Vector2.zero;
                    Destroy(GetComponent<PolygonCollider2D>());
                    Destroy(GetComponent<CircleCollider2D>());
                    Destroy(this);
                    name = "Null";
                    return;
                }
                else
                {
                    gameObject.AddComponent<Holder>().Settings(other.gameObject);
                }
            }
            // This is also reached for slow hits or non-Slavik contacts, so the first contact of
            // any kind ends the arrow's hit check.
            GetComponent<CircleCollider2D>().enabled = false;
            enabled = false;
        }
    }
}
