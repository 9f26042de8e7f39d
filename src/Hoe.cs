/*
 * Tills ground with a hoe. A fast hit on a Dirt or Grass block turns it into a bed if it is not
 * yet Fertilized and no block sits in the cell above. The block gets a Fertilized component and
 * the bed sprite, a sound plays, and the hoe is shelved on that block through Holder.
 */
using UnityEngine;

public class Hoe : MonoBehaviour
{         
    public Sprite _bed;
    private TerrainGenerator _terrain;
    public AudioClip _hoe;
    private void Start()
    {
        _terrain=GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only hits faster than 16 units per second count; a hoe shelved on the bed it tilled has
        // no body and tills no more.
        if(GetComponent<Rigidbody2D>()&&GetComponent<Rigidbody2D>().velocity.magnitude>16)
        {
            if(other.tag=="Ground")
            {
               if(other.name=="Dirt"||other.name=="Grass")
                {
                    
                    if(other.GetComponent<Fertilized>())
                    {
                        return;
                    }
                    // Checks the cell above: a block at (4.5, 2.5) checks cell (4, 3).
                    if(_terrain.CheckBlock(Mathf.RoundToInt(other.transform.position.x-0.5f),Mathf.RoundToInt(other.transform.position.y-0.5f+1)))
                    {
                        return;
                    }
                    other.gameObject.AddComponent<Fertilized>();
                    other.gameObject.GetComponent<SpriteRenderer>().sprite=_bed;
                    gameObject.AddComponent<Holder>().Settings(other.gameObject);
                     GetComponent<AudioSource>().PlayOneShot(_hoe);
                }
            }
        }
    }
}
