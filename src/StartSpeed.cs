/*
 * Pushes the object's rigidbody once with the force (_x, _y) at start, then removes this
 * component.
 */
using UnityEngine;

public class StartSpeed : MonoBehaviour
{
    public float _x, _y;
    private void Start()
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(_x, _y));
        Destroy(this);
    }
}
