/*
 * A syringe that fills from a pot and injects into Slavik characters. While empty, colliding with
 * a Pot whose KeepBool is true copies the pot water's name and fills with the matching liquid.
 * Hitting a Slavik faster than 10 sticks the syringe to it through a Holder. A full syringe then
 * injects its liquid and empties, while an empty one takes 20 hp as blood and becomes full.
 */
using UnityEngine;

public class Syringe : MonoBehaviour
{
    public Rigidbody2D _rb;
    public SpriteRenderer _sp;
    public LiquidClass[] _liquids;
    public LiquidClass _blood;
    public LiquidClass _currentLiquid;

    public AudioClip _include;
    public void OnCollisionEnter2D(Collision2D other)
    {
        // Whether _sp is enabled serves as the full or empty flag.
        if (!_sp.enabled && other.gameObject.name == "Pot" && other.gameObject.GetComponent<Pot>().KeepBool())
        {
            // If no liquid matches, the renderer's name still changes but the syringe stays empty.
            _sp.name = other.gameObject.GetComponent<Pot>()._water.name;
            foreach (var _lq in _liquids)
            {
                if (_lq._name == _sp.name)
                {
                    _sp.color = _lq._color;
                    _currentLiquid = _lq;
                    _sp.enabled = true;
                    return;
                }
            }
        }
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        // The body is looked up on every trigger, and a hit is ignored when there is none.
        _rb = GetComponent<Rigidbody2D>();
        if (_rb && other.GetComponent<Slavik>())
        {
            if (_rb.velocity.magnitude > 10)
            {
                Slavik _slavik = other.GetComponent<Slavik>();
                if (_sp.enabled)
                {
                    gameObject.AddComponent<Holder>().Settings(other.gameObject);
                    PutLiquid(_slavik, _currentLiquid);
                    _sp.enabled = false;
                }
                else
                {
                    gameObject.AddComponent<Holder>().Settings(other.gameObject);
                    _slavik._hp -= 20;
                    _sp.color = _blood._color;
                    _currentLiquid = _blood;
                    _sp.enabled = true;
                }
                GetComponent<AudioSource>().PlayOneShot(_include);
            }
        }
    }
    /// <summary>
    /// Adds each stat of the liquid to the Slavik and adds _power to every entry of forces.
    /// Negative values in the liquid asset lower the stats.
    /// </summary>
    void PutLiquid(Slavik _slavik,LiquidClass _lq) {
        _slavik._hp += _lq._hp;
        _slavik._hunger += _lq._hunger;
        _slavik._damage += _lq._damage;
        for (int i = 0; i < _slavik.forces.Length; i++)
        {
            _slavik.forces[i] += _lq._power;
        }
    }
}
