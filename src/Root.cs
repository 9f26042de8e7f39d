/*
 * Grows a tree one log at a time. Start places an "OakLog" block at the root. Each CreateBlock
 * call sets the current log to full size and stacks a new one a unit higher, until _iteration
 * passes _height; it then builds a leaf crown and switches to mode 1. FixedUpdate copies _scale
 * onto the growing log in mode 0, or onto every leaf in mode 1, so whatever changes _scale
 * animates the growth. The next CreateBlock call in mode 1 removes the Animator and this
 * component. Every log is passed to the Tree component through WriteBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class Root : MonoBehaviour
{
    public Material _standart;

    [Header("Log")]
    public int _height;
    public float _scale;
    private int _iteration;
    public Sprite _log, _leave;

    public GameObject _stick, _spaling;
    private Transform _block;
    //0 - generate log, 1 - crown generate
    private int _mode;

    [Header("Leaves")]
    private List<GameObject> _leaves = new List<GameObject>();
    /// <summary>
    /// Crown layout indexed [x, y] with offsets -2 to 2 around the crown centre; true cells get a
    /// leaf, 19 in all.
    /// </summary>
    private bool[,] lev = new bool[,]
    {
            { false, true, true, true, false },
            { true, true, true, true, true },
            { false, false, true, true, true },
            { true, true, true, true, true },
            { false, true, true, true, false }
    };

    // Start is called before the first frame update
    void Start()
    {
        GameObject _star = new GameObject();
        _block = _star.transform;
        // New logs start at zero scale and grow through FixedUpdate.
        _star.transform.localScale = Vector2.zero;
        _star.transform.position = new Vector2(transform.position.x, transform.position.y + _iteration);
        _star.AddComponent<SpriteRenderer>();
        _star.GetComponent<SpriteRenderer>().sprite = _log;
        _star.GetComponent<SpriteRenderer>().material = _standart;
        _star.AddComponent<BoxCollider2D>();
        _star.name = "OakLog";
        _star.tag = "Ground";
        _star.transform.parent = transform;
        // Requires a Tree on the same object; without it this throws.
        gameObject.GetComponent<Tree>().WriteBlock(_star);
        _iteration++;
    }

    private void FixedUpdate()
    {
        switch (_mode)
        {
            case 0:
                _block.transform.localScale = Vector2.one * _scale;
                break;
            case 1:
                for (int i = 0; i < _leaves.Count; i++)
                {
                    _leaves[i].transform.localScale = Vector2.one * _scale;
                }
                break;
        }
    }

    public void CreateBlock()
    {
        switch (_mode)
        {
            case 0:

                // With _height 3, Start and three calls make logs at heights 0 to 3, and the
                // fourth call sees _iteration 4 > 3 and builds the crown.
                if (_iteration > _height)
                {
                    _block.localScale = Vector2.one;
                    GeneratorCrown();
                    _mode = 1;
                }
                else
                {
                    _block.localScale = Vector2.one;
                    // _iteration is 2 only when the second log (height 1) is finished, so that log
                    // gets the stick.
                    if (_iteration == 2 && _stick != null)
                        createStick(_block.gameObject);
                    GameObject _star = new GameObject();
                    _block = _star.transform;
                    _star.transform.localScale = Vector2.zero;
                    _star.transform.position = new Vector2(transform.position.x, transform.position.y + _iteration);
                    _star.AddComponent<SpriteRenderer>();
                    _star.GetComponent<SpriteRenderer>().sprite = _log;
                    _star.GetComponent<SpriteRenderer>().material = _standart;
                    _star.AddComponent<BoxCollider2D>();
                    _star.name = "OakLog";
                    _star.tag = "Ground";
                    _star.transform.parent = transform;
                    gameObject.GetComponent<Tree>().WriteBlock(_star);
                    _iteration++;
                }


                break;
            case 1:
                Destroy(GetComponent<Animator>());
                Destroy(GetComponent<Root>());
                break;
        }
    }

    private void createStick(GameObject _block)
    {
        GameObject _shelf = Instantiate(_stick);
        _block.AddComponent<Shelf>().CreateShelf(_shelf);
        // Applied after CreateShelf, so it positions the stick relative to whatever parent
        // CreateShelf gives it.
        _shelf.transform.localPosition = new Vector2(0.5f, Random.Range(0.3f, -0.3f));
        // Integer range, so the tilt is -50 to 9 degrees.
        _shelf.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-50, 10));
        _shelf.name = _stick.name;
    }

    private void GeneratorCrown()
    {
        // The Crown goes on the top log, which keeps the leaves and the fruit prefab.
        _block.gameObject.AddComponent<Crown>();
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (lev[i, j])
                {
                    GameObject _leave = new GameObject();
                    _leave.transform.localScale = Vector2.zero;
                    // The centre is _iteration units above the root, one above the top log; each
                    // leaf is jittered up to 0.15 on each axis.
                    _leave.transform.position = new Vector2(transform.position.x + i - 2 + Random.Range(-0.15f, 0.15f), transform.position.y + _iteration + j - 2 + Random.Range(-0.15f, 0.15f));
                    // Integer Random.Range(1, 4) gives 90, 180 or 270 degrees, plus a twist of -15
                    // to 14.
                    _leave.transform.rotation = Quaternion.Euler(0, 0, 90 * Random.Range(1, 4) + Random.Range(-15, 15));
                    _leave.AddComponent<SpriteRenderer>();
                    _leave.GetComponent<SpriteRenderer>().sprite = this._leave;
                    // Sorting order -5 draws the leaves behind objects with the default order.
                    _leave.GetComponent<SpriteRenderer>().sortingOrder = -5;
                    _leave.GetComponent<SpriteRenderer>().material = _standart;
                    _leave.layer = 6;
                    _leave.name = "Leaves";
                    // Leaves are children of the top log and are also registered with its
                    // Crown.
                    _leave.transform.parent = _block;
                    _leaves.Add(_leave);
                    _block.gameObject.GetComponent<Crown>()._leavesObj.Add(_leave);
                    if (_spaling != null)
                    {
                        _block.gameObject.GetComponent<Crown>()._fruit = _spaling;
                    }
                }
            }
        }
        if (_spaling != null)
        {
            // Fruit creation runs as a coroutine on the Crown only when a sapling prefab is set.
            _block.gameObject.GetComponent<Crown>().StartCoroutine(_block.gameObject.GetComponent<Crown>().CreateFruit());
        }
    }
}
