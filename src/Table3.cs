/*
 * Every half second, checks a 1.3-unit square centered 1.3 units above the table. If it holds
 * exactly seven colliders, six named Brick and one CementBrick, all seven are destroyed. A single
 * BrickBlock then replaces them, with a sprite, box collider, body, the Block tag and layer 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table3 : MonoBehaviour {
    public Sprite _brickBlock;
    public Material _standart;
    void Start() {
        StartCoroutine(Activate());
    }
    IEnumerator Activate() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            checkBrick();
        }
    }
    void checkBrick() {
        Collider2D[] _coll = Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y + 1.3f), Vector2.one * 1.3f, 0);
        // Exactly seven colliders are required, so any extra object in the box prevents crafting
        // even when the bricks are right.
        if (_coll.Length == 7) {
            int count = 0;
            bool mainBrick = false;
            for (int i = 0; i < _coll.Length; i++) {
                if (_coll[i].name == "Brick") {
                    count++;
                }
                else if(_coll[i].name == "CementBrick") {
                    mainBrick = true;
                }
            }
            // With bools, & gives the same result as &&. Six Bricks out of seven colliders means
            // the remaining one is the CementBrick.
            if(count == 6 & mainBrick) {
                CreateBrick(_coll);
            }
        }
    }
    void CreateBrick(Collider2D[] _coll) {
        for (int i = 0; i < _coll.Length; i++) {
            Destroy(_coll[i].gameObject);
        }
        // The new block sits 1.2 above the table, just below the scan center at 1.3.
        GameObject _current = new GameObject() { transform = { position = new Vector2(transform.position.x, transform.position.y + 1.2f) } };
        _current.AddComponent<SpriteRenderer>().sprite = _brickBlock;
        _current.GetComponent<SpriteRenderer>().material = _standart;
        _current.AddComponent<BoxCollider2D>().size = Vector2.one * 0.95f; ;
        _current.AddComponent<Rigidbody2D>();
        _current.name = "BrickBlock";
        _current.tag = "Block";
        _current.layer = 11;
    }
}
