using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A falling piece of a tree: the logs cut off by Tree.Rubka, moving as one body.
/// </summary>
public class Trunk : MonoBehaviour
{
    public List<GameObject> _detail = new List<GameObject>();

    public void detailInclude(GameObject _block)
    {
        _detail.Add(_block);
    }

    public void detailDelete(GameObject _block)
    {
        _detail.Remove(_block);
        Destroy(_block);
        if (_detail.Count == 0)
        {
            Destroy(gameObject);
        }
    }
}
