/*
 * Settings arms the trap once and links the object it will trigger. After that, any trigger
 * contact fires Activation, which activates the linked object's Bow and Lever if present, removes
 * the trap's terrain record and destroys the trap. Before Settings, contacts are ignored, but
 * calling Activation directly still removes the trap.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    private TerrainGenerator _terrain;
    private bool _activate;
    private GameObject _currentObj;
    void Start()
    {
        _terrain = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
    }
    public void Settings(GameObject _obj) {
        // Later Settings calls are ignored, so the first linked object is kept.
        if (!_activate)
        {
            _activate = !_activate;
            _currentObj = _obj;
        }
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (_activate)
        {
            Activation();
        }
    }
    public void Activation() {
        if (_currentObj)
        {
            if (_currentObj.GetComponent<Bow>())
            {
                _currentObj.GetComponent<Bow>().Activation();
            }
            if (_currentObj.GetComponent<Lever>())
            {
                _currentObj.GetComponent<Lever>().Activation();
            }
        }
        _terrain.DeleteBlockInfo(gameObject);
        Destroy(gameObject);
    }
}
