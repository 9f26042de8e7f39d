/*
 * Sells or hands out a product on click. A free store gives it straight to the hook, while a paid
 * one first needs enough coins lying in a 0.9-unit square at _vecCash. The product appears at the
 * mouse position with the store's rotation. A Bundle product gets this store's mode and use count
 * but keeps its own garden. Paying destroys every coin found and asks the EconomyManager to return
 * the change.
 */
using UnityEngine;

public class Store : MonoBehaviour
{
    public EconomyManager _economyManager;
    public Hook _hook;
    public GameObject _product;
    public bool _shopType;
    public LayerMask _layerMoney;
    [Header("Bundles")]
    public int _bundleNum;
    public int _bundleMode;
    public int _bundleLot;
    [Header("Shop")]
    public Vector2 _vecCash;
    public int _price;
    private void OnMouseDown()
    {
        if (!_shopType)
        {
            _hook.ActivateHook(CreateProduct());
        }
        else
        {
            if (checkPay())
            {
                _hook.ActivateHook(CreateProduct());
            }
        }
    }
    GameObject CreateProduct()
    {
        GameObject _obj = Instantiate(_product);
        _obj.name = _product.name;
        // Converts the mouse's screen position to world space and keeps only x and y.
        _obj.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        _obj.transform.rotation = transform.rotation;
        if (_obj.GetComponent<Bundle>())
        {
            _obj.GetComponent<Bundle>().Settings(_bundleMode, _bundleLot, _obj.GetComponent<Bundle>()._garden);
        }
        return _obj;
    }
    bool checkPay()
    {
        int _prices = 0;
        Collider2D[] _moneys = Physics2D.OverlapBoxAll(_vecCash, Vector2.one * 0.9f, 0, _layerMoney);
        for (int i = 0; i < _moneys.Length; i++)
        {
            switch (_moneys[i].name)
            {
                case "1rub":
                    _prices += 1;
                    break;
                case "10rub":
                    _prices += 10;
                    break;
                case "50rub":
                    _prices += 50;
                    break;
                case "100rub":
                    _prices += 100;
                    break;
                case "500rub":
                    _prices += 500;
                    break;
                case "1000rub":
                    _prices += 1000;
                    break;
                case "5000rub":
                    _prices += 5000;
                    break;
            }
        }
        // For example, with a price of 120 and a 100 and a 50 on the spot, the sum is 150, both
        // coins are destroyed, and 30 is returned at _vecCash.
        if (_prices >= _price)
        {
            for (int i = 0; i < _moneys.Length; i++)
            {
                Destroy(_moneys[i].gameObject);
            }
            _economyManager.Pay(_vecCash, _prices - _price);
            return true;
        }
        else
        {
            return false;
        }
    }
}
