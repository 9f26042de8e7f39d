/*
 * Generates customer orders. On start, and whenever ReviewBook clears the label, it picks a random
 * item or block, builds a deal mission for it through the mission manager, and sends a path
 * mission to (0, 58). Booking shows the booked display name and amount on the label. The name,
 * display-name and price arrays are parallel, so each index must describe the same product in
 * every array.
 */
using System;
using UnityEngine;

public class Shop : MonoBehaviour
{
    public ManagerMissions _currentSlavikManager;
    public CharacterManager _characterManager;
    public TextMesh _text;

    [Header("Items")]
    public string[] _itemName;
    public string[] _bookingItemName;
    public int[] _bookingItemPrice;
    [Header("Blocks")]
    public string[] _blockName;
    public string[] _bookingBlockName;
    public int[] _bookingBlockPrice;

    private void Start()
    {
        CreateClient();
    }
    public void ReviewBook()
    {
        _text.text = "";
        CreateClient();
    }
    public void Booking(string _name, int _lot)
    {
        string _bookingItem;
        // A name found among the items is shown with the item display name at the same index;
        // otherwise it is looked up among the blocks.
        if(Array.IndexOf(_itemName, _name) >= 0)
        {
            _bookingItem = _bookingItemName[Array.IndexOf(_itemName, _name)];
        }
        else
        {
            _bookingItem = _bookingBlockName[Array.IndexOf(_blockName, _name)];
        }
        _text.text = _bookingItem + " " + _lot.ToString();
    }
    void CreateClient()
    {
        CreateProduct(); // Создание заказчика
        _currentSlavikManager.CreatePathMission(new Vector2(0, 58),null);
    }
    void CreateProduct()
    {
        int _lot = 1;
        bool _lotbool = false;
        string _objName = "";
        int _objPrice = 0;
        // The integer Random.Range excludes its maximum, so this picks 0 or 1 with equal chance.
        switch (UnityEngine.Random.Range(0, 2))
        {
            case 0:
                int _rndObj = UnityEngine.Random.Range(0, _itemName.Length);
                _objName = _itemName[_rndObj];
                _objPrice = _bookingItemPrice[_rndObj];
                if(UnityEngine.Random.Range(0, 2) == 1)
                {
                    // Half of item orders ask for 2 to 9 units, while block orders always stay at
                    // 1.
                    _lot = UnityEngine.Random.Range(2, 10);
                    _lotbool = true;
                }
                break;
            case 1:
                int _rndBlock = UnityEngine.Random.Range(0, _blockName.Length);
                _objName = _blockName[_rndBlock];
                _objPrice = _bookingBlockPrice[_rndBlock];
                break;
        }
        // The total is the unit price times the amount; for example, a price of 15 with 4 units
        // gives 60.
        _currentSlavikManager.CreateDealMission(transform.position, _objName, _lotbool, _lot, _objPrice * _lot, this);
    }
}
