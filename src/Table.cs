/*
 * Crafts on a table standing at a local angle strictly between 85 and 95 degrees. Crafting gathers
 * colliders in a 1 by 2 box above the table and tries recipes in order, ticking off each collider
 * name against a copy of the recipe's name list. The first fully covered recipe destroys the
 * matched objects and spawns its result one unit up; objects not in the recipe stay.
 */
using System.Collections.Generic;
using UnityEngine;

public class Table : MonoBehaviour
{
    public CraftClass[] _craft;
    public AudioClip _crafting;
    /// <summary>
    /// The _index of the last matched Hot ingredient, passed to Craft; it resets to 0 for each
    /// recipe.
    /// </summary>
    private float index;

    public void Crafting()
    {
        if (CheckAngle() == true)
            return;

        Collider2D[] _coll = Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y + 1.5f), new Vector2(1, 2), 0);

        for (int i = 0; i < _craft.Length; i++)
        {
            index = 0;
            List<string> _currentCraft = new List<string>();
            foreach (string _c in _craft[i]._currentCraft)
            {
                _currentCraft.Add(_c);
            }

            List<Collider2D> _crafts = new List<Collider2D>();

            for (int o = 0; o < _coll.Length; o++)
            {
                for (int p = 0; p < _currentCraft.Count; p++)
                {
                    if (_currentCraft[p] == _coll[o].name)
                    {
                        if (_coll[o].GetComponent<Hot>())
                        {
                            index = _coll[o].GetComponent<Hot>()._index;
                        }
                        // Removing the matched name makes duplicate names need that many objects:
                        // a recipe of two "Iron" names with one Iron present stays incomplete.
                        _currentCraft.RemoveAt(p);
                        _crafts.Add(_coll[o]);
                        break;
                    }
                }
            }
            
            if (_currentCraft.Count == 0)
            {
                // A Hammer only needs to be in the box; it is consumed only if the recipe also
                // lists it.
                if (_craft[i]._isHammer == false || CheckHammer(_coll) == true)
                {
                    while (_crafts.Count > 0)
                    {
                        Destroy(_crafts[0].gameObject);
                        _crafts.RemoveAt(0);
                    }

                    CreateCraft(i);
                    break;
                }

                // A complete recipe without its Hammer ends the search, so later recipes are not
                // tried.
                return;
            }
        }
    }

    private bool CheckAngle()
    {
        // Returns true when the table is tilted, which makes Crafting stop.
        if (transform.localEulerAngles.z > 85 && transform.localEulerAngles.z < 95)
        {
            return false;
        }
        return true;
    }

    private bool CheckHammer(Collider2D[] _coll)
    {
        foreach(Collider2D _c in _coll)
        {
            if (_c.gameObject.name == "Hammer")
            {
                return true;
            }
        }

        return false;
    }

    private void CreateCraft(int _index)
    {
        GameObject _g = _craft[_index].Craft(index);
        _g.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
        // Adds an interpolated Rigidbody2D when the result has none, so it takes part in physics.
        if (!_g.GetComponent<Rigidbody2D>())
        {
            _g.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        }

        GetComponent<AudioSource>().PlayOneShot(_craft[_index]._craft);
    }
}
