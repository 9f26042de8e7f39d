/*
 * Moves a grab point after the mouse cursor, holds one block on a FixedJoint2D and turns key
 * presses into actions on that block. ActivateHook connects a block, adds a Crafting component and
 * enables the component; HookDeactivate undoes each of these and disables it, so Update runs only
 * while a block is held. Each frame moveHook steers the Rigidbody2D toward the cursor and lets go
 * if the block lags more than 3 units behind. F calls Activation, which picks an action from the
 * block's name or components and otherwise falls back to Craft. Craft matches nearby colliders
 * against the recipes in _craft and spawns the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hook : MonoBehaviour
{

    public Rigidbody2D rb;
    public GameObject keepBlock;
    /// <summary>
    /// Joint whose connectedBody is the held block's Rigidbody2D; ActivateHook sets it and
    /// HookDeactivate clears it.
    /// </summary>
    public FixedJoint2D _fg;
    public Constructor _constructor;
    public SpoonCursor _spoon;
    public HammerCursor _hammer;
    public RopeCursor _rope;
    public TerrainGenerator _terrain;
    public Transform _manager;
    public Sprite _price;

    [Header("Crafting")]
    public CraftClass[] _craft;
    public AudioClip _crafting;
    public bool _cheat;
    /// <summary>
    /// Hot index of the recipe being matched; Craft resets it to 0 per recipe and CreateCraft
    /// passes it to the recipe's Craft.
    /// </summary>
    private float index;

    [Header("Quits")]
    public GameObject _quit1;
    [Header("Quits")]
    public GameObject _quit2;
    public GameObject _joyStick;

    void Update()
    {
         // A held block destroyed elsewhere compares equal to null here, so the hook switches
         // itself off without clearing the joint or the rotation freeze.
         if(!keepBlock)
        {        
            this.enabled = false;
            return;
        }

        // moveHook may already release the block this frame, which is why the F check below tests
        // keepBlock again.
        moveHook();
     
        if (Input.GetMouseButtonUp(0))
        {
            HookDeactivate();
        }
        
        if (Input.GetKeyDown(KeyCode.F) && keepBlock)
        {
            Activation();
        }

        if(Input.GetKeyDown(KeyCode.K) && _cheat)
        {
            Clone();
        }

        if(Input.GetKeyDown(KeyCode.E))
        {        
            CreatePrice();
        }

        // T and Y freeze physics rotation on the press frame, then turn the hook 5 degrees per
        // frame while held: T counterclockwise, Y clockwise. The freeze lasts until
        // HookDeactivate.
        if(Input.GetKeyDown(KeyCode.T))
        {
            rb.freezeRotation = true;
        }
        if(Input.GetKeyDown(KeyCode.Y))
        {
            rb.freezeRotation = true;
        }
        
        if(Input.GetKey(KeyCode.T))
        {
            transform.Rotate(0, 0, 5, Space.Self);
        }
        if(Input.GetKey(KeyCode.Y))
        {
            transform.Rotate(0, 0, -5, Space.Self);
        }
    }

    private void moveHook()
    {
        // ScreenToWorldPoint returns a Vector3; assigning it to a Vector2 drops z.
        Vector2 mouse_Vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);


        
        // Each axis gets 20 times the offset, clamped to ±20. An offset of 0.5 gives 10 and an
        // offset of 2 gives 40, clamped to 20, so small gaps close in proportion and large ones at
        // a capped speed.
        rb.velocity = new Vector2(Mathf.Clamp((mouse_Vector.x - transform.position.x) * 20f, -20f, 20f),
                                        Mathf.Clamp((mouse_Vector.y - transform.position.y) * 20f, -20f, 20f));
        
      // If the block is held back more than 3 world units from the cursor, for example by an
      // obstacle, it is dropped.
      if(Vector2.Distance(mouse_Vector, transform.position) > 3f)
      {      
            HookDeactivate();
      }
        
    }

    /// <summary>
    /// Moves the hook to the cursor before connecting the joint, so the block is held from the
    /// point where it was grabbed. Each call adds one Crafting component, and HookDeactivate
    /// removes one.
    /// </summary>
    public void ActivateHook(GameObject obj)
    {
       transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
       keepBlock = obj;
       _fg.connectedBody = keepBlock.GetComponent<Rigidbody2D>();
       keepBlock.AddComponent<Crafting>();       
       this.enabled = true;
    }

    /// <summary>
    /// keepBlock must reference an object here, because its components are read before it is
    /// cleared.
    /// </summary>
    public void HookDeactivate()
    {
       _fg.connectedBody = null;
       if(keepBlock.GetComponent<Crafting>())
       {           
           Destroy(keepBlock.GetComponent<Crafting>());    
       }
       keepBlock = null; 
       rb.freezeRotation = false;
       this.enabled = false;            
    }

    /// <summary>
    /// A name match returns at once; a Stick falls through to the component checks only when
    /// CreateTrap returns false. The component checks run in the order Bank, Egg, Book, and a block
    /// with none of them is passed to Craft.
    /// </summary>
    public void Activation()
    {
        if(!keepBlock)
        return;

        switch(keepBlock.name)
        {
            case "Bundle":
            keepBlock.GetComponent<Bundle>().Open();
            return;
            case "Barrel":
            keepBlock.GetComponent<Barrel>().Open();
            return;
            case "Bottle":
            keepBlock.GetComponent<Bottle>().OpenBottle();
            return;
            case "Pizza":
            keepBlock.GetComponent<Pizza>().SawPizza();
            return;
            case "Bow":
            keepBlock.GetComponent<Bow>().Activation();
            return;
            case "Box":
            keepBlock.GetComponent<Box>().Open();
            return;
            // Computer, and Book below, release the block after activating; the other cases keep
            // it held.
            case "Computer":           
            keepBlock.GetComponent<Computer>().Activation();         
            HookDeactivate();
            return;
            case "Wrench":
            openConstructor();
            return;
            case "Spoon":
            OpenSpoon();
            return;
            case "Hammer":
            OpenHammer();
            return;
            case "Rope":
            OpenRope();
            return;
            case "Stick":
            // A successful trap uses up the stick. Destroy takes effect at the end of the frame,
            // so HookDeactivate can still read keepBlock.
            if(_terrain.CreateTrap())
            {
                Destroy(keepBlock);
                HookDeactivate();
                return;
            }
            break;
        }
        
        if(keepBlock.GetComponent<Bank>())
        {        
            keepBlock.GetComponent<Bank>().Activation();         
            return;
        }

        if(keepBlock.GetComponent<Egg>())
        {
            keepBlock.GetComponent<Egg>().OpenEgg();   
            return;     
        }

        if(keepBlock.GetComponent<Book>())
        {
            keepBlock.GetComponent<Book>().Open();
            HookDeactivate();      
            _joyStick.SetActive(false);
            return;
        }
        // Craft's bool result is not used here.
        Craft();
    }

    /// <summary>
    /// Places a copy one unit below the cursor under the same parent. The name is reset because
    /// Instantiate appends "(Clone)", and both Activation and the recipes match by name. The
    /// Crafting component copied from the held block is removed.
    /// </summary>
    private void Clone()
    {
        GameObject obj = Instantiate(keepBlock);
        obj.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,
                                             Camera.main.ScreenToWorldPoint(Input.mousePosition).y - 1f);
        obj.name = keepBlock.name;
        obj.transform.parent = keepBlock.transform.parent;
        Destroy(obj.GetComponent<Crafting>());
    }

    /// <summary>
    /// openConstructor and the three tool methods below share one shape: hand the block to the
    /// tool, release it, then hide _quit1 and show _quit2.
    /// </summary>
    private void openConstructor()
    {      
        _constructor.OpenConstructor(keepBlock);   
        HookDeactivate();
        _quit1.SetActive(false);
        _quit2.SetActive(true);    
    }

    private void OpenSpoon()
    {      
        _spoon.OpenSpoon(keepBlock);   
        HookDeactivate();
        _quit1.SetActive(false);
        _quit2.SetActive(true);    
    }

    private void OpenHammer()
    {      
        _hammer.OpenHammer(keepBlock);   
        HookDeactivate();
        _quit1.SetActive(false);
        _quit2.SetActive(true);    
    }

    private void OpenRope()
    {      
        _rope.OpenRope(keepBlock);   
        HookDeactivate();
        _quit1.SetActive(false);
        _quit2.SetActive(true);    
    }

    /// <summary>
    /// Tests recipes in _craft order and stops at the first complete one. Each collider removes at
    /// most one matching name from _missing, so a repeated ingredient needs that many separate
    /// objects. Example: recipe {Wood, Wood, Stone} with colliders Wood, Wood, Stone and Hammer
    /// empties _missing and leaves three colliders in _found.
    /// </summary>
    private bool Craft()
    {     
        // A 2.5 by 2.5 box, not rotated, centred on the held block; the block's own collider is
        // inside it too.
        Collider2D[] coll = Physics2D.OverlapBoxAll(keepBlock.transform.position, Vector2.one * 2.5f, 0f);

        for(int i = 0; i < _craft.Length; i++)
        {           
            index = 0;
            List<string> _missing = new List<string>();

            foreach (var item in _craft[i]._currentCraft)
            {
                _missing.Add(item);
            }
        
            List<Collider2D>_found = new List<Collider2D>();
            
            
            for(int j = 0; j < coll.Length; j ++)
            {
                for(int m = 0; m < _missing.Count; m++)
                {
                    if(_missing[m] == coll[j].name)
                    {
                     if(coll[j].GetComponent<Hot>())
                        {
                            // The last matched Hot ingredient of this recipe decides the index.
                            index = coll[j].GetComponent<Hot>()._index; 
                        }                      
                        _missing.RemoveAt(m);
                        _found.Add(coll[j]);                                       
                        break;
                    }                
                }                      
            }

            if(_missing.Count == 0)
            {
                // The Hammer or Table only has to be in the box; it is not consumed. If it is
                // missing, the next recipe is tried.
                if(_craft[i]._isHammer)
                {
                    if(!CheckHammer(coll, "Hammer"))
                    {                                         
                        continue;
                    }
                }

                if(_craft[i]._isTable)
                {   if(!CheckHammer(coll, "Table"))
                    {                                          
                        continue;
                    }
                }   
            
                // If the held block is itself an ingredient it is destroyed here. Because Destroy
                // is deferred to the end of the frame, CreateCraft can still read its position.
                while(_found.Count > 0)
                {                
                    Destroy(_found[0].gameObject);
                    _found.RemoveAt(0);                     
                }                    
                CreateCraft(i);                           
                return true;
            }      
        }
        return false;              
    }

    /// <summary>
    /// Places the result where the held block is, gives it an interpolated Rigidbody2D if it has
    /// none, parents it under _manager and plays the recipe's sound. It needs an AudioSource on
    /// this object.
    /// </summary>
    private void CreateCraft(int _index)
    {           
        GameObject _obj = _craft[_index].Craft(index);  
        _obj.transform.position = new Vector2(keepBlock.transform.position.x, keepBlock.transform.position.y);
        if(!_obj.GetComponent<Rigidbody2D>())
        {
            _obj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;   
        }       
        _obj.transform.parent = _manager;
             
        GetComponent<AudioSource>().PlayOneShot(_craft[_index]._craft);
                               
    }    

    /// <summary>
    /// True when any collider in the box has exactly the given name; used for the Hammer and Table
    /// checks.
    /// </summary>
    private bool CheckHammer(Collider2D[] _coll, string _check)
    {
        foreach (var item in _coll)
        {
            if(item.name == _check)
            {               
                return true;
            }                     
        }      
        return false;
    }

    /// <summary>
    /// Adds at most one Price per block. The new empty object placed at the block's position and
    /// the _price sprite are passed to Price.Settings.
    /// </summary>
    public void CreatePrice()
    {
        if(keepBlock && !keepBlock.GetComponent<Price>())
        {           
            GameObject _obj = new GameObject();
            _obj.transform.position = keepBlock.transform.position;                
            keepBlock.AddComponent<Price>().Settings(_obj, _price);        
        }           
    }
}
