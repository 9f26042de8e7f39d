/*
 * Harvests wheat on click. It drops a "HayBlock" with the hay sprite where the wheat stood,
 * restores the bed's "GardenBed" name, and removes the wheat.
 */
using UnityEngine;

public class Wheat : MonoBehaviour
{
    int mode = 1;
    public Sprite _wheatHay;
    public GameObject _block;
    private void OnMouseDown()
    {
        Activation();
    }
    void Activation()
    {
        // mode starts at 1 and nothing here changes it.
        if(mode == 1)
        {
            CreateHay();
        }
    }
    void CreateHay()
    {
        GameObject _obj = new GameObject();
        _obj.transform.position = transform.position;
        _obj.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f;
        _obj.AddComponent<SpriteRenderer>().sprite = _wheatHay;
        _obj.GetComponent<SpriteRenderer>().material = GetComponent<SpriteRenderer>().material;
        _obj.GetComponent<SpriteRenderer>().sortingOrder = 1;
        // A newly added Rigidbody2D is dynamic by default, so the hay block falls under gravity.
        _obj.AddComponent<Rigidbody2D>();
        _obj.tag = "Block";
        _obj.name = "HayBlock";
        _block.name = "GardenBed";
        Destroy(gameObject);
    }
}
