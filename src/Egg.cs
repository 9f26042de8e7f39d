/*
 * Breaks a throwable item when it enters a trigger faster than _breakSpeed. It spawns the _par
 * effect and, if a Pot lies below, adds _thisName to it as a component or a liquid.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
    
    public LayerMask _layerDevice;
    public Color _color;
    public int _breakSpeed;
    public string _thisName;
    public GameObject _par;
    public bool _infinity;
    public bool _liquid;
    //Разбился
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (GetComponent<Rigidbody2D>().velocity.magnitude > _breakSpeed) 
        {
            OpenEgg();
        }
    }

    void checkPot() 
    {
        // Looks up to 5 units straight down on _layerDevice only, and the hit object must be named
        // exactly "Pot".
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 5, _layerDevice);
        if (hit && hit.transform.name == "Pot") 
        {
            if (_liquid == false)
            {
                hit.transform.GetComponent<Pot>().PutComponent(_thisName);
            }
            else 
            {
                hit.transform.GetComponent<Pot>().PutLiquid(_thisName);
            }
        }
    }

    //Разбить яйцо
    public void OpenEgg() 
    {
        checkPot();
        Instantiate(_par).transform.position = transform.position;
        // _infinity keeps the item after it breaks.
        if(_infinity == false) 
        {
            Destroy(gameObject);
        }

    }
}
