/*
 * Flies the object toward a random target within two units of it. A new target is picked every
 * second, on coming within one unit of the old one, or when ground lies ahead. Touching an object
 * tagged "Slavik" damages that object and costs the bee one hit point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bee : MonoBehaviour
{
    private Rigidbody2D _rb;
    private Vector2 _currentPoint;
    public int _hp = 10;
    public LayerMask _layerMaskGround;


    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        CreatePoint();
        StartCoroutine(Fly());

    }

    // Update is called once per frame
    void Update()
    {
        // Velocity equals the offset to the target, so the bee slows as it closes in; a target 2
        // units to the right gives velocity (2, 0).
        _rb.velocity = new Vector2(_currentPoint.x - transform.position.x, _currentPoint.y - transform.position.y);
        if (Vector2.Distance(transform.position, _currentPoint) < 1 || isGround())
            CreatePoint();
    }


    public void OnCollisionEnter2D(Collision2D other)
    {
        if ( other.gameObject.tag == "Slavik")
        {
            // Integer Random.Range excludes its maximum, so the damage is a whole number from 0 to
            // 9.
            other.gameObject.GetComponent<Slavik>().Attack(Random.Range(0,10));
            _hp--;
            if (_hp <= 0)
                Destroy(gameObject);
        }
    }


    private void CreatePoint()
    {
        // Each offset is a whole number from -2 to 2, so the new target can equal the current
        // spot.
        _currentPoint = new Vector2(transform.position.x + Random.Range(-2, 3), transform.position.y + Random.Range(-2, 3));
    }

    public bool isGround()
    {
        // Casts a ray one unit long toward the target against _layerMaskGround; any hit counts as
        // ground ahead.
        return Physics2D.Raycast(transform.position, new Vector2(_currentPoint.x - transform.position.x, _currentPoint.y - transform.position.y), 1, _layerMaskGround);
    }

    IEnumerator Fly()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            CreatePoint();
        }

    }
}
