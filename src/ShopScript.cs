/*
 * Runs a shop page. Scroll steps through _product with clamping, Page shows the selected picture
 * and name, and Sum clamps the quantity and shows the total price. Buy checks the Enternet balance
 * against price times quantity, deducts the cost, refreshes the balance text and delivers by
 * product mode. Every delivery appears at height 50 above the computer. Characters get their
 * balloon from CharacterManager; every other delivery hangs from a red balloon by a rope.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour
{
    public Enternet _enternet;
    public ShopClass[] _product;
    /// <summary>
    /// Quantity starts at 1, the lowest value Sum allows.
    /// </summary>
    public int _currentSum = 1, _currentProduct;
    public Image _image;
    public Text _sum, _name, _price;
    public GameObject _box;
    public Material _material, _productMaterial;
    public GameObject _baloon;
    public CharacterManager _chM;

    // Start is called before the first frame update
    void Start()
    {
        Page();
    }

    public void Scroll(int _index)
    {
        // With four products at index 3, Scroll(1) stays at 3.
        _currentProduct = Mathf.Clamp(_currentProduct + _index, 0, _product.Length - 1);
        Page();
    }

    public void Sum(int _index)
    {
        // With _lotMax 10 and quantity 9, Sum(5) gives 10. Page calls Sum(0), so moving to a
        // product with a smaller limit cuts the quantity, e.g. 8 becomes 5.
        _currentSum = Mathf.Clamp(_currentSum + _index, 1, _product[_currentProduct]._lotMax);
        if (_sum)
            _sum.text = _currentSum.ToString();
        if (_price)
            _price.text = (_product[_currentProduct]._price * _currentSum).ToString() + " р.";
    }

    public void Buy()
    {
        // At price 30 and quantity 3 the balance must be at least 90; if it is short, nothing
        // changes.
        if (_enternet._summa < _product[_currentProduct]._price * _currentSum)
            return;

        _enternet._summa -= _product[_currentProduct]._price * _currentSum;
        _enternet.PutMoney(0);
        // A mode outside 0 to 4 matches no case, so the money is taken but nothing is delivered.
        switch (_product[_currentProduct]._mode)
        {
            case 0:
                CreateBox();
                break;
            case 1:
                CreateBlock();
                break;
            case 2:
                CreateBundle();
                break;
            case 3:
                CreateItem();
                break;
            case 4:
                CreateJober();
                break;
        }
    }

    private void CreateBox()
    {
        GameObject _obj = Instantiate(_box);
        _obj.transform.position = new Vector2(_enternet._computer.transform.position.x, 50);
        // The box is packed with the item name and the chosen count.
        _obj.GetComponent<Box>().Packaging(_product[_currentProduct]._itemName, _currentSum);
        _obj.name = "Box";
        CreateBalloon(_obj);
    }
    private void CreateBundle()
    {
        Bundle _b = Instantiate(_product[_currentProduct]._bundle).GetComponent<Bundle>();
        _b.transform.position = new Vector2(_enternet._computer.transform.position.x, 50);
        // The bundle keeps the quantity; Settings runs only when the product has a garden asset.
        _b._lot = _currentSum;
        if (_product[_currentProduct]._garden)
            _b.Settings(0, _currentSum, _product[_currentProduct]._garden);
        _b.GetComponent<SpriteRenderer>().sprite = _product[_currentProduct]._texProduct;
        _b.name = "Bundle";
        CreateBalloon(_b.gameObject);
    }

    private void CreateItem()
    {
        GameObject _obj = Instantiate(_product[_currentProduct]._item);
        _obj.transform.position = new Vector2(_enternet._computer.transform.position.x, 50);
        _obj.name = _product[_currentProduct]._item.name;
        // A Rigidbody2D is added when the prefab lacks one, so the item falls under the balloon.
        if (!_obj.GetComponent<Rigidbody2D>())
            _obj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        CreateBalloon(_obj);
    }

    private void Page()
    {
        _image.sprite = _product[_currentProduct]._texProduct;
        if (_name)
            _name.text = _product[_currentProduct]._productName;
        Sum(0);
    }

    private void CreateJober()
    {
        // The product's CharacterClass builds the character, which must have a Slavik component.
        Slavik _slav = _product[_currentProduct]._jober.CreateCharacter().GetComponent<Slavik>();
        _slav.transform.position = new Vector2(_enternet._computer.transform.position.x, 50);
        _slav.transform.parent = _chM._humans;
        _chM.CreateBaloon(_slav);
    }

    private void CreateBlock()
    {
        GameObject _obj = new GameObject();
        _obj.transform.position = new Vector2(_enternet._computer.transform.position.x, 50);
        // A 0.95 collider is slightly smaller than a unit cell.
        _obj.AddComponent<BoxCollider2D>().size = Vector2.one * 0.95f;
        _obj.AddComponent<SpriteRenderer>().sprite = _product[_currentProduct]._blockTex;
        _obj.GetComponent<SpriteRenderer>().sortingOrder = 1;
        _obj.GetComponent<SpriteRenderer>().material = _productMaterial;
        _obj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        // The block is named after its sprite, so blocks of the same texture share a name.
        _obj.name = _obj.GetComponent<SpriteRenderer>().sprite.name;
        _obj.tag = "Block";
        CreateBalloon(_obj);
    }

    private void CreateBalloon(GameObject _obj)
    {
        GameObject _b = Instantiate(_baloon);
        // The balloon starts 1.5 units above the object.
        _b.transform.position = new Vector2(_obj.transform.position.x, _obj.transform.position.y + 1.5f);
        _b.GetComponent<Balloon>().SetColor("Red", Vector2.zero, 10);


        GameObject _rope = new GameObject();
        // An empty child at the object's origin marks the rope's lower end; the rope is given the
        // balloon, the object, the rope material, the balloon's first child and this anchor.
        GameObject _pointBaloon = new GameObject();
        _pointBaloon.transform.position = _obj.transform.position;
        _pointBaloon.transform.parent = _obj.transform;
        _rope.AddComponent<Rope>().Settings(_b.transform, _pointBaloon.transform.parent.transform, _material, _b.transform.GetChild(0).gameObject.transform, _pointBaloon.transform);
    }
}
