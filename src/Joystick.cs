using UnityEngine;

/// <summary>
/// On-screen stick: while held, direction is the pointer's offset from the stick, at most 1 long.
/// </summary>
public class Joystick : MonoBehaviour
{
    public float speed;
    public Vector2 direction;
    private bool _hold;

    void OnMouseDown()
    {
        _hold = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _hold = false;
        }
        direction = _hold ? Vector2.ClampMagnitude(Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position, 1) : Vector2.zero;
        speed = direction.magnitude;
    }
}
