/*
 * Holds up to ten identical craftable items. An empty box takes the first item that has a Crafting
 * component, then only items with the same name, and Open hands them back one at a time just above
 * the box. mode holds the state: 0 is empty, 1 is filling and 2 is full. The collision switch has
 * no case for 2, so a full box ignores further items. Packaging sets the contents directly, and
 * checkBox compares them exactly.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    ItemManager _manager;
    public int mode;
    public string _currentProduct;
    public int _lot;
    public ItemClass _item;
    public AudioClip _put;
    private void Start()
    {
        _manager = GameObject.Find("Manager").GetComponent<ItemManager>();
    }
    public void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Item" && other.gameObject.GetComponent<Crafting>())
        {
            switch (mode)
            {
                case 0:
                    _currentProduct = other.gameObject.name;
                    _lot++;
                    mode = 1;
                    Destroy(other.gameObject);
                    gameObject.GetComponent<AudioSource>().PlayOneShot(_put);
                    break;
                case 1:
                    if(other.gameObject.name == _currentProduct)
                    {
                        _lot++;
                        // The tenth matching item fills the box: _lot becomes 10 and mode becomes
                        // 2. One Open then brings it back to 9 and mode 1.
                        if(_lot == 10)
                        {
                            mode = 2;
                        }
                        Destroy(other.gameObject);
                        gameObject.GetComponent<AudioSource>().PlayOneShot(_put);
                    }
                    break;
            }
        }
    }
    public void Packaging(string _name,int lot)
    {
        _currentProduct = _name;
        _lot = lot;
        mode = 1;
    }
    public bool checkBox(string nameProduct,int lot)
    {
        // Both the name and the count must match, so a box holding 9 fails a check for 10.
        if (nameProduct == _currentProduct && lot == _lot)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void Open()
    {
        if(_lot > 0)
        {
            _manager.CreateItem(_currentProduct).transform.position = new Vector2(transform.position.x, transform.position.y + 1);
            _lot--;
            // Once empty, the box takes any product again; below ten, more of its own.
            if(_lot == 0)
            {
                mode = 0;
            }
            else
            {
                mode = 1;
            }
        }
    }
}
