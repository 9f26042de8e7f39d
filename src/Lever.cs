/*
 * Drives one device chosen by _mode. Mode 0 toggles a rigidbody between dynamic and static, and
 * modes 1 to 4 call an Engine, Crusher, Dropper or Fan. Settings finds the device on its own: it
 * checks whether the lever's parent is "Ship" or "Terrain", asks that parent for the block the
 * lever points at, and sets _mode from that block's name. Every Activation flips the active flag
 * and mirrors the lever, even when _mode is -1 and nothing is driven. Reset clears the parent
 * references and sets _mode to -1.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    [Header("Settings")]
    public int _mode;
    /// <summary>
    /// Starts false, so the first Activation passes true to an engine and makes a mode 0 body
    /// dynamic.
    /// </summary>
    bool active;
    [Header("Mode - 0")]
    public Rigidbody2D _rbObj;
    [Header("Mode - 1")]
    public Engine _engine;
    [Header("Mode - 2")]
    public Crusher _crusher;
    [Header("Mode - 3")]
    public Dropper _currentDropper;
    [Header("Mode - 4")]
    public Fan _currentFun;
    [Header("Base")]
    int _type;
    Ship _ship;
    TerrainGenerator _terrainGenerator;
    public void Activation()
    {
        switch (_mode)
        {
            case 0:
                ActivationPhysics();
                break;
            case 1:
                // active only flips later in switchLever, so !active here is the state after this
                // toggle.
                _engine.Activation(!active);
                break;
            case 2:
                _crusher.Activation();
                break;
            case 3:
                _currentDropper.Activation();
                break;
            case 4:
                _currentFun.Activation();
                break;
        }
        switchLever();
    }
    void switchLever()
    {
        active = !active;
        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
    }
    void ActivationPhysics()
    {
        if (!active)
        {
            _rbObj.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            _rbObj.bodyType = RigidbodyType2D.Static;
        }
    }
    GameObject obj;
    public void Settings()
    {
        // Поиск родоначального объекта
        switch (transform.parent.name)
        {
            case "Ship":
                _ship = transform.parent.GetComponent<Ship>();
                _type = 1;
                break;
            case "Terrain":
                _terrainGenerator = transform.parent.GetComponent<TerrainGenerator>();
                _type = 2;
                break;
        }
        // Поиск блока, на который направлен рычаг
        switch (Mathf.RoundToInt(transform.localEulerAngles.z) % 360)
        {
            case 0:
                FindBlock(0, -1);
                break;
            case 90:
                FindBlock(1, 0);
                break;
            case 180:
                FindBlock(0, 1);
                break;
            case 270:
                FindBlock(-1, 0);
                break;
        }
    }
    void FindBlock(int _x,int _y)
    {
        // Поиск объекта
        switch (_type)
        {
            case 1:
                // The rounded local position plus the offset gives the grid cell. With any other
                // parent name, _type stays 0 and obj keeps its earlier value.
                obj = _ship.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
            case 2:
                obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
        }
        // Поиск по имени
        if (obj)
        {
            switch (obj.name)
            {
                case "Dropper":
                    _currentDropper = obj.GetComponent<Dropper>();
                    _mode = 3;
                    break;
                case "Engine":
                    _engine = obj.GetComponent<Engine>();
                    _mode = 1;
                    break;
                case "Crusher":
                    _crusher = obj.GetComponent<Crusher>();
                    _mode = 2;
                    break;
                case "Fan":
                    _currentFun = obj.GetComponent<Fan>();
                    _mode = 4;
                    break;
                // Any other block, or no block at all, sets _mode to -1, which no Activation case
                // handles.
                default:
                    _mode = -1;
                    break;
            }
        }
        else
        {
            _mode = -1;
        }
    }
    public void Reset()
    {
        _terrainGenerator = null;
        _ship = null;
        _mode = -1;
    }
}
