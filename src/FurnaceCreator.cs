/*
 * Every half second, checks a 1.2-unit box around itself. When it holds exactly seven colliders,
 * six named Brick and the seventh a CementBrick, all seven are destroyed and the furnace is
 * activated. This object is then removed, which also ends the polling coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FurnaceCreator : MonoBehaviour
{
    public GameObject _furnace;

    void Start()
    {
        StartCoroutine(Activate());
    }

    IEnumerator Activate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            checkBrick();
        }
    }

    private void checkBrick()
    {
        var _col = Physics2D.OverlapBoxAll(transform.position, Vector2.one * 1.2f, 0f);
        // Any count other than seven, such as one extra item in the box, blocks the furnace even
        // when the bricks are in place.
        if(_col.Length == 7)
        {
            int _brick = 0;
            bool _cement= false;
            for(int i = 0; i < _col.Length; i++)
            {
                if (_col[i].name == "Brick")
                    _brick++;
                else if (_col[i].name == "CementBrick")
                    _cement = true;
            }
            if (_brick == 6 & _cement)
                CreateFurnace(_col);
        }
    }

    private void CreateFurnace(Collider2D[] _coll)
    {
        for (int i = 0; i < _coll.Length; i++)
            Destroy(_coll[i].gameObject);
        _furnace.SetActive(true);
        Destroy(gameObject);
    }
}
