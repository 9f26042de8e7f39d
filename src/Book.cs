/*
 * Open shows the book canvas and switches off the cursor, camera and level manager components, so
 * only the book responds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour
{
    [Header("Icons")]
    public Canvas _book;

    //System
    public Cursor _cursor;
    public Cam _cam;
    public LevelManager _manager;

    public void Open()
    {
        _book.enabled = true;
        _cursor.enabled = false;
        _cam.enabled = false;
        _manager.enabled = false;
    }

}
