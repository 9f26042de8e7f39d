/*
 * Spoon mode, for moving items with the mouse. OpenSpoon hides the spoon object, disables _cursor
 * and _levelManager and sets a custom cursor. CloseSpoon, also bound to Escape, reverses all of
 * this, so OpenSpoon must run first to set _spoon. While enabled, Activation picks up an Item and
 * later drops it onto a Part.
 */
using UnityEngine;

public class SpoonCursor : MonoBehaviour
{
    public Texture2D _cursorTexture;
    public LevelManager _levelManager;
    public Cursor _cursor;

    private GameObject _spoon, _currentItem;

    private void Update()
    {
        if (_currentItem != null)
        {
            // A Lerp factor of deltaTime×15 closes about a quarter of the gap per frame at 60 fps;
            // Vec gives z 0, so the item's z also moves toward 0.
            _currentItem.transform.position = Vector3.Lerp(_currentItem.transform.position, Vec(),Time.deltaTime*15);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            CloseSpoon();
    }

    public void Activation()
    {
        // Clicks are ignored outside spoon mode.
        if (enabled != true) return;
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward);
        if (hit)
        {
            if (_currentItem == null)
            {
                if (hit.collider.GetComponent<Rigidbody2D>() != null && hit.collider.tag == "Item")
                {
                    _currentItem = hit.collider.gameObject;
                    _currentItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    // Making the body static and disabling its collider keeps it out of physics
                    // and lets the next raycast pass through to whatever lies under it.
                    _currentItem.GetComponent<PolygonCollider2D>().enabled = false;
                }
                return;
            }
            else
            {
                if(hit.collider.tag == "Part")
                {
                    // Attaching to a Part is permanent: the body and collider are destroyed rather
                    // than restored.
                    Destroy(_currentItem.GetComponent<Rigidbody2D>());
                    Destroy(_currentItem.GetComponent<PolygonCollider2D>());
                    _currentItem.transform.parent = hit.collider.gameObject.transform;
                    _currentItem = null;
                }

            }
        }
    }

    public void OpenSpoon(GameObject _obj)
    {
        _cursor.enabled = false;
        _levelManager.enabled = false;
        _spoon = _obj;
        _spoon.SetActive(false);
        enabled = true;

        UnityEngine.Cursor.SetCursor(_cursorTexture, Vector2.zero, CursorMode.Auto);
    }

    public void CloseSpoon()
    {
        // The guard makes repeated Escape presses do nothing once spoon mode is closed.
        if (enabled == false) return;
        _cursor.enabled=true;
        _levelManager.enabled = true;
        _spoon.SetActive(true);
        enabled = false;
        UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        if(_currentItem!= null)
        {
            // An item still held on close drops back into dynamic physics where it is.
            _currentItem.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            _currentItem.GetComponent<PolygonCollider2D>().enabled = true;
            _currentItem = null;
        }
    }

    private Vector2 Vec()
    {
        return new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
    }
}
