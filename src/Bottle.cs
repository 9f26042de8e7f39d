/*
 * Pours a filled bottle: OpenBottle runs only while the sprite renderer is enabled. It hands the
 * liquid to a Pot or BarMaker found below, spawns a particle copy tinted with the liquid colour,
 * and empties the bottle unless _infinity is set. Put refills the bottle and stores the liquid
 * name as the name of the sprite's object.
 */
using UnityEngine;

public class Bottle : MonoBehaviour
{
    public LayerMask _layerDevice;
    public Color _color;
    public string _thisName;
    public GameObject _par;
    public bool _infinity;
    public int _index;
    public SpriteRenderer _sp;

    public void OpenBottle()
    {

        if (_sp.enabled == true)
        {
            checkPot();
            var p = Instantiate(_par);
            p.transform.position = _par.transform.position;
            p.GetComponent<ParticleSystem>().startColor = _sp.color;
            p.SetActive(true);
            if (!_infinity) _sp.enabled = false;
        }
    }

    private void checkPot()
    {
        // Casts 5 units straight down on the device layer and picks the target by the hit object's
        // exact name; any other name is ignored.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 5, _layerDevice);
        if (hit)
        {
            switch (hit.transform.name)
            {
                case "Pot":
                    hit.transform.GetComponent<Pot>().PutLiquid(_sp.name); break;
                case "BarMaker":
                    hit.transform.GetComponent<BarMaker>().Put(_sp, _index); break;
            }
        }
    }

    public void Put(string _water,Color _col,int index)
    {
        _sp.color = _col;
        _sp.name = _water;
        _sp.enabled = true;
        _index = index;
    }

}
