/*
 * Runs a pot through fill, ready and drain cycles from four kinds of content: ore pieces or items
 * melted slot by slot, a single block melted in place, or a recipe filled with its liquid, then
 * completed with ingredients and stirring. _type records the content and _mode the stage. Each
 * Waring call advances melting by one step, while trigger contacts add recipes, ingredients and
 * bottles. Completion owns the level: reaching 1 moves to a ready stage and may start BlockMaker,
 * which after ten seconds offers the contents to the cook manager, and reaching 0 resets the pot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pot : MonoBehaviour
{
    public CookManager _cookManager;

    /// <summary>
    /// Stage values: 0 empty, 1 filling, 2 full, 3 awaiting stirring, 4 stirred; Keep and KeepBool
    /// only pour in 2 or 4.
    /// </summary>
    public int _mode;
    /// <summary>
    /// Content values: 0 none, 1 ore, 2 recipe, 3 block, 4 item; -1 is set when a non-recipe fill
    /// completes and blocks new content until a drain resets it to 0.
    /// </summary>
    public int _type;
    /// <summary>
    /// The y scale is the fill level from 0 to 1, and the name is the liquid name matched by Keep
    /// and passed to bottles and the cook manager.
    /// </summary>
    public Transform _water; //Level
    public SpriteRenderer _sp; //Color
    public SpriteRenderer _mixed;
    [Header("Ores - 1")]
    public Color _waterCol;
    /// <summary>
    /// Five slots read by index 0 to 4; PutOre fills the first free one.
    /// </summary>
    public GameObject[] _oresComplect;
    public ItemClass[] _orePass;
    /// <summary>
    /// The value handed on with the contents: summed ore melt values, the matched item's position
    /// in _itemPass, or the block's index, and 0 after a drain.
    /// </summary>
    public int _index;
    /// <summary>
    /// Next slot for OreWaring and ItemWaring, cycling 0 to 4 so each call works on a different
    /// piece.
    /// </summary>
    public int iteration;
    [Header("Recepting - 2")]
    public SpriteRenderer _recept;
    public RecipeClass _receptClass;
    /// <summary>
    /// Working copy of the recipe's ingredients, consumed by PutComponent; the recipe's own list is
    /// not altered here.
    /// </summary>
    public List<string> _currentRecept;
    [Header("Melting - 3")]
    public BlockClass[] _blockPass;
    public GameObject _currentBlock;
    [Header("MeltingItem - 4")]
    public ItemClass[] _itemPass;
    void Start()
    {
        _cookManager = GameObject.Find("Manager").GetComponent<CookManager>();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        // A recipe is only accepted by an empty pot that has none yet.
        if(_type==0 && other.GetComponent<Recept>() && !_receptClass)
        {
            _receptClass = other.GetComponent<Recept>()._recept;
            foreach(string _pass in _receptClass._currentRecept)
            {
                _currentRecept.Add(_pass);
            }
            _mixed.color = _receptClass._mixColor;
            // Alpha starts at 0 so Mix can raise it by 0.1 per fast spoon, reaching full after
            // ten.
            _mixed.color = new Color(_mixed.color.r,_mixed.color.g,_mixed.color.b,0);
            _sp.color = _receptClass._waterColor;
            _water.name = _receptClass._productName;
            _sp.name = _receptClass._productName;
            Destroy(other.gameObject);
            _recept.enabled=true;
            // The early return keeps the same contact from also being tested as an ingredient or a
            // bottle.
            _type=2;
            return;
        }
        // Ingredients are only taken in mode 2, and an object not on the list is left alone.
        if(_mode==2&&other.tag=="Item")
        {
            if(PutComponent(other.name))
            {
                Destroy(other.gameObject);
            }   
        }
        // The bottle must have its sprite disabled, and KeepBool drains 0.2 inside the condition
        // before the bottle receives the contents.
        if(other.name=="Bottle"&&!other.GetComponent<Bottle>()._sp.enabled&&KeepBool())
        {
            other.GetComponent<Bottle>().Put(_water.name,_sp.color,_index);
        }
    }
    public bool KeepBool()
    {
        if(_mode==2||_mode==4)
        {
            // Five bottle fills empty a full pot (1, 0.8, … 0), and at 0 Completion resets it.
            Completion(-0.2f,1);
            return true;
        }
        return false;
    }
    public bool Keep(string _checkName)
    {
        if(_mode == 2 || _mode ==4)
        {
            // Each matching request drains 0.01, so 100 calls empty a full pot, which matches a
            // mould's 100-unit capacity.
            if(_checkName == _water.name)
            {
                Completion(-0.01f,2);
                return true;
            }
        }
        return false;
    }
    //2 MODE
    public bool PutComponent(string _item)
    {
        // The if guards the whole loop; only the first matching entry is removed, so a repeated
        // ingredient must be added once per entry.
        if(_currentRecept!=null&&_mode==2)
        for(int i = 0;i<_currentRecept.Count;i++)
        {
            if(_currentRecept[i]==_item)
            {
                _currentRecept.RemoveAt(i);
                // The last ingredient completes the recipe: non-fire recipes start the stirring
                // poll, and fire recipes wait for Waring to call Mix.
                if(_currentRecept.Count==0)
                {
                    _mode=3;
                    if(!_receptClass._isFire)
                    {
                        StartCoroutine(Mixing());
                    }
                }
                return true;
            }
        }
        return false;
    }
    public void PutLiquid(string _liquid)
    {
        if(_type==2)
        {
            if(_mode==0)
            {
                // A matching liquid in mode 0 switches to mode 1 and falls through to the next
                // check, so the first call already adds 0.2; five calls fill from 0 to 1.
                if(_liquid==_receptClass._liquidName)
                {
                    _mode=1;
                    _mixed.enabled=true;
                }
            }
            if(_mode==1)
            {
                if(_liquid==_receptClass._liquidName)
                {
                    Completion(0.2f,1);
                }
            }
        }
    }
    public void Waring()
    {
        // Only an empty pot looks for new content, trying ore, then item, then block; recipe pots
        // and pots at -1 do no melting here.
        switch(_type)
        {
            case 0:
                if(FindOre())
                {
                    _water.name="Magma";
                    _sp.name="Magma";
                    _sp.color =_waterCol;
                    _mixed.color=_waterCol;
                    _type = 1;
                    _mode = 1;
                }
                else if(FindItem())
                {
                    // FindItem has just set _index to the matched entry, so that entry's liquid
                    // data is used.
                    _water.name=_itemPass[_index]._waterName;
                    _sp.name = _itemPass[_index]._waterName;
                    _sp.color = _itemPass[_index]._waterColor;
                    _mixed.color = _itemPass[_index]._waterColor;
                    _type=4;
                    _mode=1;
                }
                else if(FindBlock())
                {
                    // FindBlock has already set the name, colour and _index.
                    _type=3;
                    _mode=1;
                }
                break;
            case 1:
                OreWaring();
            break;
            case 3:
                BlockWaring();
            break;
            case 4:
                ItemWaring();
            break;
        }
        switch(_mode)
        {
            case 2:
                // In mode 2 each call restarts the ten-second BlockMaker wait and stops any other
                // coroutine on this pot.
                StopAllCoroutines();
                StartCoroutine(BlockMaker());
            break;
            case 3:
            // Fire recipes are stirred only here, one Mix per call, with a speed threshold of 1
            // instead of 3.
            if(_receptClass._isFire)
                {
                    Mix(1);
                }
            break;
        }
    }
    void OreWaring()
    {
        // At most one piece is worked per call, starting at iteration and skipping empty or spent
        // slots. A unit-scale piece shrinks 0.2 per visit and is spent after five visits, and each
        // visit adds 0.04, so five such pieces fill the pot in 25 visits.
        for(int i = iteration;i<5;i++)
       {
            if(_oresComplect[i]!=null)
            {
                if(_oresComplect[i].name!="Null")
                {
                    // Rounding to one decimal lets the scale reach exactly 0 after whole steps, so
                    // the spent test holds.
                    _oresComplect[i].transform.localScale = new Vector2((float)System.Math.Round(_oresComplect[i].transform.localScale.x-0.2f,1),(float)System.Math.Round(_oresComplect[i].transform.localScale.y-0.2f,1));
                    if(_oresComplect[i].transform.localScale.x==0)
                    {
                        // A spent ore adds its melt value to _index, and the object stays in its
                        // slot under the name Null until a drain.
                        CreateMetal(_oresComplect[i].name);
                        _oresComplect[i].name="Null";
                    }
                    Completion(0.04f,2);
                    iteration++;
                    break;
                }
                else
                {
                    iteration++;
                }
            }
            else
            {
                iteration++;
            }
       }
       // Wraps so the next call starts again from slot 0.
       if(iteration>=5)
       {
            iteration=0;
       }
       // Searching again on every step collects ore dropped in during melting into a free slot.
       FindOre();
    }
    void ItemWaring()
    {
        // Same round-robin as OreWaring, but spent items add nothing to _index.
        for(int i = iteration;i<5;i++)
       {
            if(_oresComplect[i]!=null)
            {
                if(_oresComplect[i].name!="Null")
                {
                    _oresComplect[i].transform.localScale = new Vector2((float)System.Math.Round(_oresComplect[i].transform.localScale.x-0.2f,1),(float)System.Math.Round(_oresComplect[i].transform.localScale.y-0.2f,1));
                    if(_oresComplect[i].transform.localScale.x==0)
                    {
                        _oresComplect[i].name="Null";
                    }
                    Completion(0.04f,2);
                    iteration++;
                    break;
                }
                else
                {
                    iteration++;
                }
            }
            else
            {
                iteration++;
            }
       }
       if(iteration>=5)
       {
            iteration=0;
       }
       FindItem();
    }
    void BlockWaring()
    {
        // A unit-scale block and the level both take five calls, since the block shrinks by 0.2
        // and the level rises by 0.2 per call.
        _currentBlock.transform.localScale = new Vector2((float)System.Math.Round(_currentBlock.transform.localScale.x-0.2f,1),(float)System.Math.Round(_currentBlock.transform.localScale.y-0.2f,1));
        Completion(0.2f,1);
        if(_currentBlock.transform.localScale.x==0)
        {
            Destroy(_currentBlock);
        }
    }
    bool FindOre()
    {
        // Searches a 0.95 by 0.3 box centred 0.3 below the pot and rotated with it; the first
        // collider whose name matches an ore entry is taken.
        Collider2D[] _find = Physics2D.OverlapBoxAll(transform.position-Vector3.up*0.3f,new Vector2(0.95f,0.3f),transform.eulerAngles.z);
        foreach(Collider2D _area in _find)
        {
            foreach(ItemClass _object in _orePass)
            {
                if(_object.name==_area.name)
                {
                    PutOre(_area.gameObject);
                    return true;
                }
            }
        }
        return false;
    }
    bool FindItem()
    {
        Collider2D[] _find = Physics2D.OverlapBoxAll(transform.position-Vector3.up*0.3f,new Vector2(0.95f,0.3f),transform.eulerAngles.z);
        foreach(Collider2D _area in _find)
        {
            for(int i = 0;i<_itemPass.Length;i++)
            {
                if(_itemPass[i].name==_area.name)
                {
                    if(_area.GetComponent<CircleCollider2D>())
                    {
                        // Removing colliders, here and in PutOre, takes the piece out of later
                        // overlap checks unless it carries others.
                        Destroy(_area.GetComponent<CircleCollider2D>());
                    }
                    PutOre(_area.gameObject);
                    _index = i;
                    return true;
                }
            }
        }
        return false;
    }
    bool FindBlock()
    {
        // Block search uses a 0.5 square at the pot's centre and needs the Block tag as well as a
        // name match.
        Collider2D[] _find = Physics2D.OverlapBoxAll(transform.position,Vector2.one*0.5f,transform.eulerAngles.z);
        foreach(Collider2D _area in _find)
        {
            foreach(BlockClass _check in _blockPass)
            {
                if(_check.name == _area.name)
                {
                    if(_area.tag=="Block")
                    {
                        _currentBlock = _area.gameObject;
                        // The block loses its physics body and is snapped, rotated and parented to
                        // the pot so it melts in place.
                        Destroy(_currentBlock.GetComponent<Rigidbody2D>());
                        _currentBlock.transform.position = transform.position;
                        _currentBlock.transform.rotation = transform.rotation;
                        _currentBlock.transform.parent=transform;
                        _index = _check._index;
                        _water.name = _check._meltName;
                        _sp.name = _check._meltName;
                        _sp.color = _check._meltColor;
                        _mixed.color = _check._meltColor;
                        return true;
                    }
                }
            }
        }
        return false;
    }
    void PutOre(GameObject _ore)
    {
        // Takes the first empty slot; when all five are filled the object is left as it was.
        for(int i = 0; i<5;i++)
        {
            if(_oresComplect[i]==null)
            {
                Destroy(_ore.GetComponent<Rigidbody2D>());
                Destroy(_ore.GetComponent<PolygonCollider2D>());
                _ore.transform.parent = transform;
                _oresComplect[i] = _ore;
                break;
            }
        }
    }
    /// <summary>
    /// Adds amount to the level rounded to digits decimals, so exact 0 and 1 checks hold.
    /// </summary>
    void Completion(float amount,int digits)
    {
        // A level of exactly 0 means the liquid is hidden, so it is shown before the first rise.
        if(_water.transform.localScale.y==0)
        {
            _water.gameObject.SetActive(true);
        }
        _water.transform.localScale = new Vector2(_water.transform.localScale.x,(float)System.Math.Round(_water.transform.localScale.y+amount,digits));
        if(_water.localScale.y==1)
        {
            // Ore and block fills queue BlockMaker here, while item fills rely on Waring in mode
            // 2.
            if(_type == 1 || _type ==3)
            {
                StartCoroutine(BlockMaker());
            }
            // A recipe with all ingredients added goes straight to mode 3 and keeps _type 2; any
            // other full pot gets mode 2 and _type -1.
            if(_type == 2 && _currentRecept.Count==0)
            {
                _mode=3;
                if(!_receptClass._isFire)
                {
                    StartCoroutine(Mixing());
                }
                return;
            }
            _mode=2;
            _type=-1;
        }
        if(_water.localScale.y==0)
        {
            // Slots fill from index 0, so an empty slot 0 means there is nothing to destroy.
            // Destroyed objects compare equal to null in Unity, so the slots read as free for the
            // next fill.
            if(_oresComplect[0]!=null)
            {
                foreach(GameObject _destroy in _oresComplect)
                {
                    Destroy(_destroy);
                }
            }
            _mode=0;
            _type=0;
            _index=0;
            _mixed.enabled = false;
            _water.gameObject.SetActive(false);
            // A recipe drained before it was finished is dropped, so the pot takes a new one.
            _receptClass = null;
            _currentRecept.Clear();
            _recept.enabled = false;
        }
    }
    IEnumerator BlockMaker()
    {
        // After ten seconds, the pot hands over only if it is still full, in mode 2 or 4, and the
        // cook manager accepts. Completion(-1,0) then rounds 1 − 1 to exactly 0, which triggers
        // the reset.
        yield return new WaitForSeconds(10);
        if(_mode==2||_mode == 4)
        {
            if(_water.transform.localScale.y == 1 && _cookManager.CookPot(_water.name,transform,_index))
            {
                Completion(-1,0);
            }

        }
    }
    //3Mode
    IEnumerator Mixing()
    {
        // Polls every 0.2 seconds with a speed threshold of 3 while _mode stays 3.
        while(_mode == 3)
        {
            yield return new WaitForSeconds(0.2f);
            Mix(3);
        }
    }
    void Mix(int _poonSpeed)
    {
        // Each Spoon collider in a 0.9 square moving faster than the threshold adds 0.1 alpha, and
        // the clamp lets ten fast hits land on exactly 1.
        Collider2D[] _find = Physics2D.OverlapBoxAll(transform.position,Vector2.one*0.9f,transform.eulerAngles.z);
        foreach(Collider2D _area in _find)
        {
            if(_area.name=="Spoon")
            {
                if(_area.gameObject.GetComponent<Rigidbody2D>().velocity.magnitude>_poonSpeed)
                {
                    Color _mixAlpha = _mixed.color;
                    _mixAlpha.a +=0.1f;
                    _mixAlpha.a = Mathf.Clamp(_mixAlpha.a,0,1);
                    _mixed.color =_mixAlpha;
                    if(_mixAlpha.a==1)
                    {
                        // Once stirred, the pot takes the mixed colour, drops the recipe and
                        // enters mode 4, where it can be poured or handed over by BlockMaker.
                        _sp.color = _mixed.color; 
                        _mode=4;
                        _recept.enabled=false;
                        _receptClass=null;
                        StartCoroutine(BlockMaker());
                    }
                }
            }
        }
    }
    void CreateMetal(string _melName)
    {
        // Adds the melt value of the first ore entry with this name, so spent ores worth 3 and 5
        // give an _index of 8, which Foundry reads when a mould takes its first unit.
        foreach(ItemClass _option in _orePass)
        {
            if(_option.name==_melName)
            {
                _index +=_option._melting;
                break;
            }
        }
    }
}
