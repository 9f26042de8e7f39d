/*
 * Fills a mould from a pot. A coroutine polls every 0.025 s and, for each object named Pot whose
 * KeepWater returns true, spawns a copy of the water template. PutWater raises the level bar, and
 * once it is full spawns the detail and adds a Shelf component holding it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Foundry3 : MonoBehaviour
{
    public GameObject _water;
    public Transform _detailWater;
    public GameObject _detail;

    void Start()
    {
        StartCoroutine(Activate());
    }

    IEnumerator Activate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.025f);
            // The box sits at a fixed world position; only this object's rotation is used.
            var _collider = Physics2D.OverlapBoxAll(new Vector2(15.8f,73.9f), Vector2.one * 0.13f, transform.eulerAngles.z);
            foreach (Collider2D _col in _collider)
                if(_col.name == "Pot")
                    if(_col.GetComponent<Pot3>().KeepWater() == true)
                    {
                        GameObject _waterFill = Instantiate(_water);
                        _waterFill.transform.parent = transform;
                        _waterFill.SetActive(true);
                        _waterFill.name = _water.name;
                    }
        }
    }

    public void PutWater()
    {
        if (_detailWater.localScale.y < 1f)
        {
            // Rounding to two decimals lets the level reach exactly 1. From 0 that takes 100
            // calls, after which the guard above stops further growth.
            _detailWater.localScale = new Vector2(_detailWater.localScale.x, (float)System.Math.Round(_detailWater.localScale.y + 0.01f, 2));

            if (_detailWater.localScale.y == 1f)
            {
                GameObject _cook = Instantiate(_detail);
                _cook.transform.parent = transform;
                _cook.name = _detail.name;
                gameObject.AddComponent<Shelf>()._item = _cook;

            }
        }
    }
}
