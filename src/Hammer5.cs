/*
 * Contains only the plank-nailing part of the hammer. A fast trigger contact with a "PlankPin"
 * joins the pinned plank to a plain plank nearby, and may complete a box through BoxCreator. The
 * steps match the nailing in Hammer, except that a loose plank here is one with no parent at all,
 * rather than one parented to "Manager". CheckPlanks sets _box before the handler calls Activation
 * on it.
 */
using UnityEngine;

public class Hammer5 : MonoBehaviour
{
    GameObject _plank1;
    GameObject _plank2;
    BoxCreator _box;
    public AudioClip[] _sound;
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only a swing faster than 10 units per second counts, and only against an unnailed pin.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > 10 && other.name == "PlankPin")
        {
            if (CheckPlanks(other.transform.position))
            {
                other.transform.localPosition = new Vector2(-0.375f, 0.02f);
                other.name = "Pin";
                // Removes the pin's collider, not the pin, so a driven pin cannot be struck again.
                Destroy(other);
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                if (_box.Activation())
                {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[2]);
                }
                // Sound 1 marks every successful nail, sound 2 additionally marks a finished box,
                // and sound 0 a failed one.
                gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[1]);
            }
            else
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(_sound[0]);
            }
        }
    }
    bool CheckPlanks(Vector2 _vec)
    {
        _plank1 = _plank2 = null;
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
        if (_plank1 == null || _plank2 == null)
        {
            return false;
        }
        // If both planks are loose, they get a new BoxCreator holder. If one is loose, it joins
        // the other's holder. Two held planks must share the same holder, or the nail fails.
        if (_plank1.transform.parent == null)
        {
            if (_plank2.transform.parent == null)
            {
                GameObject _obj = new GameObject();
                _plank1.transform.parent = _obj.transform;
                _plank2.transform.parent = _obj.transform;
                _box = _obj.AddComponent<BoxCreator>();
                _obj.name = "BoxCreator";
            }
            else
            {
                _plank1.transform.parent = _plank2.transform.parent.gameObject.transform;
                _box = _plank1.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
        }
        else
        {
            if (_plank2.transform.parent == null)
            {
                _plank2.transform.parent = _plank1.transform.parent.gameObject.transform;
                _box = _plank2.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
            else
            {
                if (_plank1.transform.parent.gameObject != _plank2.transform.parent.gameObject)
                {
                    return false;
                }
                _box = _plank1.transform.parent.gameObject.GetComponent<BoxCreator>();
            }
        }
        FixedJoint2D _joint = _plank1.AddComponent<FixedJoint2D>();
        _joint.connectedBody = _plank2.GetComponent<Rigidbody2D>();
        // Renaming it "Plank" lets this plank be found as the plain partner next time.
        _plank1.name = "Plank";
        return true;
    }
}
