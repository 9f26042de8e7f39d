/*
 * On start, spawns one copy of _stone under the prefab's name, then removes this component so it
 * runs only once.
 */
using UnityEngine;

public class event1 : MonoBehaviour
{
    public GameObject _stone;
    
    void Start()
    {
        Instantiate(_stone).name = _stone.name;
        Destroy(GetComponent<event1>());
    }
}
