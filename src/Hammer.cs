/*
 * Handles hammer strikes, which count only when the trigger contact comes at a speed above 10. A
 * strike repairs or breaks listed blocks through the BlockManager, forges a hot sword lying near
 * an anvil, or nails a pinned plank to a neighbouring plank. Nailing works with Plank, which marks
 * a plank as "BoxPlank" and its pin as "PlankPin", and with BoxCreator, which gathers joined
 * planks under one holder. CheckPlanks leaves that holder in _box, and the trigger handler then
 * asks it whether the frame is complete. A hit that acts zeroes the hammer's velocity, so it must
 * be swung again to pass the speed check.
 */
using System;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public Rigidbody2D _rb;
    public BlockManager _blockManager;
    public BlockClass[] _canBreak;
    public BlockClass[] _canRepair;
    public GameObject _particklesSparks;
    public AudioClip[] _hitSword;
    private void Start()
    {
        _blockManager = GameObject.Find("Manager").GetComponent<BlockManager>();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(GetComponent<Rigidbody2D>().velocity.magnitude > 10)
        {
            // Repair needs both a listed name and the "Block" tag, while breaking checks the name
            // only. Either one stops the handler before the sword and plank steps.
            if(CheckBlock(other.gameObject.name,_canRepair) && other.tag =="Block")
            {
                _blockManager.RepairBlock(other.gameObject, 2);
                _rb.velocity = Vector2.zero;
                return;
            }
            else if (CheckBlock(other.gameObject.name, _canBreak))
            {
                _blockManager.BreakBlock(other.gameObject, 1);
                _rb.velocity = Vector2.zero;
                return;
            }
            if (other.GetComponent<Hot>())
            {
                DoSword(other.GetComponent<Hot>());
            }
            // Спец функции
            if (other.name == "PlankPin")
            {
                if (CheckPlanks(other.transform.position))
                {
                    // Moves the pin deeper into its plank and renames it "Pin", the name
                    // BoxCreator counts. Destroy(other) removes only the pin's collider, so it
                    // cannot trigger this handler again.
                    other.transform.localPosition = new Vector2(-0.375f, 0.02f);
                    other.name = "Pin";
                    Destroy(other);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    // Sound 2 plays only when this nail completes a box. Sound 1 plays for every
                    // successful nail, and sound 0 for a failed one.
                    if (_box.Activation())
                    {
                        gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[2]);
                    }
                    gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[1]);
                }
                else
                {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[0]);
                }
            }
        }

    }
    /// <summary>
    /// Compares the struck object's name with the names of the BlockClass entries.
    /// </summary>
    private bool CheckBlock(string _name, BlockClass[] _blocks)
    {
        foreach(BlockClass _bl in _blocks)
        {
            if(_bl.name == _name)
            {
                return true;
            }
        }
        return false;
    }
    private void DoSword(Hot _sword)
    {
        // Searches within 0.7 units of the sword for an object named "Anvil". The first anvil for
        // which Steel() returns true gives sparks and one of the first three clips, and the loop
        // stops there.
        foreach(Collider2D hit in Physics2D.OverlapCircleAll(_sword.transform.position, 0.7f))
        {
            if(hit.name == "Anvil" && _sword.Steel())
            {
                GameObject _par=Instantiate(_particklesSparks);
                _par.transform.position = _sword.transform.position;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                GetComponent<AudioSource>().PlayOneShot(_hitSword[UnityEngine.Random.Range(0, 3)]);
                break;
            }
        }
    }
    GameObject _plank1;
    GameObject _plank2;
    BoxCreator _box;
    bool CheckPlanks(Vector2 _vec)
    {
        _plank1 = _plank2 = null;
        // Within 0.5 units of the pin, "BoxPlank" marks the pinned plank and "Plank" a plain one.
        // If several of a kind are found, the last one wins.
        foreach (Collider2D hit in Physics2D.OverlapCircleAll(_vec, 0.5f))
        {
            if (hit.name == "Plank")
            {
                _plank2 = hit.gameObject;
            }
            if (hit.name == "BoxPlank")
            {
                _plank1 = hit.gameObject;
            }
        }
        if (_plank1 == null || _plank2 == null) // В доске не было гвоздей
        {
            return false;
        }
        if (_plank1.transform.parent.name == "Manager") // Первая доска не в коробке
        {
            if (_plank2.transform.parent.name == "Manager") // Вторая доска не в коробке
            {
                GameObject _obj = new GameObject();
                _plank1.transform.parent = _obj.transform;
                _plank2.transform.parent = _obj.transform;
                _box = _obj.AddComponent<BoxCreator>();
                _obj.name = "BoxCreator";
            }
            else // Вторая доска в коробке
            {
                _plank1.transform.parent = _plank2.transform.parent.gameObject.transform;
                _box = _plank1.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
        }
        else // Первая доска в коробке
        {
            if (_plank2.transform.parent.name == "Manager") // Вторая доска не в коробке
            {
                _plank2.transform.parent = _plank1.transform.parent.gameObject.transform;
                _box = _plank2.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
            else // Вторая доска в коробке
            {
                if (_plank1.transform.parent.gameObject != _plank2.transform.parent.gameObject)
                {
                    return false;
                }
                _box = _plank1.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
        }
        // The joint ties the pinned plank's body to its partner's body.
        FixedJoint2D _joint = _plank1.AddComponent<FixedJoint2D>();
        _joint.connectedBody = _plank2.GetComponent<Rigidbody2D>();
        // Renaming it "Plank" lets this plank serve as the plain partner in later nails.
        _plank1.name = "Plank";
        return true;
    }
    public AudioClip[] _sound;
}
