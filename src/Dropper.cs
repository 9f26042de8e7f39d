/*
 * Fires items out of an adjacent chest, or sprays a pot's colour, depending on what sits around it
 * on the grid of its Ship or Terrain parent. Settings must run before Activation. It clears state,
 * picks the parent kind and looks one cell toward the dropper's local up for a Chest, which sets
 * mode 1. It then walks the opposite way, counting a straight run of Pipe blocks into _power. In
 * mode 1, Activation takes one item name from the chest, spawns it through ItemManager past the
 * pipes and pushes it out harder for each pipe; in mode 0 it sprays into a BarMaker below.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Dropper : MonoBehaviour
{
    public LayerMask _layerDevice;
    /// <summary>
    /// 0 is spray mode, 1 fires items from _currentChest; only FindBlock sets 1.
    /// </summary>
    public int _mode = 0;
    private ItemManager _itemManager;
    public Chest _currentChest;
    /// <summary>
    /// Count of consecutive Pipe blocks found by FindPipe; it sets how far out items spawn and how
    /// hard they are pushed.
    /// </summary>
    private int _power;
    public AudioClip _shoot;

    [Header("Base")]
    private int _type;
    private Ship _ship;
    private TerrainGenerator _terrainGenerator;

    private GameObject obj;
    public GameObject _par;

    // The turn in the parent, rounded to whole degrees.
    private int _angle => Mathf.RoundToInt(transform.localEulerAngles.z) % 360;

    public void Settings()
    {
        // Clearing first keeps a rerun of Settings from reusing a chest or pipe count from an
        // earlier placement.
        Reset();

        _itemManager = GameObject.Find("Manager").GetComponent<ItemManager>();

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

        // A rotation other than 0, 90, 180 or 270 finds no chest and no pipes.
        if (_angle == 0)
            FindBlock(0, +1);
        else if (_angle == 90)
            FindBlock(-1, 0);
        else if (_angle == 180)
            FindBlock(0, -1);
        else if (_angle == 270)
            FindBlock(1, 0);

        CreateMussle();
    }

    /// <summary>
    /// Looks up one grid cell from the dropper's rounded local position through the parent's
    /// CheckBlock; only a block named "Chest" changes state.
    /// </summary>
    private void FindBlock(int _x, int _y)
    {
        switch (_type)
        {
            case 1:
                obj = _ship.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
            case 2:
                obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + _x, Mathf.RoundToInt(transform.localPosition.y) + _y);
                break;
        }

        if (obj)
        {
            switch (obj.name)
            {
                case "Chest":
                    _currentChest = obj.GetComponent<Chest>();
                    _mode = 1;
                    break;
            }
        }
    }

    public void Activation()
    {
        switch (_mode)
        {
            case 0:
                if (_angle == 0)
                    SprayActive();
                break;
            case 1:
                // Keep returns null once the chest is empty, so the shot then does nothing and
                // plays no sound.
                string _itemName = _currentChest.Keep();
                if (_itemName != null)
                {
                    // The direction is the world angle minus 90 degrees, converted to radians,
                    // which is the dropper's down. The spawn point sits 1 + _power units out, just
                    // past the last pipe. Example: at world angle 0 with two pipes, the item
                    // appears 3 units below and gets force (0, -460).
                    Vector2 _offset = new Vector2(Mathf.Cos(0.0174533f * (transform.eulerAngles.z - 90)) * (1 + _power), Mathf.Sin(0.0174533f * (transform.eulerAngles.z - 90)) * (1 + _power));
                    GameObject _itemClone = _itemManager.CreateItem(_itemName);
                    _itemClone.transform.position = new Vector2(transform.position.x + _offset.x, transform.position.y + _offset.y);
                    _itemClone.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(0.0174533f * (transform.eulerAngles.z - 90)) * (230 * _power), Mathf.Sin(0.0174533f * (transform.eulerAngles.z - 90)) * (230 * _power)));
                    GetComponent<AudioSource>().PlayOneShot(_shoot);
                }
                break;
        }
    }

    /// <summary>
    /// Searches opposite to FindBlock, so the chest sits behind the dropper and the pipes form its
    /// barrel.
    /// </summary>
    private void CreateMussle()
    {
        _power = 0;

        if (_angle == 0)
            FindPipe(0, -1);
        else if (_angle == 90)
            FindPipe(1, 0);
        else if (_angle == 180)
            FindPipe(0, +1);
        else if (_angle == 270)
            FindPipe(-1, 0);
    }

    /// <summary>
    /// Steps one cell at a time along the axis of the nonzero offset, in its sign, until an empty
    /// cell or a non-pipe block ends the run.
    /// </summary>
    private void FindPipe(int _x, int _y)
    {
        if (_x == 0)
        {
            for (int i = _y; ; i += _y)
            {
                switch (_type)
                {
                    case 1:
                        obj = _ship.CheckBlock(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y) + i);
                        break;
                    case 2:
                        obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y) + i);
                        break;
                }

                if (obj)
                {
                    switch (obj.name)
                    {
                        case "Pipe":
                            // Each counted pipe is turned to the dropper's local angle, applied
                            // here as a world rotation.
                            obj.transform.eulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
                            _power++;
                            break;
                        default:
                            return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            for (int i = _x; ; i += _x)
            {
                switch (_type)
                {
                    case 1:
                        obj = _ship.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + i, Mathf.RoundToInt(transform.localPosition.y));
                        break;
                    case 2:
                        obj = _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.localPosition.x) + i, Mathf.RoundToInt(transform.localPosition.y));
                        break;
                }

                if (obj)
                {
                    switch (obj.name)
                    {
                        case "Pipe":
                            obj.transform.eulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
                            _power++;
                            break;
                        default:
                            return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    private void SprayActive()
    {
        // The pot is looked for one unit along the dropper's up, in a 0.9 box turned with it.
        Vector2 _check = transform.position + transform.up;
        Collider2D[] _coll = Physics2D.OverlapBoxAll(_check, Vector2.one * 0.9f, transform.eulerAngles.z);

        foreach(Collider2D _c in _coll)
        {
            // Only the first pot whose KeepBool returns true is used.
            if (_c.name == "Pot" && _c.GetComponent<Pot>().KeepBool() == true)
            {
                    Spray(_c.GetComponent<Pot>()._sp, _c.GetComponent<Pot>()._index);
                break;
            }
        }
    }

    private void Spray(SpriteRenderer _sp, int _index)
    {
        // A BarMaker on _layerDevice within 5 units along the dropper's down receives the pot's
        // sprite and index.
        RaycastHit2D _find = Physics2D.Raycast(transform.position, -transform.up, 5, _layerDevice);

        if (_find)
        {
            switch (_find.transform.name)
            {
                case "BarMaker":
                    _find.transform.GetComponent<BarMaker>().Put(_sp, _index);
                    break;
            }
        }

        // The particle spawns half a unit below in the pot's sprite colour, whether or not a
        // BarMaker was hit.
        GameObject _particle = Instantiate(_par);
        _particle.transform.position = new Vector2(transform.position.x, transform.position.y - 0.5f);
        _particle.GetComponent<ParticleSystem>().startColor = _sp.color;
    }

    /// <summary>
    /// Also run by Settings; it returns the dropper to spray mode with no chest, pipe count or
    /// parent type.
    /// </summary>
    public void Reset()
    {
        _type = 0;
        _mode = 0;
        _power = 0;
        _currentChest = null;
        obj = null;
    }
}
