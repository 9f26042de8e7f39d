/*
 * Melts ores into liquid and casts bars from that liquid. Put loads liquid straight into an empty
 * vessel. Each Waring call either grabs an ore lying in the box while the vessel is empty, or, in
 * mode 1, shrinks that ore by 0.2 and raises the _water gauge by 0.2. When the ore reaches scale
 * 0, Create waits ten seconds and casts a bar for Magma, then refills the gauge to 1 and empties
 * the vessel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarMaker : MonoBehaviour
{
    public ItemClass[] _magmas, _standart;
    public SpriteRenderer _sp;
    public int _index;
    public ItemClass[] _ores;
    public Transform _water;
    private GameObject _currentItem;
    private int _mode;
    public void Waring()
    {
        if (!_sp.enabled)
        {
            // Only the first matching ore is taken. The gauge is set to 0 so that it fills as the
            // ore melts.
            foreach (var _col in Physics2D.OverlapBoxAll(transform.position, new Vector2(0.5f, 0.5f), transform.eulerAngles.z))
            {
                if (CheckItem(_col.gameObject))
                {
                    _water.localScale = new Vector2(_water.localScale.x, 0f);
                    return;
                }
            }
        }
        else if (_mode == 1)
        {
            // Rounding to one decimal lets the == 0 test succeed. An ore at scale 1 reaches 0
            // after five calls while the gauge climbs to 1.
            _currentItem.transform.localScale = new Vector2((float)System.Math.Round(_currentItem.transform.localScale.x - 0.2f,1), (float)System.Math.Round(_currentItem.transform.localScale.y - 0.2f,1));
            _water.localScale = new Vector2(_water.localScale.x, (float)System.Math.Round (_water.localScale.y + 0.2f,1));
            if (_currentItem.transform.localScale.x == 0)
            {
                Destroy(_currentItem);
                // Mode 2 stops further melting steps. Because _sp stays enabled, the empty-vessel
                // branch is also skipped until Create clears it.
                _mode = 2;
                StartCoroutine(Create());
            }
        }
    }
    /// <summary>
    /// This is ignored while the vessel holds liquid. Otherwise it copies color and name from the
    /// given renderer and starts casting at once.
    /// </summary>
    public void Put(SpriteRenderer sp,int index)
    {
        if (!_sp.enabled)
        {
            _sp.color = sp.color;
            _sp.name = sp.name;
            _index = index;
            _sp.enabled = true;
            _mode = 2;
            StartCoroutine(Create());
        }
    }
    IEnumerator Create()
    {
        yield return new WaitForSeconds(10);
        switch (_sp.name)
        {
            case "Magma":
                {
                    foreach (var _brc in _magmas)
                    {
                        // Integer division by 5 turns _index back into a melting level: CheckItem
                        // stores melting 3 as 15, and 15/5 gives 3. The first entry in _magmas at
                        // or below that level is cast, so the array order sets the priority.
                        if(_brc._melting <= _index / 5)
                        {
                            CreateBar(_brc._item);
                            break;
                        }
                    }
                    break;
                }
        }
        // This runs for every liquid name, so any name other than Magma just clears the vessel
        // without making a bar.
        _water.transform.localScale = new Vector2(_water.transform.localScale.x, 1);
        _sp.enabled = false;
    }
    void CreateBar(GameObject _bar)
    {
        GameObject _obj = Instantiate(_bar);
        _obj.transform.position = transform.position;
        // The bar is turned 180 degrees from the maker and held to it by a Holder.
        _obj.transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + 180);
        _obj.name = _bar.name;
        _obj.AddComponent<Holder>().Settings(gameObject);
    }
    bool CheckItem(GameObject _item)
    {
        foreach (var _ore in _ores)
        {
            if (_ore.name == _item.name)
            {
                _sp.color = _ore._waterColor;
                _sp.name = _ore._waterName;
                // Stored as five times the melting level, which Create divides back by 5.
                _index = (_ore._melting * 5);
                _sp.enabled = true;
                _currentItem = _item;
                // Removing the body and collider takes the ore out of physics, so it can sit
                // parented at the center while it shrinks.
                Destroy(_currentItem.GetComponent<Rigidbody2D>());
                Destroy(_currentItem.GetComponent<PolygonCollider2D>());
                _currentItem.GetComponent<SpriteRenderer>().sortingOrder = -1;
                _currentItem.transform.position = transform.position;
                _currentItem.transform.parent = transform;
                _mode = 1;
                return true;
            }
        }
        return false;
    }
}
