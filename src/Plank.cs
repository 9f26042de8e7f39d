/*
 * Fixes a pin to this plank and names them "PlankPin" and "BoxPlank", the names the hammer looks
 * for. Removing the component afterwards means a plank can be pinned only once.
 */
using UnityEngine;

public class Plank : MonoBehaviour
{
    public void Pin(GameObject _pin)
    {
        Destroy(_pin.GetComponent<Rigidbody2D>());
        _pin.transform.parent = transform;
        _pin.transform.rotation = transform.rotation;
        _pin.transform.localPosition = new Vector2(-0.375f, 0.275f);
        _pin.name = "PlankPin";
        name = "BoxPlank";
        Destroy(this);
    }
}
