/*
 * Passes items into the container under a hopper, only while it is turned to about 90 degrees.
 * Objects entering its trigger go to a Chest or NuclearBlock below and are destroyed when
 * accepted; Put instead tops up a Tank there.
 */
using UnityEngine;

public class Hopper : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(checkAngle() == false) { return; }

        // Looks in a circle of radius 0.3 one unit under the hopper's centre.
        Collider2D[] _hit = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y - 1), 0.3f);
        foreach(Collider2D _Hit in _hit)
        {
            switch(_Hit.name)
            {
                case "Chest":
                    if(_Hit.GetComponent<Chest>().Put(other.gameObject)) { Destroy(other.gameObject); }
                    break;
                case "NuclearBlock": 
                    if(_Hit.GetComponent<Nuclear>().Put(other.gameObject)) { Destroy(other.gameObject); }
                    break;
            } 
        }
    }

    public void Put()
    {
        if(checkAngle() == false) { return; }

        Collider2D[] _hit = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y - 1), 0.3f);
        foreach(Collider2D _Hit in _hit)
        {
            if(_Hit.GetComponent<Tank>())
            {
                _Hit.GetComponent<Tank>().Put();
                return;
            }
        } 
    }

    bool checkAngle()
    {
        // localEulerAngles.z lies in 0 to 360, so only turns strictly between 80 and 100 pass; 270
        // does not.
        if(transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 100) { return true; }
        return false;
    }
}
