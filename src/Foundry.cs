/*
 * Fills a mould from a pot held against it and turns the full mould into a detail object. While a
 * collider named Pot is in the trigger, a polling coroutine asks the pot for one unit of matching
 * liquid and spawns a liquid clone for each unit taken. Put raises the fill level by 0.01 per
 * call. At full level a detail is created, and it is either released at once or, when heating is
 * on, faded in by repeated Cooking calls before the mould empties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Foundry : MonoBehaviour
{
    public Transform _water;
    public GameObject _liquid;
    public GameObject _detail;
    public GameObject _currentDetail;
    public Transform _point;
    bool _full;
    /// <summary>
    /// Counts units taken from pots; PotTaker stops at 100, which matches the 100 steps of 0.01
    /// that Put needs to reach full level.
    /// </summary>
    public int _container;
    /// <summary>
    /// When set, a finished detail starts invisible and the mould is emptied by Cooking rather than
    /// by Put.
    /// </summary>
    public bool _isHotting;
    /// <summary>
    /// Liquid name a pot must hold for its Keep to succeed.
    /// </summary>
    public string _passName;
    [Header("Blocks")]
    public int _melting;
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "Pot")
        {   
            // Stopping first ensures only one poller runs at a time.
            StopAllCoroutines();
            StartCoroutine(PotTaker(true));
        }    
    }
    public void OnTriggerExit2D(Collider2D other)
    {
        // Any collider leaving, not only the pot, stops polling.
        StopAllCoroutines();
    }
    IEnumerator PotTaker(bool _check)
    {
        while(_check)
        {
            // The wait comes first, so the first unit is taken 0.05 seconds after contact, and
            // intake is at most 20 units a second.
            yield return new WaitForSeconds(0.05f);
            // A box with 0.15 sides around _point, rotated with the mould, so the pot must reach
            // that spot and not just the trigger.
            Collider2D[] _find = Physics2D.OverlapBoxAll(new Vector2(_point.position.x,_point.position.y),Vector2.one*0.15f,transform.eulerAngles.z);
            foreach(Collider2D _option in _find)
            {
                // A mould carrying a Shelf component never takes liquid.
                if(_option.name=="Pot"&&_container<100&&!GetComponent<Shelf>())
                {
                    if(_option.GetComponent<Pot>().Keep(_passName))
                    {   
                        // Only the first unit of a fill sets _melting, so later units leave it
                        // unchanged.
                        if(_container==0)
                        {
                            _melting = _option.GetComponent<Pot>()._index;
                        }
                        GameObject _currentLiquid = Instantiate(_liquid);
                        _currentLiquid.transform.position = _liquid.transform.position;
                        _currentLiquid.transform.parent = transform;
                        _currentLiquid.SetActive(true);
                        _container++;
                        // The break limits intake to one unit per pass, even if several pot
                        // colliders overlap the box.
                        break;
                    }
                    else
                    {
                        // A refusal (wrong liquid, or a pot not in mode 2 or 4) ends the coroutine
                        // after this pass.
                        _check=false;
                    }
                }
            }
            if(_find==null)
            {
                _check=false;
            }
        }
    }
    public void Put()
    {
        // Rounding to two decimals keeps the level on exact hundredths, so after 100 calls 0.99 +
        // 0.01 rounds to exactly 1 and the equality test holds.
        _water.localScale = new Vector2(_water.localScale.x,(float)System.Math.Round(_water.localScale.y+0.01f,2));
        if(_water.localScale.y==1)
        {
            CreateDetail();
            // Without heating, the level and count reset at once so the mould can refill; with
            // heating they stay until Cooking finishes.
            if(!_isHotting)
            {
                _water.localScale = new Vector2(_water.localScale.x,0);
                _container=0;
            }
        }
    }
    void CreateDetail()
    {
        GameObject _currentObject = Instantiate(_detail);
        _currentObject.transform.position = _detail.transform.position;
        _currentObject.transform.rotation = _detail.transform.rotation;
        _currentObject.transform.parent=gameObject.transform;
        _currentObject.name=_detail.name;
        _currentObject.SetActive(true);
        // The detail is parented to this mould and given a Holder set up with it.
        _currentObject.AddComponent<Holder>().Settings(gameObject);
        _currentDetail = _currentObject;
        // Cooking later tags a heated detail Shelf once it is fully visible.
        _currentDetail.tag="Untagged";
        _currentDetail.GetComponent<SpriteRenderer>().sortingOrder=1;
        if(_currentDetail.GetComponent<Hot>())
        {
            // Passes on the melt value captured from the pot's first unit.
            _currentDetail.GetComponent<Hot>()._index = _melting;
        }
        if(_isHotting)
        {   
            Color _colorDetail = _currentDetail.GetComponent<SpriteRenderer>().color;
            // Heated details start fully transparent and only appear through Cooking.
            _colorDetail.a = 0;
            _currentDetail.GetComponent<SpriteRenderer>().color=_colorDetail;
        }
    }
    public void Cooking()
    {
        // Needs a full mould whose last unit has arrived, so that CreateDetail has set _currentDetail.
        if(_isHotting&&_container==100&&_currentDetail)
        {
            Color _colorDetail = _currentDetail.GetComponent<SpriteRenderer>().color;
            // Ten calls take alpha from 0 to 1, and the clamp makes the last step land on exactly
            // 1 despite float drift.
            _colorDetail.a +=0.1f;
            _colorDetail.a = Mathf.Clamp(_colorDetail.a,0,1);
            _currentDetail.GetComponent<SpriteRenderer>().color=_colorDetail;
            if(_colorDetail.a==1)
            {
                // Resetting the count and level lets a new fill start, and clearing _currentDetail
                // stops later Cooking calls from touching the released detail.
                _container=0;
                _water.localScale = new Vector2(_water.localScale.x,0);
                _currentDetail.tag = "Shelf";
                _currentDetail=null;
            }
        }
    }
}
