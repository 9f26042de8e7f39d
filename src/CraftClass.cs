/*
 * A data asset for one crafting recipe; Craft builds its result. Mode 0 makes a physical block
 * from _block's sprite and name, with the Block tag. Mode 1 instantiates _item rotated to _angle
 * and adds _index/400 to its Hot component if it has one. Any other mode returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "newcraftclass", menuName = "CraftClass")]
public class CraftClass : ScriptableObject
{
    public List<string> _currentCraft;
    public int _angle;
    public bool _isHammer;
    public bool _isTable;

    [Header("Drop")]
    public int _mode;
    public BlockClass _block;
    public GameObject _item;
    public AudioClip _craft;
    public Material _material;

    public GameObject Craft(float _index) {
        switch (_mode)
        {
            case 0:
                GameObject _obj = new GameObject();
                // At 0.97 the collider is slightly smaller than one unit, leaving a gap between
                // neighbouring blocks.
                _obj.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f;
                _obj.AddComponent<SpriteRenderer>().sprite = _block._tex;
                _obj.GetComponent<SpriteRenderer>().sortingOrder = 1;
                _obj.GetComponent<SpriteRenderer>().material = _material;
                _obj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
                _obj.name = _block.name;
                _obj.tag = "Block";
                return _obj;
            case 1:
                GameObject _o = Instantiate(_item);
                _o.transform.rotation = Quaternion.Euler(0, 0, _angle);
                _o.name = _item.name;
                if (_o.GetComponent<Hot>())
                {
                    // Float division, so for example an _index of 200 adds 0.5 to Hot._index.
                    _o.GetComponent<Hot>()._index += (_index / 400);
                }
                return _o;
        }
        return null;
    }
}
