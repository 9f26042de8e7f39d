/*
 * Asset describing one shop product: display name, picture, unit price and largest lot. A mode
 * value picks which of the grouped fields a purchase uses.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newshopclass", menuName = "ShopClass")]
public class ShopClass : ScriptableObject
{
    public string _productName;
    public Sprite _texProduct;
    public int _price;
    /// <summary>
    /// Upper bound for the quantity the shop lets the player choose.
    /// </summary>
    public int _lotMax = 10;
    public int _mode; //0 - item, 1 - block, 2 - bundle, 3 - item, 4 - jober
    [Header("Mode - 0")]
    public string _itemName;

    [Header("Mode - 1")]
    public Sprite _blockTex;

    [Header("Mode - 2")]
    public GameObject _bundle;
    public GardenClass _garden;

    [Header("Mode - 3")]
    public GameObject _item;

    [Header("Mode - 4")]
    public CharacterClass _jober;


}
