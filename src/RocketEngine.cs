/*
 * Pushes a body each frame with _force along its local up direction; adding 90 to z gives (0,
 * _force) at z 0 and (-_force, 0) at z 90. Mode 0 pushes _rb by this object's angle, mode 1 the
 * parent's body by the parent's angle.
 */
using UnityEngine;

public class RocketEngine : MonoBehaviour
{
    public Rigidbody2D _rb;
    public int _force;
    public ParticleSystem _ps;

    public int _mode;

    void Update()
    {
        Active();
    }

    void Active()
    {
        switch(_mode)
        {
            case 0:
                _rb.AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * (transform.localEulerAngles.z + 90)) * _force, Mathf.Sin(Mathf.Deg2Rad * (transform.localEulerAngles.z + 90)) * _force));
                break;
            case 1:
                transform.parent.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * (transform.parent.transform.localEulerAngles.z + 90)) * _force, Mathf.Sin(Mathf.Deg2Rad * (transform.parent.transform.localEulerAngles.z + 90)) * _force));
                break;
        }
    }
}
