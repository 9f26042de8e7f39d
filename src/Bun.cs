/*
 * Each Roasting call raises the overlay alpha by _index, clamped to 1. At full opacity the overlay
 * sprite replaces the base sprite, the object is renamed and this component removes itself, so
 * roasting ends.
 */
using UnityEngine;

public class Bun : MonoBehaviour
{
    public SpriteRenderer _newTex;
    public float _index;
    public string _newName;

    public void Roasting()
    {
        var t=_newTex.color;
        t.a += _index;
        t.a = Mathf.Clamp(t.a, 0f, 1f);
        _newTex.color = t;

        if (t.a == 1f)
        {
            GetComponent<SpriteRenderer>().sprite = _newTex.sprite;
            Destroy(_newTex.gameObject);
            name = _newName;
            Destroy(this);
        }
    }
}
