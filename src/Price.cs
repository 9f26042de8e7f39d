/*
 * Settings turns the given object into a sprite drawn one sorting step above this object. It then
 * parents that sprite here so it moves along.
 */
using UnityEngine;

public class Price : MonoBehaviour
{
    public GameObject _price;
    public void Settings(GameObject price,Sprite _sp)
    {
        _price=price;
        _price.AddComponent<SpriteRenderer>().sprite=_sp;
        _price.GetComponent<SpriteRenderer>().sortingOrder=GetComponent<SpriteRenderer>().sortingOrder+1;
        _price.transform.parent=transform;
    }
}
