/*
 * Accepts only objects named Uran, holding nothing itself.
 */
using UnityEngine;

public class Nuclear : MonoBehaviour
{
    public bool Put(GameObject _item)
    {
        if(_item.name == "Uran") { return true; }
        return false;
    }
}
