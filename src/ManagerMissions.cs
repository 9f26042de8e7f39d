/*
 * Runs a queue of tasks for one Slavik. ManagerMissions keeps a list of State objects, passes its
 * per-frame Update to the head of the list, and removes the head when that task calls EndMission.
 * When a task finds its target out of reach, it calls CreateExtraPath, which installs a temporary
 * PathMission. That path runs instead of the head until the character arrives or gives up, and
 * then the head task resumes. Enter runs through StartMission and Exit runs through
 * CompleteMission, and many tasks do their real work in Exit. Objects that are picked up are
 * applied to the character by checkItem according to their tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Walks the character to a fixed point or toward a Transform that may move, and reports arrival
/// within 2 units. That radius is no larger than the reach used by the tasks that request these
/// paths, so their own distance check passes after the path ends.
/// </summary>
public class PathMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    /// <summary>
    /// Used only when no Transform was given. In object mode it keeps its default of (0,0).
    /// </summary>
    private Vector2 _positionVec;
    private Transform _currentObj;
    /// <summary>
    /// Records the target mode chosen at construction. It stays true even after the Transform is
    /// destroyed, so Enter and checkDistance test _currentObj itself.
    /// </summary>
    private bool _obj;

    // Конструктор для точек, которые задаются вручную
    public PathMission(Slavik slavik, ManagerMissions manager, Vector2 _vec, Transform obj)
    {
        _slavik = slavik;
        _manager = manager;
        // Unity's bool conversion makes a null or already-destroyed Transform fall back to the
        // fixed point _vec.
        if (obj)
        {
            _currentObj = obj;
            _obj = true;
        }
        else
        {
            _positionVec = _vec;
        }
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {

        if (!_obj)
        {
            // Faces the target horizontally: Mirror(1) when the target is to the right, and
            // Mirror(-1) otherwise, including when the x values are equal.
            if (_positionVec.x > _slavik.transform.position.x)
            {
                _slavik.Mirror(1);
            }
            else
            {
                _slavik.Mirror(-1);
            }
        }
        else
        {
            if (_currentObj)
            {
                if (_currentObj.position.x > _slavik.transform.position.x)
                {
                    _slavik.Mirror(1);
                }
                else
                {
                    _slavik.Mirror(-1);
                }
            }
            else
            {
                // If the target was destroyed before Enter, the animation is left unchanged. The
                // next Update's checkDistance returns true for the missing Transform and ends the
                // path.
                return;
            }
        }


        // _blockType is set while a Block is carried, and in that case animation 3 is used instead
        // of animation 1.
        if (!_manager._blockType)
        {
            _slavik.SetAnimation(1);
        }
        else
        {
            _slavik.SetAnimation(3);
        }
    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        // On arrival, _ladderType is reset to 0 and EndMission is called. For an extra path this
        // clears _extraBool so the requesting task resumes; a queued PathMission is instead
        // removed from the list.
        if (checkDistance())
        {
            _manager.EndMission();
            _slavik._ladderType = 0;
        }
        else
        {
            // Only object targets can move away, so the 30-unit test applies to them alone.
            // checkDistance has already returned true for a destroyed Transform, so _currentObj is
            // live here.
            if (_obj)
            {
                // A path that follows a moving object is abandoned after the gap grows beyond 30
                // units. The temporary path is cleared and the mission that asked for it is
                // removed, so that mission does not immediately request a new path.
                if (Vector2.Distance(_currentObj.position, _slavik.transform.position) > 30f)
                {
                    _manager._extraBool = false;
                    _manager.EndMission();
                    _slavik._ladderType = 0;
                }
            }
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
    }

    // Checking distance
    public bool checkDistance()
    {
        // Each call also updates _slavik._ladderType: 1 when the target is higher, 0 when it is
        // lower, and unchanged at equal height. Example: target (5,3) and character (0,0) give 1
        // and a distance of about 5.83, so the method returns false.
        if (!_obj)
        {
            if (_positionVec.y < _slavik.transform.position.y)
            {
                _slavik._ladderType = 0;
            }
            else if (_positionVec.y > _slavik.transform.position.y)
            {
                _slavik._ladderType = 1;
            }
            if (Vector2.Distance(_positionVec, _slavik.transform.position) <= 2f)
            {
                return true;
            }
        }
        else
        {
            // A destroyed followed object counts as arrival, so the path ends instead of waiting
            // for a missing target.
            if (!_currentObj)
            {
                return true;
            }
            if (_currentObj.position.y < _slavik.transform.position.y)
            {
                _slavik._ladderType = 0;
            }
            else if (_currentObj.position.y > _slavik.transform.position.y)
            {
                _slavik._ladderType = 1;
            }
            if (Vector2.Distance(_currentObj.position, _slavik.transform.position) <= 2f)
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Fetches one item and carries it to _positionVec in two phases. While _haveItem is false the
/// target is the item; once it is true the target is the destination. The first Exit takes the item
/// into the hand, and the second drops it and ends the task.
/// </summary>
public class DeliveryMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Vector2 _positionVec;
    private GameObject _item;
    private Sprite _itemSprite;
    private bool _haveItem;


    public DeliveryMission(Slavik player, ManagerMissions manager, GameObject item, Vector2 _vec)
    {
        _slavik = player;
        _manager = manager;
        _positionVec = _vec;
        _item = item;
        // The sprite is read here, so the constructor needs a non-null item with a SpriteRenderer.
        // Exit later shows this sprite in the hand after the world object has been destroyed.
        _itemSprite = item.GetComponent<SpriteRenderer>().sprite;
    }

    public override void Enter()
    {
        // A true result means checkDistance has already ended the task or requested a path. Facing
        // and animation 2 are therefore set only when Enter starts within reach.
        if (checkDistance())
        {
            return;
        }
        else
        {
            if (!_haveItem)
            {
                // A positive difference means the target lies to the left, so the character
                // mirrors to -1.
                if (_slavik.transform.position.x - _item.transform.position.x > 0f)
                {
                    _slavik.Mirror(-1);
                }
                else
                {
                    _slavik.Mirror(1);
                }
            }
            else
            {
                if (_slavik.transform.position.x - _positionVec.x > 0f)
                {
                    _slavik.Mirror(-1);
                }
                else
                {
                    _slavik.Mirror(1);
                }
            }
            _slavik.SetAnimation(2);
        }
    }

    public override void Update()
    {
        // All per-frame work happens inside checkDistance. It either requests a path toward the
        // current target or ends the task if the item has vanished.
        if (checkDistance())
        {
            return;
        }
    }

    public override void Exit()
    {
        if (!_haveItem)
        {
            // Unity's == treats a destroyed object as null, so an item destroyed elsewhere ends
            // the task.
            if (_item == null)
            {
                _manager.EndMission();
                return;
            }
            // Carrying a Block switches path walking to animation 3 until the second Exit clears
            // _blockType.
            if (_item.tag == "Block")
            {
                _manager._blockType = true;
            }
            _manager._handItem.GetComponent<SpriteRenderer>().sprite = _itemSprite;
            _manager._handItem.SetActive(true);
            _manager.Destroyer(_item);
            _haveItem = true;
        }
        else
        {
            // Second call: the delivery is done, so the hand is emptied and the task is removed.
            _manager._blockType = false;
            _manager._handItem.SetActive(false);
            _manager.EndMission();
        }


    }

    // Checking distance
    public bool checkDistance()
    {
        // A true result tells Enter and Update to stop, and it never means arrival. It means the
        // task ended or a path was started. False means the current target is within 2 units.
        if (!_haveItem)
        {
            if (_item == null)
            {
                // _blockType is cleared so that later paths do not use the carrying animation.
                _manager.EndMission();
                _manager._blockType = false;
                return true;
            }
            if (Vector2.Distance(_item.transform.position, _slavik.transform.position) > 2f)
            {
                // The Transform is passed so the path follows the item if it moves.
                _manager.CreateExtraPath(_item.transform.position, _item.transform);
                return true;
            }
        }
        else if (Vector2.Distance(_positionVec, _slavik.transform.position) > 2f)
        {

            _manager.CreateExtraPath(_positionVec, null);
            return true;
        }
        return false;
    }

}

/// <summary>
/// Picks the first child of the Manager object within 10 units, walks to it, and takes it through
/// checkItem in Exit.
/// </summary>
public class ThiefMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private GameObject manager;
    private GameObject _currentItem;

    // Конструктор
    public ThiefMission(Slavik slavik)
    {
        _slavik = slavik;
        _manager = slavik._manager;
        manager = GameObject.Find("Manager");
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        // A target found on an earlier Enter is kept, so re-entering does not switch items.
        if (!_currentItem)
        {
            if (!FindItem())
            {
                _manager.EndMission();
                return;
            }
        }

        // This check only reports distance and does not request a path. When the item is far,
        // Enter waits without an animation and Update requests the path.
        if (checkDistance())
        {
            return;
        }
        _slavik.SetAnimation(2);
    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        if (!_currentItem)
        {
            _manager.EndMission();
        }
        else
        {
            if (checkDistance())
            {
                // The path follows the item's Transform. This Update is not called again until the
                // path ends, because the manager runs only the extra path while _extraBool is set.
                _manager.CreateExtraPath(_currentItem.transform.position, _currentItem.transform);
            }
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
        if (!_currentItem)
        {
            return;
        }
        // checkItem applies the item by tag and destroys it for the tags it handles. Objects with
        // other tags stay in place.
        _manager.checkItem(_currentItem);
        _manager.EndMission();
        _slavik.CreateBalloon(_slavik._baloonPoint);
    }


    private bool FindItem()
    {
        // Children are checked in hierarchy order and the first one within 10 units wins, whatever
        // its tag or whichever is nearest. Example: children at distances 12, 8 and 3, in that
        // order, select the one at 8.
        foreach (Transform i in manager.transform)
        {

            if (Vector2.Distance(i.position, _slavik.transform.position) < 10f)
            {
                _currentItem = i.gameObject;
                return true;
            }
        }
        return false;
    }

    // Checking distance
    private bool checkDistance()
    {
        // A distance of exactly 2 counts as in reach, which matches PathMission's arrival test.
        if (Vector2.Distance(_currentItem.transform.position, _slavik.transform.position) > 2f)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Buys a product at a cash point. It walks to _positionVec, reserves the product at the shop, and
/// waits for it to appear in a 0.9-unit square there. Exit then takes the product, pays and closes
/// the reservation.
/// </summary>
public class DealMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Vector2 _positionVec;
    private bool _searchProduct;
    private GameObject _item;
    private string _productName;
    private bool _boxType;
    private int _lot;
    private int _price;
    private Shop _shop;

    public DealMission(Slavik player, ManagerMissions manager, Vector2 _vec, string productName, bool boxType, int lot, int price, Shop shop)
    {
        _slavik = player;
        _manager = manager;
        _positionVec = _vec;
        _productName = productName;
        _boxType = boxType;
        _lot = lot;
        _price = price;
        _shop = shop;
    }

    public override void Enter()
    {
        // Reset on every Enter so that animation 2 plays once after the product is seen.
        _searchProduct = true;

        if (checkDistance())
        {
            return;
        }
        else
        {
            if (_slavik.transform.position.x - _positionVec.x > 0f)
            {
                _slavik.Mirror(-1);
            }
            else
            {
                _slavik.Mirror(1);
            }
            // Booking happens only when Enter runs within 2 units, because in the far case Enter
            // returned above after requesting a path.
            if (_shop != null)
            {
                _shop.Booking(_productName, _lot);
            }
        }
    }

    public override void Update()
    {
        if (checkDistance())
        {
            return;
        }
        // checkProduct runs first and refreshes _item every frame. _searchProduct stops the
        // animation from being restarted on later frames.
        if (checkProduct() && _searchProduct)
        {
            _slavik.SetAnimation(2);
            _searchProduct = false;
        }

    }


    public override void Exit()
    {
        // No product was found, or it was destroyed, so the task ends without paying.
        if (_item == null)
        {
            _manager.EndMission();
            return;
        }
        // The box is checked again. If it no longer matches, Exit returns and the task stays at
        // the head without paying.
        if (_boxType)
        {
            if (!_item.GetComponent<Box>().checkBox(_productName, _lot))
            {
                return;
            }
        }
        _manager.checkItem(_item);
        // A price of 0 or less skips the payment to the cash point.
        if (_price > 0)
        {
            _manager._economyManager.Pay(_positionVec, _price);
        }
        if (_shop != null)
        {
            _shop.ReviewBook();
        }
        _manager.EndMission();
    }

    // Checking distance
    public bool checkDistance()
    {
        if (Vector2.Distance(_positionVec, _slavik.transform.position) > 2f)
        {
            _manager.CreateExtraPath(_positionVec, null);
            return true;
        }
        return false;
    }


    public bool checkProduct()
    {
        // The square is 0.9 by 0.9 units, centred on the cash point, unrotated, and checked on all
        // layers.
        Collider2D[] _product = Physics2D.OverlapBoxAll(_positionVec, Vector2.one * 0.9f, 0);
        for (int i = 0; i < _product.Length; i++)
        {
            // Loose products match by exact object name. In box mode only objects named Box are
            // considered, and checkBox tests their contents.
            if (!_boxType)
            {
                if (_product[i].name == _productName)
                {
                    _item = _product[i].gameObject;
                    return true;
                }
            }
            else
            {
                if (_product[i].name == "Box")
                {
                    if (_product[i].GetComponent<Box>().checkBox(_productName, _lot))
                    {
                        _item = _product[i].gameObject;
                        return true;
                    }
                    else
                    {
                        // The first Box that fails checkBox ends the search with false, even if
                        // another matching Box is in the same square.
                        return false;
                    }
                }
            }
        }
        return false;
    }

}

/// <summary>
/// Pays a fixed price at a cash point with coins placed there. Once the coin values found on the
/// money layer reach _price, Exit pays out the change and destroys the coins.
/// </summary>
public class PayDayMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Vector2 _positionVec;
    private bool _searchProduct;
    private int _price;
    private int _haveMoney;
    /// <summary>
    /// _pay and _haveMoney are set only by a successful checkProduct. Exit reads them, so it
    /// expects that to have happened first.
    /// </summary>
    private Collider2D[] _pay;
    public LayerMask layerMaskMoney;

    public PayDayMission(Slavik player, ManagerMissions manager, Vector2 _vec, int price, LayerMask mon)
    {
        _slavik = player;
        _manager = manager;
        _positionVec = _vec;
        _price = price;
        layerMaskMoney = mon;

    }

    public override void Enter()
    {
        _searchProduct = true;

        // Enter only turns the character toward the cash point. Distance checks and path requests
        // happen in Update.
        if (_slavik.transform.position.x - _positionVec.x > 0f)
        {
            _slavik.Mirror(-1);
        }
        else
        {
            _slavik.Mirror(1);
        }
    }

    public override void Update()
    {
        if (checkDistance())
        {
            return;
        }
        if (checkProduct() && _searchProduct)
        {
            _slavik.SetAnimation(2);
            _searchProduct = false;
        }

    }


    public override void Exit()
    {
        // The change is 0 or more, because checkProduct stores only sums that reach the price.
        // Example: coins of 100, 50 and 10 against a price of 150 sum to 160, giving change of 10.
        _manager._economyManager.Pay(_positionVec, _haveMoney - _price);
        // Every stored collider is destroyed, including money-layer objects whose names matched no
        // coin value.
        for (int i = 0; i < _pay.Length; i++)
        {
            _manager.Destroyer(_pay[i].gameObject);
        }
        _manager.EndMission();
    }

    // Checking distance
    public bool checkDistance()
    {
        if (Vector2.Distance(_positionVec, _slavik.transform.position) > 2f)
        {
            _manager.CreateExtraPath(_positionVec, null);
            return true;
        }
        return false;
    }


    public bool checkProduct()
    {
        int _money = 0;
        // Unlike DealMission's search, this one is filtered by layerMaskMoney, which is taken from
        // the manager when the task is created.
        Collider2D[] _product = Physics2D.OverlapBoxAll(_positionVec, Vector2.one * 0.9f, 0, layerMaskMoney);
        for (int i = 0; i < _product.Length; i++)
        {
            // A coin's value comes only from its exact object name. Any other name adds 0.
            switch (_product[i].name)
            {
                case "1rub":
                    _money += 1;
                    break;
                case "10rub":
                    _money += 10;
                    break;
                case "50rub":
                    _money += 50;
                    break;
                case "100rub":
                    _money += 100;
                    break;
                case "500rub":
                    _money += 500;
                    break;
                case "1000rub":
                    _money += 1000;
                    break;
                case "5000rub":
                    _money += 5000;
                    break;
            }
        }
        // On failure, _pay and _haveMoney keep their earlier values.
        if (_money >= _price)
        {
            _pay = _product;
            _haveMoney = _money;
            return true;
        }
        return false;
    }

}

/// <summary>
/// Throws one item named in the manager's _items list. The character must be on the ground; the
/// task plays animation 8, and Exit spawns the item at the hand and pushes it.
/// </summary>
public class ThrowingMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private string _currentItem;
    private ItemManager manager;
    // Конструктор
    public ThrowingMission(Slavik slavik, string _item)
    {
        _slavik = slavik;
        _manager = slavik._manager;
        _currentItem = _item;
        manager = GameObject.Find("Manager").GetComponent<ItemManager>();
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        // The ground test and the list check must both pass before the animation starts. If either
        // fails, the task ends at once.
        if (!_slavik.isGround())
        {
            _manager.EndMission();
            return;
        }
        if (!CheckItem())
        {
            _manager.EndMission();
            return;
        }
        _slavik.SetAnimation(8);

    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        // Leaving the ground at any point before Exit cancels the throw.
        if (!_slavik.isGround())
        {
            _manager.EndMission();
            return;
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
        // The object created by ItemManager starts at the hand's position. It needs a Rigidbody2D
        // for the force that follows.
        GameObject _item = manager.CreateItem(_currentItem);
        _item.transform.position = _manager._handItem.transform.position;
        // The horizontal force is scaled by _slavik._rever. Example: a _rever of -1 gives a force
        // of (-100, 50).
        _item.GetComponent<Rigidbody2D>().AddForce(new Vector2(100f * _slavik._rever, 50f));
        // Only one matching entry is removed, so a name listed twice allows a second throw.
        DeleteItem();
        ActivationItem(_item);
        _manager.EndMission();
    }



    //
    // Дополнительные функции
    //

    private bool CheckItem()
    {
        for (int i = 0; i < _manager._items.Count; i++)
        {
            if (_currentItem == _manager._items[i])
            {
                return true;
            }
        }
        return false;
    }

    private void DeleteItem()
    {
        for (int i = 0; i < _manager._items.Count; i++)
        {
            if (_currentItem == _manager._items[i])
            {
                _manager._items.RemoveAt(i);
                return;
            }
        }
    }
    private void ActivationItem(GameObject _item)
    {
        // Objects with a Tnt component are activated as they are thrown. Others are simply thrown.
        if (_item.GetComponent<Tnt>())
        {
            _item.GetComponent<Tnt>().Activation();
        }
    }


}

//Класс отвечает за исполнение миссий
public class ManagerMissions : MonoBehaviour
{

    public Slavik _slavik;
    public EconomyManager _economyManager;
    public LayerMask layerMaskMoney;
    /// <summary>
    /// Holds the temporary PathMission created by CreateExtraPath. It runs instead of the head of
    /// _Missions while _extraBool is true.
    /// </summary>
    public State _ExtraMission;

    public GameObject _hair;
    public GameObject _cap;
    public GameObject _mask;
    public GameObject _handItem;
    public GameObject _weapon;
    public GameObject _weaponBack;
    public GameObject _backpack;
    public GameObject _pickaxe;

    /// <summary>
    /// Task queue. Index 0 is the running task and later entries wait; EndMission removes index 0.
    /// </summary>
    public List<State> _Missions = new List<State>();


    /// <summary>
    /// _extraBool chooses between the extra path and the queue head in StartMission, Update and
    /// EndMission. PathMission clears it before calling EndMission when it needs the head task
    /// dropped.
    /// </summary>
    [Header("Tasks")]
    public bool _extraBool = false;
    public bool _blockType = false;

    // Sellman
    public List<string> _items = new List<string>();
    /// <summary>
    /// PolicemanMission treats a character as a criminal when this value differs from 100 by more
    /// than 25.
    /// </summary>
    public float _reputation = 100f;

    [Header("Buyer")]
    public string _productName;
    public bool _boxType;
    public int _lot;
    /// <summary>
    /// Coins taken through checkItem raise this value. Purchases with a Price component lower it by
    /// what EconomyManager.Buy returns.
    /// </summary>
    public int _money;

    // Метод запускает постоянные миссии
    public void StartMission()
    {
        // Calls Enter on the active task. With _extraBool false, at least one task must be queued.
        if (!_extraBool)
        {
            _Missions[0].Enter();
        }
        else
        {
            _ExtraMission.Enter();
        }

    }

    // Метод обновляет постоянные миссии
    public void Update()
    {
        // Unity calls this every frame while the component is enabled. During an extra path the
        // head task gets no Update, so a task that requests a path from its Update does so only
        // once per path.
        if (!_extraBool)
        {
            _Missions[0].Update();
        }
        else
        {
            _ExtraMission.Update();
        }

    }

    // Метод для закрытия выполненной постоянной миссии
    public void EndMission()
    {
        // With an empty list nothing changes, even if an extra path is active.
        if (_Missions.Count != 0)
        {
            if (!_extraBool)
            {
                // The next task is not entered here. It starts receiving Update on later calls
                // without EndMission calling its Enter.
                _Missions.RemoveAt(0);
                if (_Missions.Count == 0)
                {
                    // Disabling stops Unity's Update calls until CreateMission or CreateExtraPath
                    // enables the component again.
                    this.enabled = false;
                }
                _slavik.SetAnimation(0);
            }
            else
            {
                // Ending the extra path only clears the flag. The head task keeps its state and
                // resumes on the next Update.
                _extraBool = false;
                if (_Missions.Count == 0)
                {
                    this.enabled = false;
                }
                _slavik.SetAnimation(0);
            }

        }
    }

    //
    // Методы, которые надо использовать в сиквилих
    //

    // Переключает миссии по желанию
    public void CreateExtraPath(Vector2 _vec, Transform _transform)
    {
        // Replaces any previous extra path and enables the component. The new path's Enter runs at
        // once, which turns the character toward the target.
        _ExtraMission = new PathMission(_slavik, this, _vec, _transform);
        this.enabled = true;
        _extraBool = true;
        StartMission();
    }

    // Создает миссию перемещения в точку
    public void CreatePathMission(Vector2 _vec, Transform _transform)
    {
        CreateMission(new PathMission(_slavik, this, _vec, _transform));
    }

    // Создает миссию доставки
    public void CreateDeliveryMission(GameObject _obj, Vector2 _vec)
    {
        CreateMission(new DeliveryMission(_slavik, this, _obj, _vec));
    }
    //Создает миссию продажи
    public void CreateDealMission(Vector2 _vecCash, string productName, bool boxType, int lot, int price, Shop shop)
    {
        CreateMission(new DealMission(_slavik, this, _vecCash, productName, boxType, lot, price, shop));
    }
    //Создает миссию оплаты за квартиру
    public void CreatePayDayMission(Vector2 _vecCash, int price)
    {
        CreateMission(new PayDayMission(_slavik, this, _vecCash, price, layerMaskMoney));
    }
    //Миссия пойти на битву
    public void CreateBattleOpponent(Slavik slavik)
    {
        CreateMission(new BattleMission(_slavik, this, slavik));
    }

    //Миссия найти еду
    public void CreateEating(GameObject _eat)
    {
        CreateMission(new EatMission(_slavik, _eat));
    }

    //Миссия грабителя
    public void CreateThiefMission()
    {
        CreateMission(new ThiefMission(_slavik));
    }


    //Миссия путешественника
    public void CreateJourneyMission()
    {
        CreateMission(new JourneyMission(_slavik));
    }

    //Миссия полицейского
    public void CreatePolicemanMission()
    {
        CreateMission(new PolicemanMission(_slavik));
    }

    //Миссия банкира
    public void CreateBankerMission()
    {
        CreateMission(new BankerMission(_slavik));
    }

    //Миссия метания
    public void CreateThrowingMission(string _item)
    {
        CreateMission(new ThrowingMission(_slavik, _item));
    }

    //Миссия задора
    public void CreateDanceMission()
    {
        CreateMission(new DanceMission(_slavik));
    }

    private void CreateMission(State s)
    {
        _Missions.Add(s);
        // A task is started only when the manager was disabled and this is the only queued task.
        // Example: adding A to an empty, disabled manager enters A, while adding B as A runs only
        // queues B.
        if (!this.enabled)
        {
            this.enabled = true;
            if (_Missions.Count == 1)
            {
                StartMission();
            }
        }
    }


    // Метод для принудительного закрытия постоянной миссии
    public void CompleteMission()
    {
        // Runs the head task's Exit. Whether the task ends depends on that Exit.
        if (_Missions.Count != 0)
        {
            _Missions[0].Exit();
        }
    }


    //
    // Дополнительные функции
    //
    public void Destroyer(GameObject _item)
    {
        Destroy(_item);
    }


    public void checkItem(GameObject _item)
    {
        // The tag selects the effect. Tags other than Item, Block, Cloth, Weapon and Money do
        // nothing and leave the object in place.
        switch (_item.tag)
        {
            case "Item":
                _blockType = false;
                // The Item and Block cases differ only in _blockType, which changes the walking
                // animation while the object is carried.
                _handItem.GetComponent<SpriteRenderer>().sprite = _item.GetComponent<SpriteRenderer>().sprite;
                _handItem.SetActive(true);
                if (_item.GetComponent<Price>())
                {
                    _money -= _economyManager.Buy(_item.name, _item.transform.position);
                }
                Destroy(_item);
                break;
            case "Block":
                _blockType = true;
                _handItem.GetComponent<SpriteRenderer>().sprite = _item.GetComponent<SpriteRenderer>().sprite;
                _handItem.SetActive(true);
                if (_item.GetComponent<Price>())
                {
                    _money -= _economyManager.Buy(_item.name, _item.transform.position);
                }
                Destroy(_item);
                break;
            case "Cloth":
                // Cloth shows the cap and sets armor from the _index of the Hot component, so that
                // component must be present.
                _cap.SetActive(true);
                _slavik._armor = _item.GetComponent<Hot>()._index;
                if (_item.GetComponent<Price>())
                {
                    _money -= _economyManager.Buy(_item.name, _item.transform.position);
                }
                Destroy(_item);
                break;
            case "Weapon":
                // Weapon sets the damage that BattleMission later varies by -5 to +5, and shows
                // the weapon on the back.
                _slavik._damage = _item.GetComponent<Hot>()._index;
                _weaponBack.SetActive(true);
                if (_item.GetComponent<Price>())
                {
                    _money -= _economyManager.Buy(_item.name, _item.transform.position);
                }
                Destroy(_item);
                break;
            case "Money":
                // A coin's value comes from its exact object name. Example: picking up 500rub with
                // no Price component raises _money by 500.
                switch (_item.name)
                {
                    case "1rub":
                        _money += 1;
                        break;
                    case "10rub":
                        _money += 10;
                        break;
                    case "50rub":
                        _money += 50;
                        break;
                    case "100rub":
                        _money += 100;
                        break;
                    case "500rub":
                        _money += 500;
                        break;
                    case "1000rub":
                        _money += 1000;
                        break;
                    case "5000rub":
                        _money += 5000;
                        break;
                }
                if (_item.GetComponent<Price>())
                {
                    _money -= _economyManager.Buy(_item.name, _item.transform.position);
                }
                Destroy(_item);
                break;
        }
    }


}

/// <summary>
/// Walks to the first Money-tagged child of Manager within 10 units, deposits its value through
/// Enternet.PutMoney, and destroys the coin.
/// </summary>
public class BankerMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private GameObject manager;
    private Enternet _enternet;
    private GameObject _currentMoney;

    // Конструктор
    public BankerMission(Slavik slavik)
    {
        _slavik = slavik;
        _manager = slavik._manager;
        manager = GameObject.Find("Manager");
        // Both the Manager and Enternet objects are looked up by name once, when the task is
        // created.
        _enternet = GameObject.Find("Enternet").GetComponent<Enternet>();
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        if (!_currentMoney)
        {
            if (!FindMoney())
            {
                _manager.EndMission();
                return;
            }
        }

        // When the coin is far, Enter waits without an animation and Update requests a path that
        // follows the coin.
        if (checkDistance())
        {
            return;
        }
        _slavik.SetAnimation(2);
    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        if (!_currentMoney)
        {
            _manager.EndMission();
        }
        else
        {
            if (checkDistance())
            {
                _manager.CreateExtraPath(_currentMoney.transform.position, _currentMoney.transform);
            }
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
        if (!_currentMoney)
        {
            return;
        }
        // An unrecognised name deposits nothing, but the coin is still destroyed below.
        switch (_currentMoney.name)
        {
            case "1rub":
                _enternet.PutMoney(1);
                break;
            case "10rub":
                _enternet.PutMoney(10);
                break;
            case "50rub":
                _enternet.PutMoney(50);
                break;
            case "100rub":
                _enternet.PutMoney(100);
                break;
            case "500rub":
                _enternet.PutMoney(500);
                break;
            case "1000rub":
                _enternet.PutMoney(1000);
                break;
            case "5000rub":
                _enternet.PutMoney(5000);
                break;
        }
        _manager.Destroyer(_currentMoney);
        _manager.EndMission();
    }


    private bool FindMoney()
    {
        foreach (Transform i in manager.transform)
        {

            // Distance is tested before the tag, and the first qualifying child in hierarchy order
            // is taken.
            if (Vector2.Distance(i.position, _slavik.transform.position) < 10f)
            {
                if (i.tag == "Money")
                {

                    _currentMoney = i.gameObject;
                    return true;
                }
            }
        }
        return false;
    }

    // Checking distance
    private bool checkDistance()
    {
        if (Vector2.Distance(_currentMoney.transform.position, _slavik.transform.position) > 2f)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Finds a nearby character whose reputation has drifted from 100, walks to it, and marks it as a
/// prisoner in Exit. After that, Enter and Exit do nothing, and the task ends when the prisoner is
/// destroyed or moves more than 10 units away.
/// </summary>
public class PolicemanMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Transform _characters;
    private GameObject _currentHuman;
    private bool _havePrisoner;

    // Конструктор
    public PolicemanMission(Slavik slavik)
    {
        _slavik = slavik;
        _manager = slavik._manager;
        // Candidates are the children of the object named Characters.
        _characters = GameObject.Find("Characters").transform;
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        if (_havePrisoner)
        {
            return;
        }
        if (!_currentHuman)
        {
            // CheckCriminal returns a GameObject, which Unity converts to false when none was
            // found.
            if (!CheckCriminal())
            {
                _manager.EndMission();
                return;
            }
        }
        if (checkDistance())
        {
            return;
        }
        else
        {
            _slavik.SetAnimation(2);
        }
    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        if (!_currentHuman)
        {
            _manager.EndMission();
        }
        else
        {
            // Checked on every frame this task runs itself: a target more than 10 units away ends
            // the task, whether or not a prisoner is held.
            if (Vector2.Distance(_currentHuman.transform.position, _slavik.transform.position) > 10f)
            {
                _manager.EndMission();
            }
            else
            {
                if (!_havePrisoner)
                {
                    // Before a prisoner is held, a gap of more than 2 units starts a path that
                    // follows the target's Transform.
                    if (checkDistance())
                    {
                        _manager.CreateExtraPath(_currentHuman.transform.position, _currentHuman.transform);
                    }
                }
            }
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
        // Once a prisoner is held, further Exit calls are ignored and the task can end only
        // through Update.
        if (_havePrisoner)
        {
            return;
        }
        if (!_currentHuman)
        {
            _manager.EndMission();
            return;
        }
        // Only a target with a Slavik component becomes a prisoner. Both characters get a balloon,
        // the prisoner's at its feet point.
        if (_currentHuman.GetComponent<Slavik>())
        {
            _havePrisoner = true;
            _currentHuman.GetComponent<Slavik>().CreateBalloon(_currentHuman.GetComponent<Slavik>()._baloonPointFeet);
            _slavik.CreateBalloon(_slavik._baloonPoint);
        }
    }

    //
    // Дополнительные функции
    //

    private GameObject CheckCriminal()
    {
        foreach (Transform i in _characters)
        {
            if (Vector2.Distance(i.position, _slavik.transform.position) < 10f)
            {
                if (i.GetComponent<Slavik>())
                {
                    // Reputation is read from the character's own ManagerMissions. Example: 70
                    // gives |70 - 100| = 30, which is above 25, so it is taken; 80 gives 20 and is
                    // skipped.
                    if (Mathf.Abs(i.GetComponent<ManagerMissions>()._reputation - 100f) > 25f)
                    {
                        _currentHuman = i.gameObject;
                        return _currentHuman;
                    }
                }
            }
        }
        return null;
    }

    // Checking distance
    private bool checkDistance()
    {
        if (Vector2.Distance(_currentHuman.transform.position, _slavik.transform.position) > 2f)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Moves within 2 units of an opponent, plays animation 5, and deals damage in Exit. Exit does not
/// end the task; it ends only when the opponent is gone.
/// </summary>
public class BattleMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Slavik _opponent;
    private bool _searchOpponent;

    public BattleMission(Slavik slavik, ManagerMissions manager, Slavik opponent)
    {
        _slavik = slavik;
        _manager = manager;
        _opponent = opponent;
    }

    public override void Enter()
    {
        if (!_opponent)
        {
            _manager.EndMission();
            return;
        }
        _searchOpponent = true;
        // Unlike the search tasks, this distance check itself starts a path that follows the
        // opponent.
        if (checkDistance())
        {
            return;
        }
        else
        {
            if (_slavik.transform.position.x - _opponent.transform.position.x > 0f)
            {
                _slavik.Mirror(-1);
            }
            else
            {
                _slavik.Mirror(1);
            }
        }
    }

    public override void Update()
    {
        if (!_opponent)
        {
            _manager.EndMission();
            return;
        }
        if (checkDistance())
        {
            return;
        }
        if (_searchOpponent)
        {
            _slavik.SetAnimation(5);
            _searchOpponent = false;
        }
    }

    public override void Exit()
    {
        if (!_opponent)
        {
            return;
        }
        // The integer overload of Random.Range excludes the upper bound, so the damage varies by
        // -5 to +5. Example: a _damage of 20 deals 15 to 25.
        _opponent.Attack(_slavik._damage + UnityEngine.Random.Range(-5, 6));
        _slavik.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    // Checking distance
    public bool checkDistance()
    {
        if (Vector2.Distance(_opponent.transform.position, _slavik.transform.position) > 2f)
        {
            _manager.CreateExtraPath(_opponent.transform.position, _opponent.transform);
            return true;
        }
        return false;
    }
}

/// <summary>
/// Walks to a given food object, picks it up with animation 7 on the first Exit, and eats it on the
/// second Exit. _haveEat separates the two phases.
/// </summary>
public class EatMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private bool _haveEat;
    private GameObject _currentEat;

    // Конструктор
    public EatMission(Slavik slavik, GameObject _eat)
    {
        _slavik = slavik;
        _manager = slavik._manager;
        _currentEat = _eat;
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        if (!_haveEat)
        {
            if (!_currentEat)
            {
                _manager.EndMission();
            }
            else
            {
                if (checkDistance())
                {
                    return;
                }
                else
                {
                    _slavik.SetAnimation(2);
                }
            }
        }
    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        // Update acts only during the approach. Once _haveEat is set, the task waits for the
        // second Exit.
        if (!_haveEat)
        {
            if (!_currentEat)
            {
                _manager.EndMission();
            }
            else
            {
                if (checkDistance())
                {
                    _manager.CreateExtraPath(_currentEat.transform.position, _currentEat.transform);
                }
            }
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {
        if (!_haveEat)
        {
            if (!_currentEat)
            {
                _manager.EndMission();
                return;
            }
            _haveEat = true;
            _slavik.SetAnimation(7);
            // checkItem applies the food by tag, so the second phase does not read _currentEat.
            _manager.checkItem(_currentEat);

        }
        else
        {
            _slavik.Eating();
            _manager.EndMission();
        }
    }

    //
    // Дополнительные функции
    //

    // Checking distance
   public bool checkDistance()
    {
        // The reach is 3 units, wider than PathMission's 2-unit arrival radius, so a finished path
        // leaves the food in reach unless it has moved.
        if (Vector2.Distance(_currentEat.transform.position, _slavik.transform.position) > 3f)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Runs while _slavik._hunger is at least 90 and ends as soon as it drops below that. A balloon is
/// shown once, when the task first starts.
/// </summary>
public class JourneyMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private bool _isWorking;

    // Конструктор
    public JourneyMission(Slavik slavik)
    {
        _slavik = slavik;
        _manager = slavik._manager;
    }


    // Срабатывает, когда на эту миссию переключаемся
    public override void Enter()
    {
        if (!checkIndicators())
        {
            _manager.EndMission();
            return;
        }
        else
        {
            // _isWorking stops the balloon from being created again on later Enter calls.
            if (_isWorking)
            {
                return;
            }
            _slavik.CreateBalloon(_slavik._baloonPoint);
            _isWorking = true;
        }

    }

    // Срабатывает каждый кадр, когда этот спрайт активен
    public override void Update()
    {
        if (!checkIndicators())
        {
            _manager.EndMission();
        }
    }

    // Когда мы выходим из этого спрайта
    public override void Exit()
    {

    }

    private bool checkIndicators()
    {
        // The threshold is inclusive. Example: 90 keeps the task running, while 89.9 ends it.
        if (_slavik._hunger >= 90f)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Plays animation 9 and counts Exit calls into _slavik._fun, ending the task once _fun passes 95.
/// </summary>
public class DanceMission : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;

    // Конструктор
    public DanceMission(Slavik slavik)
    {
        _slavik = slavik;
        _manager = _slavik._manager;
    }


    // Вызывается, когда на эту миссию переключаемся
    public override void Enter()
    {
        _slavik.SetAnimation(9);
    }

    // Вызывается каждый кадр, пока этот спрайт активен
    public override void Update()
    {

    }

    // Вызывается, когда мы выходим из этого спрайта
    public override void Exit()
    {
        // Each Exit adds 1. Example: 95 becomes 96, which is above 95 and ends the task, while 94
        // becomes 95 and the task stays.
        _slavik._fun++;
        if (_slavik._fun > 95f)
        {
            _manager.EndMission();
        }
    }
}
