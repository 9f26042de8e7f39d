/*
 * Every frame the rocket pushes itself with force 5 along its local up direction (angle + 90). On
 * any trigger contact above speed 16, it detaches and shows the explosion object and destroys
 * itself.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public Rigidbody2D _rb;
    public GameObject _boom;
    void Update()
    {
        _rb.AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * (transform.localEulerAngles.z + 90)) * 5, Mathf.Sin(Mathf.Deg2Rad * (transform.localEulerAngles.z + 90)) * 5));
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (_rb.velocity.magnitude > 16)
        {
            _boom.transform.parent = null;
            _boom.SetActive(true);
            Destroy(gameObject);
        }
    }
}
