/*
 * Breaks or repairs a block that a fast-moving tool touches and then stops the tool; the
 * BlockManager comes from the "Manager" object at start.
 */
using UnityEngine;


public class BreakTool : MonoBehaviour
{
    public int _hp = 40;
    public Rigidbody2D rb;
    
    public BlockManager _blockManager;
    public BlockClass[] _canBreak;
    public BlockClass[] _canRepair;

    private void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only contacts above 10 units per second count.
        if(rb.velocity.magnitude>10f){

            // Repair wins when both tables list the name, and only objects tagged "Block" can be
            // repaired.
            if(CheckBreak(other.gameObject.name, _canRepair)&&other.tag=="Block"){
                _blockManager.RepairBlock(other.gameObject, 1);
                rb.velocity = Vector2.zero;
                return;
            }

            if(CheckBreak(other.gameObject.name, _canBreak)){
                _blockManager.BreakBlock(other.gameObject, 1);
                rb.velocity = Vector2.zero;
                return;
            }

        }
    }


    private bool CheckBreak(string _name, BlockClass[] _blocks){
        foreach(BlockClass _block in _blocks){
            if(_block.name == _name){
                return true;
            }
        }
        return false;
    }
}
