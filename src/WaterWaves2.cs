/*
 * The first Player-tagged object entering the trigger sets the buoyancy flow to 5, and then the
 * component removes itself so this happens once.
 */
using UnityEngine;

public class WaterWaves2 : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameObject.GetComponent<BuoyancyEffector2D>().flowMagnitude = 5f;
            Destroy(this);
        }
    }
}
