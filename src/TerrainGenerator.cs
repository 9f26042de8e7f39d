using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the world's blocks, the children of "Terrain", by cell. A cell is the block's world
/// position less 0.5, rounded: a block centred at (3.5, 7.5) is cell (3, 7), which is also its
/// local position under the Terrain at (0.5, 0.5).
/// </summary>
public class TerrainGenerator : MonoBehaviour
{
    public List<GameObject> _blocks = new List<GameObject>();
    public List<GameObject> _teches = new List<GameObject>();
    public GameObject _fire, _trap;
    private Dictionary<Vector2Int, GameObject> _cells = new Dictionary<Vector2Int, GameObject>();

    /// <summary>
    /// Runs once WorldGenerator enables the component, after every block is placed.
    /// </summary>
    void Start()
    {
        foreach (Transform _child in transform)
        {
            Record(_child.gameObject);
        }
        TechSettings();
    }

    public GameObject CheckBlock(int x, int y)
    {
        GameObject _block;
        _cells.TryGetValue(new Vector2Int(x, y), out _block);
        return _block;
    }

    public void WriteBlock(GameObject _block)
    {
        Record(_block);
        _block.transform.parent = transform;
    }

    public void DeleteBlockInfo(GameObject _block)
    {
        Vector2Int _cell = Cell(_block.transform.position);
        if (CheckBlock(_cell.x, _cell.y) == _block)
        {
            _cells.Remove(_cell);
        }
        _blocks.Remove(_block);
    }

    /// <summary>
    /// A log of a tree is also handed to its Tree, so the logs above fall and the crown breaks.
    /// </summary>
    public void DeleteBlock(GameObject _block)
    {
        DeleteBlockInfo(_block);
        Tree _tree = _block.GetComponentInParent<Tree>();
        if (_tree)
        {
            _tree.BreakTree(_block);
        }
        Destroy(_block);
    }

    /// <summary>
    /// Blocks are set up by name, as in Ship.Settings.
    /// </summary>
    public void TechSettings()
    {
        foreach (GameObject _block in _blocks)
        {
            switch (_block.name)
            {
                case "Dropper": _block.GetComponent<Dropper>().Settings(); break;
                case "Lever": _block.GetComponent<Lever>().Settings(); break;
                case "Engine": _block.GetComponent<Engine>().Settings(); break;
                case "Fan": _block.GetComponent<Fan>().Settings(); break;
                case "Conveyor": _block.GetComponent<Conveyor>().Settings(); break;
            }
        }
    }

    /// <summary>
    /// Fixes a loose block into the terrain at _vec.
    /// </summary>
    public void PlaceBlock(GameObject _block, Vector2 _vec)
    {
        Destroy(_block.GetComponent<Rigidbody2D>());
        _block.transform.position = _vec;
        _block.transform.rotation = Quaternion.identity;
        _block.tag = "Ground";
        _block.layer = 3;
        WriteBlock(_block);
    }

    /// <summary>
    /// Sets a fire in the cell above the ground block at _vec.
    /// </summary>
    public bool CreateObj(Vector2 _vec)
    {
        return Create(_fire, new Vector2(_vec.x, _vec.y + 1));
    }

    /// <summary>
    /// Sets a trap in the cell under the mouse.
    /// </summary>
    public bool CreateTrap()
    {
        return Create(_trap, Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    private bool Create(GameObject _prefab, Vector2 _vec)
    {
        Vector2Int _cell = Cell(_vec);
        if (CheckBlock(_cell.x, _cell.y))
        {
            return false;
        }
        GameObject _obj = Instantiate(_prefab);
        _obj.transform.position = new Vector2(_cell.x + 0.5f, _cell.y + 0.5f);
        _obj.name = _prefab.name;
        WriteBlock(_obj);
        return true;
    }

    private void Record(GameObject _block)
    {
        _cells[Cell(_block.transform.position)] = _block;
        _blocks.Add(_block);
    }

    private Vector2Int Cell(Vector2 _vec)
    {
        return new Vector2Int(Mathf.RoundToInt(_vec.x - 0.5f), Mathf.RoundToInt(_vec.y - 0.5f));
    }
}
