/*
 * Saws at a small box around _point, rotated with it, and stops at the first collider it can act
 * on. A collider named in _canRepair and tagged "Block" is repaired; otherwise one named in
 * _canBreak is broken, both through BlockManager. The sound plays even when nothing is hit.
 */
using UnityEngine;

public class SawBlock : MonoBehaviour
{
    public BlockManager _blockManager;
    public BlockClass[] _canBreak;
    public BlockClass[] _canRepair;
    public Transform _point;
    public AudioClip _sawSound;

    private void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }

    public void Activation()
    {
        Collider2D[] _coll = Physics2D.OverlapBoxAll(_point.position, new Vector2(0.3f, 0.7f), _point.eulerAngles.z);

        foreach(Collider2D _c in _coll)
        {
            if (CheckBreak(_c.gameObject.name, _canRepair) == true && _c.tag == "Block")
            {
                _blockManager.RepairBlock(_c.gameObject, 2);
                break;
            }
            else if (CheckBreak(_c.gameObject.name, _canBreak) == true)
            {
                _blockManager.BreakBlock(_c.gameObject, 2);
                break;
            }
        }

        GetComponent<AudioSource>().PlayOneShot(_sawSound);
    }

    /// <summary>
    /// Compares a scene object's name exactly with each BlockClass asset name.
    /// </summary>
    private bool CheckBreak(string _name, BlockClass[] _blocks)
    {
        foreach(BlockClass _block in _blocks)
        {
            if (_block.name == _name)
            {
                return true;
            }
        }

        return false;
    }
}
