/*
 * Parks an object on a shelf and later takes it back. Settings records the mass and tag, removes
 * the Rigidbody2D, parents the object to the shelf, draws it behind and retags it Shelf. Keep
 * needs Settings to have run first for its Manager lookup. It restores a body with that mass, the
 * saved tag and parenting under Manager, opens any Pizza, and removes the Holder.
 */
using UnityEngine;

public class Holder : MonoBehaviour
{
    public float _mass;
    public string _currentTag;
    public GameObject _manager;    
    public void Settings(GameObject _shelf)
    {
        _manager=GameObject.Find("Manager");
        _mass=GetComponent<Rigidbody2D>().mass;
        Destroy(GetComponent<Rigidbody2D>());
        _currentTag=tag;
        transform.parent=_shelf.transform;
        GetComponent<SpriteRenderer>().sortingOrder=-1;
        tag="Shelf";
    }
    public void Keep()
    {
        CheckItem();
        transform.parent=_manager.transform;
        gameObject.AddComponent<Rigidbody2D>().mass=_mass;
        gameObject.GetComponent<Rigidbody2D>().interpolation=RigidbodyInterpolation2D.Interpolate;
        tag=_currentTag;
        GetComponent<SpriteRenderer>().sortingOrder=1;
        Destroy(this);
    }
    private void CheckItem()
    {
        if(GetComponent<Pizza>())
        {
            GetComponent<Pizza>().OpenPizza();
        }
    }
}
