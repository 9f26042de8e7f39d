/*
 * OpenPizza removes this object's own sprite and circle collider and activates every child.
 * SawPizza turns each child into a loose 0.1-mass physics item tagged Item, then destroys the
 * empty parent.
 */
using UnityEngine;

public class Pizza : MonoBehaviour
{
    public void OpenPizza()
    {
        Destroy(GetComponent<SpriteRenderer>());
        Destroy(GetComponent<CircleCollider2D>());
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(true);
    }
    public void SawPizza()
    {
        // Unparenting shrinks childCount, so the loop always takes child 0 until none remain.
        while(transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.AddComponent<Rigidbody2D>().mass = 0.1f;
            transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            transform.GetChild(0).gameObject.tag = "Item";
            transform.GetChild(0).gameObject.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
