/*
 * Builds a tree crown from leaf sprites placed by a 5 by 5 mask and grows fruit on them over time.
 * Settings must run first: it creates the leaves as children, records them in _leavesObj and,
 * given a fruit prefab, starts the endless CreateFruit loop. BreakCrown turns each recorded leaf
 * into a loose physics block and calls Holder.Keep on any held fruit before removing this
 * component. StopGrow ends fruiting and releases fruit but leaves the leaves in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Crown : MonoBehaviour
{
    public List<GameObject> _leavesObj = new List<GameObject>();
    /// <summary>
    /// A 1 places a leaf. The first index is the row and sets the vertical offset, and the second
    /// is the column and sets the horizontal one, so row 0 is the bottom layer.
    /// </summary>
    private int[,] _leaves = new int[5, 5] 
    {
        {0,1,0,1,0 },
        {1,1,0,1,1 },
        {1,1,1,1,1 },
        {1,1,1,1,1 },
        {0,1,1,1,0 },
    };
    public GameObject _fruit;
    void Update() 
    {
    }

    //Настройка кроны
    public void Settings (Sprite _leavTex, GameObject fruit, Material _shader) 
    {
        _fruit = fruit;
        for(int i = 0; i < 5; i++) 
        {
            for(int a = 4; a >= 0; a--) 
            {
                if(_leaves[i,a] == 1) 
                {
                    GameObject blockGO = new GameObject();
                    // Column a spans x - 2 to x + 2 and row i spans y - 1 to y + 3. For example,
                    // cell [0,1] lands at x - 1, y - 1, and then each axis gets up to 0.15 of
                    // jitter.
                    blockGO.transform.position = new Vector2
                        (transform.position.x + a - 2 + Random.Range(-0.15f, 0.15f), transform.position.y + i - 1 + Random.Range(-0.15f, 0.15f));
                    blockGO.transform.parent = transform;
                    blockGO.AddComponent<SpriteRenderer>().sprite = _leavTex;
                    blockGO.GetComponent<SpriteRenderer>().sortingOrder = -5;
                    blockGO.GetComponent<SpriteRenderer>().material = _shader;
                    blockGO.layer = 17;
                    blockGO.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-15, 15));
                    _leavesObj.Add(blockGO);
                }
            }
        }
        if (_fruit) 
        {
            StartCoroutine(CreateFruit());
        }
    }

    public IEnumerator CreateFruit() 
    {
        while (true)
        {
            // A fruit every 15–20 minutes, hanging from a random leaf that holds no fruit (Holder) yet.
            yield return new WaitForSeconds(Random.Range(900, 1200));
            // If the picked leaf already has a Holder below it, this cycle spawns nothing and
            // waits again.
            GameObject go = transform.GetChild(Random.Range(0, transform.childCount)).gameObject;
            if (!go.GetComponentInChildren<Holder>())
            {
                GameObject fruit = Instantiate(_fruit);
                fruit.transform.position = new Vector2(go.transform.position.x + Random.Range(-0.3f, 0.3f), go.transform.position.y + Random.Range(-0.3f, 0));
                fruit.AddComponent<Holder>().Settings(go);
                fruit.name = _fruit.name;
            }
        }
    }

    //Разбить крону
    public void BreakCrown() 
    {
        for (int a = 0; a < _leavesObj.Count; a++) 
        {
            // Each leaf gets its own Rigidbody2D, is retagged and moved to layer 6, then detached
            // so it falls apart from the crown.
            _leavesObj[a].AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            _leavesObj[a].tag = "Block";
            _leavesObj[a].name = "Leaves";
            _leavesObj[a].layer = 6;
            _leavesObj[a].transform.parent = null;
            if (_leavesObj[a].GetComponentInChildren<Holder>()) 
            {
                _leavesObj[a].GetComponentInChildren<Holder>().Keep();
            }
        }
        // Only this component is destroyed, which also stops CreateFruit; the crown object stays.
        Destroy(this);
    }

    //Остановить рост
    public void StopGrow() 
    {
        StopAllCoroutines();
        for (int a = 0; a < _leavesObj.Count; a++) 
        {
            if (_leavesObj[a].GetComponentInChildren<Holder>()) 
            {
                _leavesObj[a].GetComponentInChildren<Holder>().Keep();
            }
        }
    }
}
