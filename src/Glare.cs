/*
 * Keeps this object on a target transform and flips its sprite each time a ray cast from the
 * target changes between hitting and missing.
 */
using UnityEngine;

public class Glare : MonoBehaviour
{
    public Transform _transform;
    bool _light = true;
    SpriteRenderer _sp;
    // Start is called before the first frame update
    void Start()
    {
        _sp = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D _ray = Physics2D.Raycast(_transform.position, transform.forward);
        // _light true means the last ray missed; a hit flips the sprite and the state, and the
        // other branch flips them back on a miss.
        if (_light)
        {
            if (_ray)
            {
                _sp.enabled = !_sp.enabled;
                _light = !_light;
            }
        }
        else
        {
            if (!_ray)
            {
                _sp.enabled = !_sp.enabled;
                _light = !_light;
            }
        }
        // The object moves onto the target after the ray, and the ray starts from the target
        // anyway.
        transform.position = _transform.position;
    }

}
