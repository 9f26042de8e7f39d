/*
 * Stores up to 100 units of one item kind as a name and a count; Put accepts only "Item"-tagged
 * objects of that name, and Keep removes one unit and returns the name, or null when empty.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
    public string _currentItem;
    public int _sum;

    public bool Put(GameObject _item)
    {
        if (_item.tag == "Item")
        {
            // An empty chest adopts the new item's name, so a chest emptied by Keep can change
            // kind.
            if (_sum == 0)
            {
                _sum += 1;
                _currentItem = _item.name;
                return true;
            }

            if (_sum < 100)
            {
                if (_item.name == _currentItem)
                {
                    _sum += 1;
                    return true;
                }
            }
        } 

        return false;
    }

    public string Keep()
    {
        if (_sum > 0)
        {
            _sum -= 1;
            return _currentItem;
        }
        else
        {
            return null;
        }
    }
}
