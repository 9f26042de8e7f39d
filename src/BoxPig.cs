/*
 * Every second the box gets a push of _force in a random direction. When it collides with an
 * object named Trunk, it spawns the pig prefab and the particle object at its position and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxPig : MonoBehaviour
{
    private Rigidbody2D _rb;
    private bool _pass = true;

    public float _force;
    public GameObject _pig,_ps;
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        StartCoroutine(PigKnock());
    }
    IEnumerator PigKnock() {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // With integer arguments this gives whole degrees from 0 to 359.
            float angleInDegrees = Random.Range(0, 360);
            _rb.AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * angleInDegrees) * _force, Mathf.Sin(Mathf.Deg2Rad * angleInDegrees) * _force));
        }
    }
    public void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Trunk" && _pass)
        {
            // Clearing _pass stops more collisions in the same frame, before Destroy takes effect,
            // from spawning a second pig.
            _pass = false;
            GameObject _obj = Instantiate(_pig);
            _obj.transform.position = transform.position;
            _obj.name = _pig.name;
            Instantiate(_ps).transform.position = transform.position;
            Destroy(gameObject);
        }
    }
}
