/*
 * Pins an item to this object: CreateShelf makes it static, draws it behind other sprites and
 * parents it here. KeepItem undoes this, opens a Pizza and removes this Shelf.
 */
using UnityEngine;

public class Shelf : MonoBehaviour
{
    public GameObject _item;
    

    public void CreateShelf(GameObject item)
    {
        _item = item;        
        _item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        _item.GetComponent<SpriteRenderer>().sortingOrder = -1;     
        _item.transform.parent = transform;
    }

    public void KeepItem()
    {
        CheckItem();
        _item.transform.parent = null;
        // Destroy is deferred, so the lines below still run.
        Destroy(GetComponent<Shelf>());
        _item.GetComponent<SpriteRenderer>().sortingOrder = 1;
        _item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;       
    }

    private void CheckItem()
    {     
        if(_item.GetComponent<Pizza>())
        {
            _item.GetComponent<Pizza>().OpenPizza();
        }      
    }    
}
