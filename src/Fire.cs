/*
 * A burning block that lasts 90 seconds and then removes its terrain record and itself. Every half
 * second, Hit scans the space above the fire. It damages Slavik-tagged colliders, roasts Bun
 * objects and activates the Tnt on anything named TntRope.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fire : MonoBehaviour
{
    public TerrainGenerator _terrain;
    void Start()
    {
        _terrain = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
        StartCoroutine(End());
        StartCoroutine(Hit());
    }
    IEnumerator End() {
        yield return new WaitForSeconds(90);
        _terrain.DeleteBlockInfo(gameObject);
        Destroy(gameObject);
    }
    IEnumerator Hit() {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // The box is centered one unit up, so it covers the cell above the fire and is nearly
            // two units tall.
            foreach (var _coll in Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y + 1), new  Vector2(1, 1.97f), transform.eulerAngles.z))
            {
                if (_coll.tag == "Slavik")
                {
                    // Range(-5, 6) returns -5 to 5, so the damage is 5 to 15 per tick.
                    _coll.GetComponent<Slavik>().Attack(10 + Random.Range(-5, 6));
                }
                if (_coll.GetComponent<Bun>())
                {
                    _coll.GetComponent<Bun>().Roasting();
                }
                if(_coll.name == "TntRope")
                {
                    _coll.GetComponent<Tnt>().Activation();
                }
            }
        }
    }
}
