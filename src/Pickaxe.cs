/*
 * A pickaxe that acts only on hits faster than 10. Tree or Detail targets are pinned to the
 * pickaxe by a joint on their parent. Blocks named in _canBreak are broken through BlockManager at
 * a cost of one hp, so the default 100 hp allows 100 breaks. Other Ground makes the pickaxe stick
 * in place, and only then is Update enabled to watch for its release.
 */
using UnityEngine;

public class Pickaxe : MonoBehaviour
{
    public int _hp=100;
    public BlockManager _blockManager;
    public BlockClass[] _canBreak;
    private GameObject _currentBlock;
    private void Start()
    {
        _blockManager=GameObject.Find("Manager").GetComponent<BlockManager>();
        // Stays disabled until the pickaxe sticks in Ground, so Update only runs its check while
        // stuck.
        this.enabled=false;
    }
    private void Update()
    {
        // Releases the stick when the joint has broken or the block stopped being Ground (or is gone).
        if(GetComponent<FixedJoint2D>()==null || !_currentBlock || _currentBlock.tag!="Ground")
        {
            Destroy(GetComponent<FixedJoint2D>());
            this.enabled=false;
        }
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(GetComponent<Rigidbody2D>().velocity.magnitude>10)
        {
            if(other.tag=="Tree"||other.tag=="Detail")
            {
                GetComponent<Rigidbody2D>().velocity=Vector2.zero;
                FixedJoint2D _joint=other.transform.parent.gameObject.AddComponent<FixedJoint2D>();
                _joint.connectedBody=GetComponent<Rigidbody2D>();
                _joint.breakForce=300;
            }
            else if(CheckBlock(other.gameObject.name))
            {
                _blockManager.BreakBlock(other.gameObject,3);
                GetComponent<Rigidbody2D>().velocity=Vector2.zero; 
                _hp--;
                if(_hp<=0)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                if(other.tag=="Ground")
                {
                     GetComponent<Rigidbody2D>().velocity=Vector2.zero;
                // A FixedJoint2D with no connected body pins the pickaxe to its current world spot
                // until a force over 400 breaks it.
                gameObject.AddComponent<FixedJoint2D>().breakForce=400;
                _currentBlock=other.gameObject;
                this.enabled=true;
                }
               
            }
        }
        
    }

       private bool CheckBlock(string _name)
       {
           // Compares the BlockClass asset names against the hit object's name.
           foreach (var _cur in _canBreak)
           {
               if(_cur.name==_name)
               {
                   return true;
               }
           }
           return false;
       }
}
