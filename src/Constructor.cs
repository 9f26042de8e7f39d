/*
 * Lets the player pick up loose blocks and wheels with the mouse, snap blocks onto a unit grid
 * inside a bounded build area, attach wheels onto placed blocks, and on closing turn the layout
 * into a physics ship. OpenConstructor enables the component and takes input over from the cursor
 * and level manager. Update then drags the held object toward the mouse, while Activation picks it
 * up or places it, with _mode choosing blocks (0) or wheels (1). Placed parts sit in paired lists,
 * each object beside its position, and checkDelete removes both entries when a part is lifted
 * again. CloseConstructor calls CreateShip, which moves those parts under a new object with a Ship
 * component and empties the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Constructor : MonoBehaviour
{
    public TerrainGenerator _terrain;

    /// <summary>
    /// Upper right limits of the build area; the lower left limit is this object's own position, as
    /// checkBorder shows.
    /// </summary>
    public float _xMax, _yMax;
    
    public List<GameObject> _wheelDetail = new List<GameObject>();
    /// <summary>
    /// Raw world positions of placed wheels, kept at the same index as their objects in
    /// _wheelDetail.
    /// </summary>
    public List<Vector2> _wheelDetailVec = new List<Vector2>();

    public List<GameObject> _detail = new List<GameObject>();
    /// <summary>
    /// Integer cell of each placed block, at the same index as its object in _detail; a block
    /// centred at (3.5, 2.5) is stored as (3, 2), matching the rounded cursor cells that
    /// checkDetail looks up.
    /// </summary>
    public List<Vector2> _detailVec = new List<Vector2>();

    public Texture2D _cursorTexture;
    public LevelManager _levelManager;
    public Cursor _cursor;
    GameObject _hammer;
    
    /// <summary>
    /// Set once a first block is down; while false, the next block may be placed without the
    /// occupancy check.
    /// </summary>
    public bool _haveBase;
    GameObject _currentObj;
    GameObject _currentWheel;

    public string[] _blockPass;
    /// <summary>
    /// 0 handles blocks; 1 means a wheel is held and the next click tries to attach it.
    /// </summary>
    public int _mode;

    public BlockClass[] _blockClassPass;
    public TechClass[] _techClassPass;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) { CloseConstructor(); }
        if(Input.GetKeyDown(KeyCode.F)) { Rotation(); }

        // Each frame the held part closes a share of its distance to the cursor, deltaTime times
        // 15, about a quarter at 60 frames a second; blocks chase the snapped cell centre, wheels
        // the free cursor point.
        if(_currentObj) { _currentObj.transform.position = Vector3.Lerp(_currentObj.transform.position, cursorVec(0), Time.deltaTime * 15); }
        if(_currentWheel) { _currentWheel.transform.position = Vector3.Lerp(_currentWheel.transform.position, cursorVec(1), Time.deltaTime * 15); }
    }

    Vector2 cursorVec(int mode)
    {
        switch(mode)
        {
            // Rounds to the nearest whole unit and adds 0.5 to give the centre of a unit cell: a
            // cursor at (3.4, -1.6) gives (3.5, -1.5).
            case 0: return new Vector2(Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).x) + 0.5f, Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).y) + 0.5f);
            case 1: return new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        }

        return Vector2.zero;
    }

    public void Activation()
    {
        // Does nothing while the constructor is closed, that is while the component is disabled.
        if(enabled == false) { return; }

        switch(_mode)
        {
            case 0:
                if(_currentObj == null)
                {
                    // Picks the collider under the cursor; only something tagged Block or named
                    // Wheel is taken.
                    RaycastHit2D _hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward);
                    if(_hit)
                    {
                        if(_hit.transform.tag == "Block")
                        {
                            _currentObj = _hit.collider.gameObject;
                            checkDelete(_currentObj);

                            // Made static so physics does not move it while it follows the cursor;
                            // CloseConstructor makes it dynamic again if it is still held.
                            _currentObj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                            _currentObj.transform.rotation = Quaternion.identity;
                        }
                        else if(_hit.transform.name == "Wheel")
                        {
                            // _mode is switched before checkDelete so that the wheel branch of
                            // checkDelete runs.
                            _mode = 1;
                            _currentWheel = _hit.collider.gameObject;
                            checkDelete(_currentWheel);

                            _currentWheel.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                            // With its collider off, the held wheel no longer catches the
                            // placement raycast, which must reach the block beneath it.
                            _currentWheel.GetComponent<CircleCollider2D>().enabled = false;
                            _currentWheel.transform.rotation = Quaternion.identity;
                        }

                        return;
                    }
                }
                else
                {
                    // A held block goes down only if its cell lies inside the build area and the
                    // terrain has no block there.
                    if(checkBorder(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && CheckTerrain(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                    {
                        // The first block skips the occupancy check; later ones are refused on a
                        // cell already in _detailVec.
                        if(_haveBase == false)
                        {
                            SetDetail();
                            _haveBase = !_haveBase;
                        }
                        else if(checkDetail(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                        {
                            SetDetail();
                        }
                    }
                }
                break;
            case 1:
                if(checkBorder(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    RaycastHit2D _hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward);
                    if(_hit)
                    {
                        // A wheel attaches only over a block parented to an object named
                        // Constructor; anywhere else the click is ignored and the wheel stays
                        // held.
                        if(_hit.transform.tag == "Block" && _hit.transform.parent != null && _hit.transform.parent.name == "Constructor")
                        {
                            SetWheel();
                        }
                    }
                }
                break;
        }
    }

    public void OpenConstructor(GameObject hammer)
    {
        // Input is taken from the normal cursor and level manager until CloseConstructor turns
        // them back on.
        _cursor.enabled = false;
        _levelManager.enabled = false;

        _hammer = hammer;
        _hammer.SetActive(false);

        enabled = true;
        // The custom cursor's hotspot is its top left corner.
        UnityEngine.Cursor.SetCursor(_cursorTexture, Vector2.zero, CursorMode.Auto);
    }

    public void CloseConstructor()
    {
        if(enabled == false) { return; }

        // The ship is built before anything is restored; with fewer than two placed blocks nothing
        // is built and the parts stay in the lists.
        CreateShip();

        _cursor.enabled = true;
        _levelManager.enabled = true;

        _hammer.SetActive(true);

        enabled = false;
        UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        // A part still in hand is dropped where it is and handed back to physics.
        if(_currentObj) 
        {
            _currentObj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            _currentObj = null;
        }
        if(_currentWheel)
        {
            _currentWheel.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            _currentWheel.GetComponent<CircleCollider2D>().enabled = true;
            _currentWheel = null;
            _mode = 0;
        }
    }

    bool checkBorder(Vector2 _vec)
    {
        // Tests the rounded cell centre against the area: with this object at (0, 0) and _xMax 5,
        // a point at x 4.6 rounds to 5, its centre 5.5 exceeds 5, so it is out.
        if(Mathf.RoundToInt(_vec.x) + 0.5f >= transform.position.x && Mathf.RoundToInt(_vec.x) + 0.5f <= _xMax && Mathf.RoundToInt(_vec.y) + 0.5f >= transform.position.y && Mathf.RoundToInt(_vec.y) + 0.5f <= _yMax) { return true; }
        return false;
    }

    bool checkDetail(Vector2 _vec)
    {
        // The Vector2Int converts to Vector2 for comparison with the stored cells; a match means
        // the cell is taken and placement is refused.
        if(_detailVec.Contains(new Vector2Int(Mathf.RoundToInt(_vec.x), Mathf.RoundToInt(_vec.y)))) { return false; }
        return true;
    }

    bool CheckTerrain(Vector2 _vec)
    {
        // The cell is free only when the terrain returns no block for it.
        if(_terrain.CheckBlock(Mathf.RoundToInt(_vec.x), Mathf.RoundToInt(_vec.y)) != null) { return false; }
        return true;
    }

    void SetDetail()
    {
        // Snaps to the cell centre computed from the cursor itself, not to the lerped position,
        // which may still be on its way.
        _currentObj.transform.position = new Vector2(Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).x) + 0.5f, Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).y) + 0.5f);
        // Parenting under this object marks the block as placed, which the wheel test in
        // Activation and the wheel branch of checkDelete rely on.
        _currentObj.transform.parent = transform;

        _detail.Add(_currentObj);
        // Stores the integer cell by taking 0.5 off the centre.
        _detailVec.Add(new Vector2(_currentObj.transform.position.x - 0.5f, _currentObj.transform.position.y - 0.5f));
        _currentObj = null;
    }

    void SetWheel()
    {
        // Wheels are not snapped; they stay at the exact cursor point.
        _currentWheel.transform.position = cursorVec(1);
        _currentWheel.GetComponent<CircleCollider2D>().enabled = true;
        _currentWheel.transform.parent = transform;

        _wheelDetail.Add(_currentWheel);
        _wheelDetailVec.Add(_currentWheel.transform.position);
        _currentWheel = null;

        _mode = 0;
    }

    void checkDelete(GameObject _obj)
    {
        switch(_mode)
        {
            case 0:
                if(_detail.Contains(_obj))
                {
                    // The cell is found by the block's own index, not by its position, which may
                    // be off by float error once parented. _detailVec goes first, while the
                    // index still holds.
                    _detailVec.RemoveAt(_detail.IndexOf(_obj));
                    _detail.Remove(_obj);
                    _obj.transform.parent = null;

                    // Lifting the last block flips _haveBase so the next block counts as a new
                    // base.
                    if(_detail.Count == 0) { _haveBase = !_haveBase; }
                }
                break;
            case 1:
                if(_obj.transform.parent != null && _obj.transform.parent.name == "Constructor")
                {
                    // Wheels are found by their own index, as blocks are.
                    _wheelDetailVec.RemoveAt(_wheelDetail.IndexOf(_obj));
                    _wheelDetail.Remove(_obj);
                    _obj.transform.parent = null;
                }
                break;
        }
    }

    void CreateShip()
    {
        // A ship needs at least two blocks.
        if(_detail.Count >= 2)
        {
            GameObject _ship = new GameObject();
            // The ship's origin sits on the first block's centre, so with whole-unit spacing every
            // block's local position is a whole offset: a block at (5.5, 2.5) over a base at (3.5,
            // 2.5) is stored as (2, 0), the form Ship.CheckBlock looks up.
            _ship.transform.position = _detail[0].transform.position;
            _ship.AddComponent<Ship>();

            for(int i = 0; i < _detail.Count; i++)
            {
                // Each block gives up its own body so it moves as part of the single ship body
                // added below.
                Destroy(_detail[i].GetComponent<Rigidbody2D>());
                _detail[i].transform.parent = _ship.transform;
                _detail[i].tag = "Detail";

                _ship.GetComponent<Ship>()._detail.Add(_detail[i]);
                _ship.GetComponent<Ship>()._detailVec.Add(_detail[i].transform.localPosition);
            }

            // Mass is one per part: 4 blocks and 2 wheels give 6.
            _ship.AddComponent<Rigidbody2D>().mass = _detail.Count + _wheelDetail.Count;
            _ship.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;

            for(int i = 0; i < _wheelDetail.Count; i++)
            {
                _wheelDetail[i].transform.parent = _ship.transform;
                // Wheels keep their own bodies and are pinned to the ship body by a hinge so they
                // can turn.
                _wheelDetail[i].AddComponent<HingeJoint2D>().connectedBody = _ship.GetComponent<Rigidbody2D>();
                _wheelDetail[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                _wheelDetail[i].GetComponent<CircleCollider2D>().enabled = true;
                _wheelDetail[i].tag = "Detail";

                _ship.GetComponent<Ship>()._wheelDetail.Add(_wheelDetail[i].GetComponent<Rigidbody2D>());
                _ship.GetComponent<Ship>()._wheelDetailVec.Add(_wheelDetail[i].transform.localPosition);
            }

            _ship.name = "Ship";
            // Runs once every part is recorded, since block setup such as Engine.Settings looks up
            // neighbours through the ship.
            _ship.GetComponent<Ship>().Settings();

            // Fresh lists keep the ship's parts out of any later build.
            _detail = new List<GameObject>();
            _detailVec = new List<Vector2>();
            _wheelDetail = new List<GameObject>();
            _wheelDetailVec = new List<Vector2>();

            _haveBase = !_haveBase;
        }
    }

    public void Rotation()
    {
        // Turns the held block 90 degrees clockwise; picking it up again resets it upright.
        if(_currentObj) { _currentObj.transform.Rotate(0, 0, -90, Space.Self); }
    }
}
