/*
 * When this object's trigger meets something whose name is in _itemPass, and either body moves
 * faster than 5 units per second, Fire runs. Fire spawns a visible copy of _par, plays the hit
 * sound and scans a 1×1 box at the other object's position.
 */
using UnityEngine;

public class FlintAndSteel : MonoBehaviour
{
    private TerrainGenerator _terrain;
    public GameObject _par;
    public string[] _itemPass;
    public AudioClip _hit;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named "Terrain" with a TerrainGenerator when the scene starts.
        _terrain = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Without its own Rigidbody2D this object never fires.
        if (GetComponent<Rigidbody2D>())
        {
            Rigidbody2D _rb = GetComponent<Rigidbody2D>();
            if (System.Array.IndexOf(_itemPass, other.name) >= 0)
            {
                // Either speed over 5 is enough; when this body is slower, the other object must
                // have a Rigidbody2D.
                if (_rb.velocity.magnitude > 5)
                {
                    Fire(other.transform.position);
                }
                else if (other.GetComponent<Rigidbody2D>().velocity.magnitude > 5)
                {
                    Fire(other.transform.position);
                }
            }
        }
    }
    private void Fire(Vector2 _point)
    {
        GameObject _fire = Instantiate(_par);
        // The effect is placed at this object's position, not at the struck point.
        _fire.transform.position = transform.position;
        _fire.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(_hit);
        // The box is turned by the item's tilt in degrees.
        Collider2D[] _col = Physics2D.OverlapBoxAll(_point, Vector2.one, transform.eulerAngles.z);
        for (int i = 0; i < _col.Length; i++)
        {
            if (_col[i].tag == "Ground")
            {
                // Random.Range(0, 7) returns 0 to 6, so ground has a 1 in 7 chance; the scan stops
                // only if CreateObj returns true.
                if (Random.Range(0, 7) == 1 && _terrain.CreateObj(_col[i].transform.position))
                    break;
            }
            if (_col[i].name == "Furnace")
            {
                _col[i].GetComponent<Furnace>().Activation();
                // A furnace always ends the scan once it is activated.
                break;
            }
            if (_col[i].name == "TntRope")
            {
                // A TNT rope ends the scan only when its Activation returns true.
                if (_col[i].GetComponent<Tnt>().Activation())
                    break;
            }
        }
    }
}
