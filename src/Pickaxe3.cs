/*
 * A thrown pickaxe breaks blocks. A trigger contact counts only while the pickaxe has a
 * Rigidbody2D moving faster than 10 units per second and the other object's name is listed in
 * _canBreak.
 */
using System;
using UnityEngine;

public class Pickaxe3 : MonoBehaviour
{
    public int _hp = 30;
    public BlockManager _blockManager;
    public string[] _canBreak;
    public GameObject _particklesBreak;

    void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (GetComponent<Rigidbody2D>() != null)
        {
            if (GetComponent<Rigidbody2D>().velocity.magnitude > 10)
            {
                if (Array.IndexOf(_canBreak, other.name) >= 0)
                {
                    _blockManager.BreakBlock(other.gameObject, 1f);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    Instantiate(_particklesBreak).transform.position = other.transform.position;
                    // Each break costs one hit point, so the default of 30 allows 30 breaks;
                    // zeroing the velocity drops it below the threshold until it speeds up again.
                    _hp--;

                    if(_hp <= 0)
                    {
                        Destroy(gameObject);
                    }
                    return;
                }
            }
        }
    }
}
