/*
 * Runs a two-click rope placement mode. OpenRope hides the given rope object, disables the normal
 * cursor and level manager, and swaps the mouse cursor. Each Activation raycasts at the mouse. The
 * first hit stores the object and an anchor at the click point; the second does the same and
 * builds a Rope between them. Finishing a rope or pressing Escape calls CloseRope, which restores
 * input and the cursor.
 */
using UnityEngine;

public class RopeCursor : MonoBehaviour
{
    public Material _material;
    public Texture2D _cursorTexture;
    public LevelManager _levelManager;
    public Cursor _cursor;
    private GameObject _rope;

    [Header("Rope")]
    private GameObject _first;
    private GameObject _second;
    private GameObject _point1;
    private GameObject _point2;

    [Header("Quits")]
    public GameObject _quit1;
    [Header("Quits")]
    public GameObject _quit2;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseRope();
        }
    }

    public void Activation()
    {
        if (enabled == true)
        {
            Vector2 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D _click = Physics2D.Raycast(_pos, transform.forward);

            if (_click)
            {
                if (_first == null)
                {
                    _first = _click.collider.transform.gameObject;

                    GameObject _pointStart = new GameObject();
                    _pointStart.transform.position = _pos;
                    // Parenting the anchor to the clicked object keeps the rope end on the same
                    // spot as it moves.
                    _pointStart.transform.parent = _first.transform;
                    _point1 = _pointStart;
                    return;
                }

                _second = _click.collider.transform.gameObject;

                GameObject _pointEnd = new GameObject();
                _pointEnd.transform.position = _pos;
                _pointEnd.transform.parent = _second.transform;
                _point2 = _pointEnd;
                CreateRope();
                // CloseRope needs _rope still assigned to restore it, so the rope object is
                // destroyed only afterwards; each placement uses it up.
                CloseRope();
                Destroy(_rope);
            }
        }
    }

    public void OpenRope(GameObject _obj)
    {
        _cursor.enabled = false;
        _levelManager.enabled = false;
        _rope = _obj;
        _rope.SetActive(false);
        enabled = true;
        UnityEngine.Cursor.SetCursor(_cursorTexture, Vector2.zero, CursorMode.Auto);
    }

    public void CloseRope()
    {
        if (enabled == true)
        {
            _quit1.SetActive(true);
            _quit2.SetActive(false);
            _cursor.enabled = true;
            _levelManager.enabled = true;
            _rope.SetActive(true);
            enabled = false;
            UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            _first = null;
            _second = null;
            // After a finished rope, CreateRope has already cleared _point1, so the new rope keeps
            // its anchors; when Escape ends placement after one click, the lone start anchor is
            // destroyed.
            Destroy(_point1);
        }
    }

    private void CreateRope()
    {
        GameObject _ropeObject = new GameObject();
        // A new GameObject carries the Rope, given both clicked objects and their anchors.
        _ropeObject.AddComponent<Rope>().Settings(_first.transform, _second.transform, _material, _point1.transform, _point2.transform);

        _first = null;
        _second = null;
        _point1 = null;
        _point2 = null;
    }
}
