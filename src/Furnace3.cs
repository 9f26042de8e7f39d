/*
 * Burns fuel to heat what sits on and around it. A StumpOak or Coal object with a Crafting
 * component that hits an empty furnace becomes its fuel, and Put calls the hook's HookDeactivate.
 * Activation lights the furnace, swaps to the lit sprite and shows the _par object. While lit,
 * every _timeWaring seconds the fuel shrinks by 0.05 and Warming heats the matching objects in the
 * box and the linked Foundry. When the fuel reaches scale 0, the furnace goes out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Furnace3 : MonoBehaviour {
    public Sprite _fur1, _fur2;
    private GameObject _fuel;
    public Hook _hook;
    public Foundry _foundary;
    private bool active;
    public float _timeWaring = 3;
    public GameObject _par;
    public void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.name == "StumpOak" || other.gameObject.name == "Coal") {
            // Fuel must carry a Crafting component and the slot must be empty, so later pieces are
            // ignored.
            if (other.gameObject.GetComponent<Crafting>() && _fuel == null) {
                Put(other.gameObject);
            }
        }
    }
    void Put(GameObject fuel) {
        _fuel = fuel;
        _fuel.transform.position = new Vector2(transform.position.x, transform.position.y + 0.1f);
        _hook.HookDeactivate();
    }
    public void Activation() {
        // This is ignored without fuel or when already lit, so only one burn coroutine runs at a
        // time.
        if (_fuel != null && !active) {
            active = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = _fur2;
            StartCoroutine(Activate());
            _par.SetActive(true);
        }
    }
    IEnumerator Activate() {
        while (active) {
            yield return new WaitForSeconds(_timeWaring);
            // Rounding to two decimals lets the == 0 test succeed. Fuel at scale 1 lasts 20 steps,
            // which is 60 seconds at the default 3-second interval.
            _fuel.transform.localScale = new Vector2((float)System.Math.Round(_fuel.transform.localScale.x - 0.05f, 2), (float)System.Math.Round(_fuel.transform.localScale.y - 0.05f, 2));
            if (_fuel.transform.localScale.x == 0) {
                Destroy(_fuel);
                _fuel = null;
                gameObject.GetComponent<SpriteRenderer>().sprite = _fur1;
                _par.SetActive(false);
                active = false;
            }
            // Warming still runs once on the step where the fuel burns out.
            Warming();
        }
    }
    void Warming() {
        foreach(Collider2D b in Physics2D.OverlapBoxAll(transform.position, new Vector2(1, 1.3f), transform.eulerAngles.z)) {
            if (b.name == "ClayBrick") {
                b.GetComponent<ClayBrick>().DoBreak();
            }
            if(b.name == "Pot") {
                // An object named Pot uses its Pot3 component if it has one and falls back to Pot
                // otherwise.
                if (b.GetComponent<Pot3>()) b.GetComponent<Pot3>().Waring(); else b.GetComponent<Pot>().Waring();
            }            
            if(b.name == "Pan") {
                b.GetComponent<Pan>().Waring();
            }
        }
        if (_foundary) {
            _foundary.Cooking();
        }
    }
}
