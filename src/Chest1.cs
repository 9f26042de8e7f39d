/*
 * Takes in items named "StumpOak" or "ClayBrick" that collide with it, destroying each one and
 * growing the chest by 0.1 scale per item.
 */
using UnityEngine;
using UnityEngine.Events;

public class Chest1 : MonoBehaviour
{

    public int _mass;

    public void OnCollisionEnter2D(Collision2D other)
    {
        // Once ten items are stored, later collisions are ignored and the items stay.
        if (_mass < 10)
        {
            Put(other.gameObject);
        }
    }

    private void Put(GameObject _item)
    {
        if (_item.name == "StumpOak" || _item.name == "ClayBrick")
        {
            Destroy(_item);
            transform.localScale = new Vector2(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f);
            _mass++;
        }
    }
}
