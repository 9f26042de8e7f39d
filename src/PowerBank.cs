/*
 * Energy store: Keep subtracts a request only when enough remains and reports success; with
 * _infinity set, it never drains.
 */
using UnityEngine;

public class PowerBank : MonoBehaviour
{
    public int _power;
    public bool _infinity;

    public bool Keep(int _keepEnergy)
    {
        if (_keepEnergy <= _power)
        {
            if (_infinity == false)
            {
                _power -= _keepEnergy;
            }
            return true;
        }
        return false;
    }
}
