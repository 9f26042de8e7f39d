/*
 * When a thrown axe hits something faster than 10, it repairs or breaks that block. It finds the
 * block by object name in two BlockClass lists and hands the work to the BlockManager it looks up
 * on the Manager object in Start.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
    public Rigidbody2D rb;
    public int _hp = 100;
    public BlockManager _blockManager;
    public BlockClass[] _canBreak, _canRepair;
    void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(rb.velocity.magnitude > 10)
        {
            // Repair is checked first and also needs the Block tag. A name in both lists therefore
            // repairs tagged objects and breaks untagged ones, and in either case the axe stops
            // dead.
            if (CheckBreak(other.gameObject.name, _canRepair) && other.tag == "Block")
            {
                _blockManager.RepairBlock(other.gameObject, 2f);
                rb.velocity = Vector2.zero;
            }
            else if (CheckBreak(other.gameObject.name, _canBreak))
            {
                _blockManager.BreakBlock(other.gameObject, 2f);
                rb.velocity = Vector2.zero;
            }
        }
    }
    /// <summary>
    /// Matches by exact asset name, and an empty array gives false.
    /// </summary>
    bool CheckBreak(string _name, BlockClass[] _blocks) {
        foreach (var _b in _blocks)
        {
            if (_b.name == _name)
            {
                return true;
            }
        }
        return false;
    }
}
