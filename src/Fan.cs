/*
 * Blows rigidbodies in a box one unit ahead of the fan and pushes back on its carrier while Update
 * runs, that is, while the component is enabled. Activation toggles the fan and starts it only
 * when a nearby PowerBank supplies 25 energy. A coroutine draws 25 more every second and turns the
 * fan off on the first failed draw. Settings picks the carrier by the parent's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fan : MonoBehaviour
{
    public Rigidbody2D _rb;
    public Transform _wing;
    public float _speed = 50;

    [Header("Base")]
    public int _mode;
    private Rigidbody2D _ship;
    private TerrainGenerator _terrainGenerator;

    public void Settings()
    {
        switch (transform.parent.name)
        {
            case "Ship":
                _ship = transform.parent.GetComponent<Rigidbody2D>();
                _mode = 1;
                break;
            case "Terrain":
                _terrainGenerator = transform.parent.GetComponent<TerrainGenerator>();
                _mode = 2;
                break;
        }
    }

    private void Update()
    {
        switch (_mode)
        {
            case 0:
                // The thrust points along the local angle minus 90 degrees, in radians; at angle 0
                // it is straight down, (0, -21).
                _rb.AddForce(new Vector2(Mathf.Cos(0.0174533f * (transform.localEulerAngles.z - 90)) * 21, Mathf.Sin(0.0174533f * (transform.localEulerAngles.z - 90)) * 21));
                break;
            case 1:
                // On a Ship, force 100 at the world angle goes to the ship's body, so the fan
                // drives the vessel.
                _ship.AddForce(new Vector2(Mathf.Cos(0.0174533f * (transform.eulerAngles.z - 90)) * 100, Mathf.Sin(0.0174533f * (transform.eulerAngles.z - 90)) * 100));
                break;
            case 2:
                break;
        }

        // Sample point is one unit ahead of the fan at its world angle + 90, the opposite direction
        // of the self-thrust.
        Vector2 _check = new Vector2(transform.position.x + Mathf.Cos(0.0174533f * (transform.eulerAngles.z + 90)), transform.position.y + Mathf.Sin(0.0174533f * (transform.eulerAngles.z + 90)));
        Collider2D[] _coll = Physics2D.OverlapBoxAll(_check, new Vector2(0.5f, 0.97f), transform.eulerAngles.z);
        foreach (Collider2D _c in _coll)
        {
            Rigidbody2D _rbClone = _c.GetComponent<Rigidbody2D>();
            if (_rbClone)
            {
                // Any body in the box is blown away from the fan with force 100.
                _rbClone.AddForce(new Vector2(Mathf.Cos(0.0174533f * (transform.eulerAngles.z + 90)) * 100, Mathf.Sin(0.0174533f * (transform.eulerAngles.z + 90)) * 100));
            }
        }

        // Spins the wing _speed degrees per frame about its own Y axis.
        _wing.transform.Rotate(0, _speed, 0, Space.Self);
    }

    public void Activation()
    {
        if (enabled == false)
        {
            if (CheckEnergy() == true)
            {
                enabled = true;
                StartCoroutine(Circles());
            }
        }
        else
        {
            enabled = false;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Draws 25 from the first PowerBank in a 1.25 box that can supply it. A failure also switches
    /// the fan off, which is how the one-second loop in Circles stops it when energy runs out.
    /// </summary>
    private bool CheckEnergy()
    {
        Collider2D[] _coll = Physics2D.OverlapBoxAll(transform.position, Vector2.one * 1.25f, transform.eulerAngles.z);

        foreach (Collider2D _c in _coll)
        {
            if (_c.name == "PowerBank" && _c.GetComponent<PowerBank>().Keep(25) == true)
            {
                return true;
            }
        }

        enabled = false;
        StopAllCoroutines();
        return false;
    }

    private IEnumerator Circles()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            CheckEnergy();
        }
    }

    public void Reset()
    {
        enabled = false;
        StopAllCoroutines();
    }
}
