/*
 * Holds a built ship's parts, filled by the constructor, and answers grid lookups for them.
 * Settings lets Dropper, Lever, Engine and Fan blocks set themselves up once all parts are in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ship : MonoBehaviour
{
    public List<GameObject> _detail = new List<GameObject>();
    public List<Vector2> _detailVec = new List<Vector2>();

    public List<Rigidbody2D> _wheelDetail = new List<Rigidbody2D>();
    public List<Vector2> _wheelDetailVec = new List<Vector2>();

    public void Settings()
    {
        foreach(GameObject _block in _detail)
        {
            switch(_block.name)
            {
                case "Dropper": _block.GetComponent<Dropper>().Settings(); break;
                case "Lever": _block.GetComponent<Lever>().Settings(); break;
                case "Engine": _block.GetComponent<Engine>().Settings(); break;
                case "Fan": _block.GetComponent<Fan>().Settings(); break;
            }
        }
    }

    public GameObject CheckBlock(int x, int y)
    {
        // Finds a block by whole local cell; it matches because block local positions are whole
        // offsets from the first block, such as (2, 0).
        if(_detailVec.Contains(new Vector2Int(x, y)))
        {
            return _detail[_detailVec.IndexOf(new Vector2(x, y))];
        }

        return null;
    }
}
