/*
 * Pours a limited fuel stock from a tipped-over object into a hopper below it. Open starts a
 * coroutine that runs every 0.1 seconds. Each pass spends one unit, raycasts two units down on the
 * hopper layer and feeds any hopper it hits, then calls Close once the stock is empty or the tilt
 * leaves range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barrel : MonoBehaviour
{
    public ParticleSystem _particklesFuel;
    public LayerMask _layerHopper;
    public int _container;
    void Update()
    {
    }
    public void Open()
    {
        // The component's enabled flag marks an active pour, so calling Open again while pouring
        // does nothing.
        if(_container>0 && !enabled && checkAngle())
        {
            enabled = true;
            StartCoroutine(Activation());
            _particklesFuel.loop = true;
            _particklesFuel.gameObject.SetActive(true);
        }
    }
    IEnumerator Activation()
    {
        while(true)
        {
            // A unit is spent on every pass, whether or not a hopper is below.
            _container--;
            RaycastHit2D _hopper = Physics2D.Raycast(transform.position,Vector2.down,2,_layerHopper);
            if(_hopper)
            {
                Putter(_hopper.transform.gameObject);
            }
            if(_container ==0||!checkAngle())
            {
                Close();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    void Putter(GameObject _obj)
    {
        if(_obj.name =="Hopper")
        {
            _obj.GetComponent<Hopper>().Put();
        }
    }
    void Close()
    {
        StopAllCoroutines();
        _particklesFuel.loop = false;
        enabled = false;
    }
    /// <summary>
    /// Both bounds are exclusive, so 180 passes while 150 and 210 do not.
    /// </summary>
    bool checkAngle()
    {
        if(transform.localEulerAngles.z>150 && transform.localEulerAngles.z<210)
        {
            return true;
        }

        return false;
    }
}
