/*
 * Asset holding an item's prefab, its melting settings (a number, a colour and a name) and a
 * price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newitemclass", menuName = "ItemClass")]
public class ItemClass : ScriptableObject
{
    public GameObject _item;
    [Header("Melting")]
    public int _melting;
    public Color _waterColor;
    public string _waterName;   
    [Header("Economic")]
    public int _price;    
   
}
