/*
 * A thrown shovel that reacts to fast trigger hits. It pins itself to trunks or details, breaks
 * blocks listed in _canBreak at a cost of one _hp each, or sticks into ground. While it is stuck
 * in ground, Update watches the joint and the block and frees the shovel when either is gone.
 */
using UnityEngine;

public class Shovel : MonoBehaviour
{
    public int _hp = 100;
    public BlockManager _blockManager;
    public BlockClass[] _canBreak;
    
    private GameObject _currentBlock;
    
    void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }
    void Update() {
        // Runs only while stuck in ground. Once the joint breaks or the block is no longer Ground,
        // the joint is removed and Update switches off; a destroyed block is no longer Ground.
        if (GetComponent<FixedJoint2D>() == false || !_currentBlock || _currentBlock.tag != "Ground") 
        {
            Destroy(GetComponent<FixedJoint2D>());
            enabled = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D other) 
    {
        // Hits at speed 10 or below do nothing.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > 10) 
        {
            if (other.tag == "Tree" || other.tag == "Detail") 
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // The joint goes on the hit object's parent and holds the shovel to it until a
                // force of 300 breaks it.
                FixedJoint2D _joint = other.transform.parent.gameObject.AddComponent<FixedJoint2D>();
                _joint.connectedBody = GetComponent<Rigidbody2D>();
                _joint.breakForce = 300;
            }
            else 
            {
                if (CheckBlock(other.gameObject.name))
                {
                    _blockManager.BreakBlock(other.gameObject, 1);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    _hp--;
                    if (_hp <= 0)
                    {
                        Destroy(gameObject);
                    }
                }
                else if (other.tag == "Ground")
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    // A joint with no connected body pins the shovel to the world, and Update is
                    // enabled to watch it.
                    gameObject.AddComponent<FixedJoint2D>().breakForce = 400;
                    _currentBlock = other.gameObject;
                    enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// Matches by name against the BlockClass assets, so an empty array matches nothing.
    /// </summary>
    private bool CheckBlock(string _name) 
    {
        foreach (BlockClass block in _canBreak)
        {
            if (block.name == _name)
            {
                return true;
            }
        }
        return false;
    }
}
