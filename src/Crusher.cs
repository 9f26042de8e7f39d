/*
 * Shrinks one object to nothing, then reports it to the CookManager. Activation grabs the first
 * Rigidbody2D in a small box at the collider offset, and BeginCrush pins it there as a child. The
 * component stays enabled, and so runs Update, only while a crush is in progress.
 */
using System;
using UnityEngine;

public class Crusher : MonoBehaviour
{
    public CookManager _cookManager;
    public CircleCollider2D _cc;

    private GameObject _currentObj;

    void Start()
    {
        _cookManager = GameObject.Find("Manager").GetComponent<CookManager>();
        enabled = false;
    }

    void Update()
    {
        // Rounding to three decimals keeps each step exact, so from scale 1 the object reaches 0
        // after 200 frames.
        _currentObj.transform.localScale = new Vector2((float)Math.Round(_currentObj.transform.localScale.x - 0.005f, 3), (float)Math.Round(_currentObj.transform.localScale.y - 0.005f, 3));

        if (_currentObj.transform.localScale.x <= 0f)
        {
            _cookManager.CookCrusher(_currentObj.name, transform.position);
            Destroy(_currentObj);
            enabled = false;
        }
    }

    public void Activation()
    {
        if (enabled) return;
        var _col = Physics2D.OverlapBoxAll((Vector2) transform.position + _cc.offset, Vector2.one * 0.15f, transform.eulerAngles.z);

        foreach (Collider2D col in _col)
        {
            if (col.GetComponent<Rigidbody2D>()!= null)
            {
                BeginCrush(col.gameObject);
                return;
            }
        }
    }

    private void BeginCrush(GameObject _obj)
    {
        _currentObj = _obj;
        // Removing the body stops physics from pulling the object out of the crusher while it
        // shrinks.
        Destroy(_currentObj.GetComponent<Rigidbody2D>());
        _currentObj.transform.parent = transform;
        _currentObj.transform.position = (Vector2)transform.position + _cc.offset;
        _currentObj.GetComponent<SpriteRenderer>().sortingOrder = 0;
        enabled = true;
    }
}
