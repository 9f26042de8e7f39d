/*
 * Handles an item that starts hot, cools over time and deals damage on fast contact. With a glow
 * object set, Start adds a Hot prefix to the name and starts a timer. After _timeFreez seconds,
 * Update fades the glow. At zero the name is restored, and non-swords also lose the glow and take
 * the Shelf tag. Without a glow, the component is disabled and tagged Shelf at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hot : MonoBehaviour
{
    public Rigidbody2D _rb;
    bool _active;
    public GameObject _hotLight;
    public int _timeFreez;
    public bool _isSword;
    public float _index;
    public string _currentName;
    void Start()
    {
        if(_hotLight)
        {
            _currentName = name;
            name = "Hot"+_currentName;
            if(!_isSword)
            {
                tag="Item";
            }
            StartCoroutine(SetTimeFreez());
        }
        else
        {
            enabled = false;
            tag = "Shelf";
        }
    }
    IEnumerator SetTimeFreez()
    {  
        while(true)
        {
            yield return new WaitForSeconds(_timeFreez);
            _active = true;
        }
    }
    void Update()
    {
        if(_active)
        {
            freezTexture();
        }
    }
    void freezTexture()
    {
        Color _freezing = _hotLight.GetComponent<SpriteRenderer>().color;
        // From full alpha the fade takes about 334 frames (1 / 0.003), and the clamp makes the
        // last step hit exactly 0.
        _freezing.a -= 0.003f;
        _freezing.a = Mathf.Clamp(_freezing.a,0,1);
        _hotLight.GetComponent<SpriteRenderer>().color = _freezing;
        if(_freezing.a==0)
        {
            if(_isSword)
            {
                enabled = false;
                name = _currentName;
            }
            else
            {
                Destroy(_hotLight);
                enabled = false;
                name = _currentName;
                tag = "Shelf";
            }
        }
    }
    public bool Steel()
    {
        // Only a sword whose timer has not yet elapsed can be improved; each success multiplies
        // _index by 1.003, so 50 becomes 50.15.
        if(_isSword&&!_active)
        {
            _index = (_index*100.3f)/100;
            return true;
        }
        return false;
    }
    public int _hp=100;
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(_rb)
        {
            // Damage is _index plus a random integer from -5 to 5, because the integer Range
            // excludes 6.
            if(_rb.velocity.magnitude > 16 && other.tag == "Slavik")
            {
                other.GetComponent<Slavik>().Attack(_index + Random.Range(-5, 6));
                // Each hit costs one of 100 hp, so the object is destroyed on its hundredth hit.
                _hp--;
                if(_hp <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
