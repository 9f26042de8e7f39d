/*
 * On a click, spawns a copy of _item at the mouse's world position and hands it to the hook,
 * giving it the prefab's name instead of the "(Clone)" name Instantiate would leave.
 */
using UnityEngine;

public class Bundles3 : MonoBehaviour
{
    public Hook _hook;
    public GameObject _item;
    private void OnMouseDown()
    {
        GameObject _obj = Instantiate(_item);
        _obj.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        _hook.ActivateHook(_obj);
        _obj.name = _item.name;
    }
}
