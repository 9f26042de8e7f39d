/*
 * Burns fuel to heat whatever is near the furnace. A colliding object named Stump or Coal that has
 * a Crafting component becomes the fuel, but only while no fuel is held. Activation then swaps the
 * sprite, starts looping particles and runs a coroutine. Every _timeWaring seconds the coroutine
 * shrinks the fuel and heats everything in a box around the furnace. When the fuel's x scale
 * reaches zero, the fuel is destroyed and the idle sprite returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Furnace : MonoBehaviour
{
    public Sprite _fur1;
    public Sprite _fur2;
    public float _timeWaring=3f;
    private GameObject _fuel;
    private bool active;
    public ParticleSystem _par;
    public void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.name=="Stump"||other.gameObject.name=="Coal")
        {
            if(other.gameObject.GetComponent<Crafting>()&&_fuel==null)
            {
                Put(other.gameObject);
            }
        }
    }
    private void Put(GameObject fuel)
    {
                        // Parenting the fuel to the furnace keeps it 0.1 above the furnace's
                        // centre and makes it move with the furnace.
                        _fuel=fuel;
                        _fuel.transform.position=new Vector2(transform.position.x,transform.position.y+0.1f);
                        _fuel.transform.parent=transform;
                        GameObject.Find("hook").GetComponent<Hook>().HookDeactivate();
    }
    public void Activation()
    {
        if(_fuel!=null&&!active&&!_par.gameObject.activeSelf)    
        {
            active=true;        
            gameObject.GetComponent<SpriteRenderer>().sprite=_fur2;
            _par.loop=true;
            _par.gameObject.SetActive(true);
            StartCoroutine(Activate());
        }
    }
    private IEnumerator Activate()
    {
        while(active)
        {
            yield return new WaitForSeconds(_timeWaring);
            // Each tick takes 0.05 off both scale axes, rounded to two decimals so that the exact
            // zero test below can match. From scale 1 that is 20 ticks, or 60 seconds at the
            // default 3.
            _fuel.transform.localScale=new Vector2((float)System.Math.Round(_fuel.transform.localScale.x-0.05f,2),(float)System.Math.Round(_fuel.transform.localScale.y-0.05f,2));
            if(_fuel.transform.localScale.x==0)
            {
                Destroy(_fuel);
                _fuel=null;
                gameObject.GetComponent<SpriteRenderer>().sprite=_fur1;
                active=false;
                // Turning looping off lets the current particles finish. The loop still calls
                // Warming once more and then ends, because active is now false.
                _par.loop=false;
            }
            Warming();
        }
    }
    private void Warming()
    {
        // The box is 1 wide and 1.3 tall, centred on the furnace and turned with it. One collider
        // may match several of the checks below.
        foreach (var _obj in  Physics2D.OverlapBoxAll(transform.position,new Vector2(1,1.3f),transform.eulerAngles.z))
        {
            if(_obj.name=="Pot")
            {
                _obj.GetComponent<Pot>().Waring();
            }
            if(_obj.name=="Pan")
            {
               _obj.GetComponent<Pan>().Waring(); 
            }
            if(_obj.GetComponent<Foundry>())
            {
               _obj.GetComponent<Foundry>().Cooking();
            }
            if(_obj.name=="BarMaker")
            {
                _obj.GetComponent<BarMaker>().Waring();
            }            
            if(_obj.GetComponent<Bun>())
            {
                _obj.GetComponent<Bun>().Roasting();
            }

        }
    }
 
}
