/*
 * Spawns things from a bundle that has a limited number of uses, counted in _lot. In mode 1, each
 * Open drops a copy of _product one unit below. In mode 0, it turns fertilized ground beneath into
 * a garden bed and plays a particle effect. The bundle destroys itself once _lot falls to 0 or
 * below.
 */
using UnityEngine;

public class Bundle : MonoBehaviour
{
    public LayerMask _layerGround;
    public SpriteRenderer _sp;
    public GameObject _par;
    public int i, mode, _lot;
    public string[] _names;
    public Sprite[] _tex;
    public float[] _texEuler;
    [Header("Mode - 0")]
    public GardenClass _garden;
    [Header("Mode - 1")]
    public GameObject _product;
    public void Settings(int _mod, int lot,GardenClass _gar)
    {
        mode = _mod;
        _lot = lot;
        _garden = _gar;
    }
    public void Open()
    {
        switch (mode)
        {
            case 0:
                CreateGardenBed();
                break;
            case 1:
                CreateMaterial();
                break;
        }
        
    }
    void CreateMaterial()
    {
        GameObject _obj = Instantiate(_product);
        _obj.transform.position = new Vector2(transform.position.x, transform.position.y - 1);
        // Keeps the prefab name instead of the clone name Instantiate gives, since objects are
        // matched by name elsewhere, for example coins in Bank.
        _obj.name = _product.name;
        _lot--;
        if (_lot <= 0)
        {
            Destroy(gameObject);
        }
    }
     void CreateGardenBed()
     {
         // A use is spent even when no fertilized ground is found; only the bed creation is
         // skipped.
         GameObject _gr = checkGround();
         if (_gr)
          {
              GameObject _obj = new GameObject();
              _obj.AddComponent<GardenBed>().Settings(_gr, _garden);
          }
          GameObject _p = Instantiate(_par);
          _p.transform.position = transform.position;
          _p.SetActive(true);
        _lot--;
        if (_lot <= 0)
        {
            Destroy(gameObject);
        }
    }
    GameObject checkGround()
    {
        // Looks at most 3 units straight down, and only on the layers in _layerGround.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 3, _layerGround);
        if (hit && hit.transform.GetComponent<Fertilized>())
        {
            // Removing the Fertilized component uses up the fertilizer, so the same ground cannot
            // yield a second bed.
            Destroy(hit.transform.GetComponent<Fertilized>());
            return hit.transform.gameObject;
        }
        else
        {
            return null;
        }
    }
}
