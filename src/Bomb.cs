/*
 * Once activated, the bomb waits one second and deals 91 damage to every Slavik collider inside
 * the radius. It then detaches and shows the explosion object and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    [SerializeField] private float radius;
    public GameObject _boom;
    public void Activation() {
        StartCoroutine(Activate());
    }
    IEnumerator Activate() {
        yield return new WaitForSeconds(1);
        // A Slavik with several colliders inside the circle is hit once per collider.
        foreach (Collider2D hit in Physics2D.OverlapCircleAll(transform.position, radius))
        {
            if (hit.GetComponent<Slavik>())
            {
                hit.GetComponent<Slavik>().Attack(91);
            }
        }
        _boom.transform.parent = null;
        _boom.SetActive(true);
        Destroy(gameObject);
    }
}
