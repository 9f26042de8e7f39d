/*
 * Spawns the _resource prefab at the index of the name in _resourceName, at the given point. An
 * unknown name gives index -1 and throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public List<GameObject> _resource = new List<GameObject>();

    public string[] _resourceName;

    
    public void CreateResource(string _name, Vector2 _vecPos)
    {
        GameObject _obj = Instantiate(_resource[System.Array.IndexOf(_resourceName, _name)]);
        _obj.transform.position = _vecPos;
        _obj.name = _name;
    }
}
