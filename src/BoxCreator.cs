/*
 * Gathers nailed planks under one holder object and turns them into a Box item once the frame is
 * complete. Activation passes only with exactly four child planks, each having a single child
 * named "Pin", which is the name a pin gets once it is driven in. A plank still holding a
 * "PlankPin", or holding more than one child, fails the check.
 */
using UnityEngine;

public class    BoxCreator : MonoBehaviour
{
    ItemManager _manager;
    private void Start()
    {
        _manager = GameObject.Find("Manager").GetComponent<ItemManager>();
    }
    public bool Activation()
    {
        if(transform.childCount == 4)
        {
            for(int i=0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.transform.childCount == 1)
                {
                    if(transform.GetChild(i).gameObject.transform.GetChild(0).name!="Pin")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                
            }
            CreateBox();
            return true;
        }
        return false;
    }
    void CreateBox()
    {
        Vector2 _vec=new Vector2();
        for(int i = 0; i < transform.childCount; i++)
        {
            _vec = new Vector2(_vec.x + transform.GetChild(i).position.x, _vec.y + transform.GetChild(i).position.y);
        }
        // This is the average of the four plank positions; dividing by 4 matches the count checked
        // in Activation.
        _vec = new Vector2(_vec.x / 4, _vec.y / 4);
        _manager.CreateItem("Box").transform.position = _vec;
        // Destroying the holder also removes the planks parented to it.
        Destroy(gameObject);
    }
}
