/*
 * An explosive charge. Activation arms it once and shows the fuse effect; five seconds later,
 * objects within radius are broken, hurt, pushed or set off by type, and then the charge object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class Tnt : MonoBehaviour
{
    public TerrainGenerator terrain;
    public GameObject _tnt;
    public GameObject _par;
    [SerializeField]private float radius;
    [SerializeField]private float power;
    public BlockManager _blockManager;
    public GameObject _boom;

    void Awake()
    {
        terrain = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }

    public bool Activation() 
    {
        // enabled doubles as the armed flag, so repeat calls return false and chained charges
        // cannot restart each other.
        if (enabled == true)
        {
            enabled = false;
            _par.SetActive(true);
            StartCoroutine(Activate());
            return true;
        }
        return false;
    }

    IEnumerator Activate() 
    {
        yield return new WaitForSeconds(5);
        Collider2D[] all = Physics2D.OverlapCircleAll(_tnt.transform.position, radius);
        foreach(Collider2D col in all) 
        {
            // Ground objects whose parent is named Tree are skipped.
            if (col.tag == "Ground" && col.transform.parent.name != "Tree")
            {
                // Damage is a random float from 0 to power, drawn per object.
                _blockManager.BreakBlock(col.gameObject, Random.Range(0, power));
            }
            if (col.tag == "Block")
            {
                _blockManager.BreakBlock(col.gameObject, Random.Range(0, power));
            }
            if (col.GetComponent<Slavik>()) 
            {
                 col.GetComponent<Slavik>().Attack(300);
            }
            if (col.GetComponent<Rigidbody2D>()) 
            {
                col.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-50, 50), 100));
            }
            if (col.name == "TntRope") 
            {
               col.GetComponent<Tnt>().Activation();
            }
        }
        // Detached first so the effects outlive the destroyed charge.
        _par.transform.parent = null;
        _boom.transform.parent = null;
        _boom.SetActive(true);
        Destroy(_tnt);
    }
}
