/*
 * Ten seconds after start, Update begins fading the glow sprite's alpha by 0.003 per frame. At
 * zero the glow and this component are destroyed and the object is tagged Shelf; from alpha 1 the
 * fade lasts about 334 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hot3 : MonoBehaviour
{
    private bool _active;
    public GameObject _hotLight;
    public SpriteRenderer _sp;

    void Start()
    {
        StartCoroutine(Activate());
    }
    void Update()
    {
        if (_active)
        {
            freezTexture();
        }
    }

    IEnumerator Activate()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            _active = true;  
        }
    }

    private void freezTexture()
    {
        var c = _hotLight.GetComponent<SpriteRenderer>().color;
        c.a -= 0.003f;
        c.a = Mathf.Clamp(c.a, 0f, 1f);
        _hotLight.GetComponent<SpriteRenderer>().color = c;

        if (c.a == 0f)
        {
            Destroy(_hotLight);
            Destroy(this);
            tag = "Shelf";
        }
    }
}
