/*
 * When a crafting object named "ClayBall" or "CementBall" enters the trigger, it is replaced by
 * _item[0] or _item[1]. The new object is spawned at the mouse's world position and attached to
 * the hook.
 */
using UnityEngine;

public class Water2 : MonoBehaviour
{
    //0 - clay, 1 - cement
    public GameObject[] _item;
    public Hook _hook;
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Objects without Crafting, or with any other name, are ignored.
        if (other.GetComponent<Crafting>() != null)
        {
            switch (other.gameObject.name)
            {
                case "ClayBall":
                    CreateItem(other.gameObject, 0);
                    break;
                case "CementBall":
                    CreateItem(other.gameObject, 1);
                    break;
            }
        }
    }

    private void CreateItem(GameObject _ball, int _num)
    {
        GameObject _gm = Instantiate(_item[_num]);
        _gm.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        _hook.ActivateHook(_gm);
        _gm.name = _item[_num].name;
        // The ball is destroyed only after its replacement is hooked.
        Destroy(_ball);
    }
}
