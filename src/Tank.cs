/*
 * Models fuel as the vertical scale of _water, from 0 when empty up to 1, spent by engines and
 * refilled by hoppers.
 */
using UnityEngine;

public class Tank : MonoBehaviour
{
    public Transform _water;
    public bool _infinity;

    void Update()
    {
    }

    public bool KeepFuel()
    {
        // Rounding to hundredths keeps the steps exact, so 0.01 minus 0.01 reaches 0 and the test
        // below matches; _infinity skips the drain.
        if(!_infinity) { _water.localScale = new Vector2(_water.localScale.x, (float) System.Math.Round(_water.localScale.y - 0.01f, 2)); }
        if(_water.localScale.y == 0)
        {
            // A disabled tank reads as empty to engines until Put refills it.
            enabled = false;
            return false;
        }
        return true;
    }

    public void Put()
    {
        if(!enabled) { enabled = true; }
        if(_water.localScale.y == 1) { return; }
        _water.localScale = new Vector2(_water.localScale.x, (float) System.Math.Round(_water.localScale.y + 0.01f, 2));
    }
}
