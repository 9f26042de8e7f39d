/*
 * Grows a reed up to three segments, one every ten seconds. A click turns the grown segments into
 * sugar reed items and frees the bed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Reed : MonoBehaviour
{
    public Sprite _first;
    public Sprite _second;
    public SpriteRenderer _sp;
    public GameObject _sugarReed;
    public GameObject _block;
    int _iteration = 1;
    int _height = 3;
    void Start()
    {
        StartCoroutine(Grow());
    }
    private void OnMouseDown()
    {
        Harvest();
    }
    IEnumerator Grow()
    {
        // Trace: at _iteration 1 the base is recoloured and a segment is added at +1; at 2 that
        // segment is recoloured and one is added at +2; at 3 only the top is recoloured. The loop
        // ends at 4, after 30 seconds.
        while (_iteration <= _height)
        {
            yield return new WaitForSeconds(10);
            _sp.sprite = _second;
            if (_iteration < _height)
            {
                CreateReed();
            }
            _iteration++;
        }
    }
    void CreateReed()
    {
        GameObject _obj = new GameObject();
        _obj.transform.position = new Vector2(transform.position.x, transform.position.y + _iteration);
        _obj.transform.parent = transform;
        _obj.AddComponent<SpriteRenderer>().sprite = _first;
        // _sp now points at the new top segment, so the next step recolours it.
        _sp = _obj.GetComponent<SpriteRenderer>();
        _obj.name = "Reed";
    }
    void Harvest()
    {
        // Yields _iteration minus 1 items: none before the first ten seconds, and 3 when fully
        // grown.
        for(int i=0; i < _iteration - 1; i++)
        {
            GameObject _obj = Instantiate(_sugarReed);
            _obj.transform.position = new Vector2(transform.position.x, transform.position.y + i);
            _obj.name = _sugarReed.name;
        }
        // Restores the block's "GardenBed" name; the child segments are destroyed along with this
        // object.
        _block.name = "GardenBed";
        Destroy(gameObject);
    }
}
