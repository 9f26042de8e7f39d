/*
 * A data asset describing one block type: its look, generation values, drop, gift, repair, melting
 * and break sound. Block() builds an object from the Repair fields. Mode 0 makes a physical block
 * using _block's sprite and name with the Block tag. Mode 1 instantiates the TechClass prefab, and
 * any other mode returns null.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newblockclass", menuName = "BlockClass")]
public class BlockClass : ScriptableObject
{
    public Material _material;
    public Sprite _tex;
    public Color _color;
    public float _freq;
    public int _height;
    public Texture2D _currentTex;
    public float _surfaceValue;

    [Header("Drop")]
    public ItemClass _drop;
    public int _numDrop;
    public float _damage;

    [Header("Gift")]
    public ItemClass _gift;
    public int _lot;
    public int _random;


    [Header("Repair")]
    public int _mode;
    public BlockClass _block;
    public TechClass _techBlock;


    [Header("Melting")]
    public int _index;
    public Color _meltColor;
    public string _meltName;


    [Header("Audio")]
    public AudioClip _break;
    public GameObject Block() {
        switch (_mode)
        {
            case 0:
                GameObject _obj = new GameObject();
                // At 0.97 the collider is slightly smaller than one unit, leaving a small gap
                // between neighbouring blocks.
                _obj.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f;
                _obj.AddComponent<SpriteRenderer>().sprite = _block._tex;
                _obj.GetComponent<SpriteRenderer>().sortingOrder = 1;
                // The material comes from this asset, while the sprite and name come from _block.
                _obj.GetComponent<SpriteRenderer>().material = _material;
                _obj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
                _obj.name = _block.name;
                _obj.tag = "Block";
                return _obj;
            case 1:
                GameObject _t = Instantiate(_techBlock._techBlock);
                _t.name = _techBlock._techBlock.name;
                return _t;
        }
        return null;
    }
}
