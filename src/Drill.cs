/*
 * Breaks a block next to the drill point when an engine fires it, passing the first nearby
 * collider whose name matches a breakable block type to the shared BlockManager.
 */
using UnityEngine;

public class Drill : MonoBehaviour
{
    public BlockManager _blockManager;

    public BlockClass[] _canBreak;
    public Transform _point;

    public AudioClip _drillSound;

    void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();    
    }

    public void Activation()
    {
        // Searches a circle of radius 0.5 around the point; at most one block breaks per call.
        Collider2D[] _hit = Physics2D.OverlapCircleAll(_point.position, 0.5f);

        foreach(Collider2D Hit in _hit)
        {
            if(CheckBlock(Hit.name))
            {
                _blockManager.BreakBlock(Hit.gameObject, 5f);
                break;
            }
        }

        // The sound plays even when nothing breaks.
        GetComponent<AudioSource>().PlayOneShot(_drillSound);
    }

    bool CheckBlock(string _name)
    {
        foreach(BlockClass _block in _canBreak)
        {
            if(_block.name == _name) { return true; }
        }

        return false;
    }
}
