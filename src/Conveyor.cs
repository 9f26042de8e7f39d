/*
 * Drives a SurfaceEffector2D belt. Each activation flips the sign of the belt speed and of mode
 * and enables the belt, so successive starts alternate direction; deactivation only disables it.
 * Settings caches the parent Ship or TerrainGenerator by the parent's name.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour
{
    public SurfaceEffector2D se;
    public int mode = -2;
    public Engine _engine;

    [Header("Base")]
    private Ship _ship;
    private TerrainGenerator _terrainGenerator;

    private GameObject obj;

    public void Activation(bool _active)
    {
        if (_active == true)
        {
            // Example: mode starts at -2, becomes 2 on the first start and -2 on the next, in step
            // with the speed sign.
            mode = -mode;
            se.speed = -se.speed;
            se.enabled = true;
        }
        else
        {
            se.enabled = false;
        }
    }

    public void Settings()
    {
        switch (transform.parent.name)
        {
            case "Ship":
                _ship = transform.parent.GetComponent<Ship>();
                break;
            case "Terrain":
                _terrainGenerator = transform.parent.GetComponent<TerrainGenerator>();
                break;
        }
    }

    public void Reset()
    {
        se.enabled = false;
        // Only a linked Engine is reset along with the belt.
        if (_engine)
        {
            _engine.Reset();
        }
    }
}
