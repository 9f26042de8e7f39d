/*
 * When it lands on "DirtBone" while carrying a Crafting component, and the cell above the dirt
 * holds only itself, the sapling drops its Rigidbody2D and snaps upright one unit above the dirt.
 * Ten seconds later it spawns the root prefab there under the prefab's name, and it destroys
 * itself two seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaplingOak : MonoBehaviour
{
    public GameObject _root;

    public void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "DirtBone"
            && GetComponent<Crafting>()
            && CheckBlock(other.transform.position))
        {
            // Removing the body stops physics moving it off the chosen cell.
            Destroy(GetComponent<Rigidbody2D>());
            transform.position = new Vector2(other.transform.position.x, other.transform.position.y + 1);
            transform.rotation = Quaternion.identity;
            StartCoroutine(Activate());
        }
    }
    private IEnumerator Activate()
    {
        yield return new WaitForSeconds(10);
        Instantiate(_root, transform.position, Quaternion.identity).name = _root.name;
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    private bool CheckBlock(Vector2 _vec)
    {
        // A box of 0.95 units fits inside one cell, so colliders in adjacent unit cells are not
        // caught; the check passes only when the single collider found is named "SaplingOak".
        Collider2D[] _coll = Physics2D.OverlapBoxAll(new Vector2(_vec.x, _vec.y + 1), Vector2.one * 0.95f, 0);
        if (_coll.Length == 1 && _coll[0].name == "SaplingOak")
            return true;
        return false;
    }
}
