/*
 * Build mode driven by clicks. OpenHammer hides the given hammer object, disables the Cursor and
 * LevelManager components, and enables this one with a custom cursor. CloseHammer undoes this and
 * drops whatever is held. While enabled, each Activation removes a clicked Ground block, grabs a
 * Block, Item or Bearing, or places the held object: blocks go into the terrain grid, items join
 * Lego groups or the shelves, and bearings are hinged to a body. At most one of the three held
 * fields is set at a time, since grabbing needs all three empty.
 */
using UnityEngine;

public class HammerCursor : MonoBehaviour
{
    public Texture2D _cursorTexture;
    public LevelManager _levelManager;
    public Cursor _cursor;
    private GameObject _hammer;
    private GameObject _currentBlock;
    private GameObject _currentItem;
    /// <summary>
    /// Offset from the mouse to an item at the moment it was grabbed, so the item keeps its grip
    /// point while carried.
    /// </summary>
    private Vector2 _interval;
    private GameObject _wheel;
    public TerrainGenerator _terrain;
    public Transform _shelves;
    private void Update()
    {
        if(_currentBlock)
        {
            // Lerping by 15 times the frame time covers a quarter of the remaining distance per
            // frame at 60 fps. Blocks follow the cell-centre point from Vec(0); items and wheels
            // follow the raw mouse point.
            _currentBlock.transform.position=Vector3.Lerp(_currentBlock.transform.position,Vec(0),Time.deltaTime*15);
        }
        if(_currentItem)
        {
            _currentItem.transform.position=Vector3.Lerp(_currentItem.transform.position,_interval+Vec(1),Time.deltaTime*15);
        }
        if(_wheel)
        {
            _wheel.transform.position=Vector3.Lerp(_wheel.transform.position,Vec(1),Time.deltaTime*15);
        }
        // Update runs only while this component is enabled, so F and Escape act only in build
        // mode.
        if(Input.GetKeyDown(KeyCode.F))
        {
            Rotation();
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            CloseHammer();
        }

        
    }
    public void OpenHammer(GameObject _obj)
        {
            _cursor.enabled=false;
            _levelManager.enabled=false;
            _hammer=_obj;
            _hammer.SetActive(false); 
            this.enabled=true;
            UnityEngine.Cursor.SetCursor(_cursorTexture,Vector2.zero,CursorMode.Auto);  
        }
        public void CloseHammer()
        {
            if(!this.enabled)
            {
                return;
            }
            _cursor.enabled=true;
            _levelManager.enabled=true;
            _hammer.SetActive(true); 
            this.enabled=false;
            UnityEngine.Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
            // Only one object can be held, so the else-if chain releases just that one. Blocks
            // only become dynamic again; items and wheels also get back the collider that was
            // turned off when they were grabbed.
            if(_currentBlock)
            {
                _currentBlock.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
                _currentBlock=null;
            }
            else if(_currentItem)
            {
                _currentItem.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
                _currentItem.GetComponent<PolygonCollider2D>().enabled=true;
                _currentItem=null;
            }
            else if(_wheel)
            {
                _wheel.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
                _wheel.GetComponent<CircleCollider2D>().enabled=true;
                _wheel=null;
            }

        }
        public void Activation()
        {          
            if(!this.enabled)
            {
                return;
            }
            RaycastHit2D hit=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),transform.forward);
            // Removing Ground needs empty hands and a name that ClearBlock knows. Other Ground
            // names fall through to the grab branch, where no tag case matches and nothing
            // happens.
            if(hit&&hit.collider.tag=="Ground"&&_currentBlock==null&&_currentItem==null&&_wheel==null&&ClearBlock(hit.collider.gameObject))
            {
                _terrain.DeleteBlock(hit.collider.gameObject);
                _terrain.TechSettings();
                
            }
            else
            {
                if(hit&&_currentBlock==null&&_currentItem==null&&_wheel==null)
            {
                if(hit.collider.name=="Bearing")
                {
                    _wheel=hit.collider.gameObject;
                    _wheel.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Static;
                    _wheel.GetComponent<CircleCollider2D>().enabled=false;
                    // Returning here keeps the wheel-placing code at the end from running in the
                    // same click that picked the wheel up.
                    return;
                }
                switch (hit.collider.tag)
                {
                    case "Block":
                            _currentBlock=hit.collider.gameObject;
                            _currentBlock.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Static;
                            // The block is squared back to no rotation; F then turns it in 90
                            // degree steps.
                            _currentBlock.transform.rotation=Quaternion.identity;
                        break;
                    case "Item":
                            _currentItem=hit.collider.gameObject;
                            _currentItem.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Static;
                            // The collider stays off while the item is carried, so the next
                            // click's raycast reaches what lies under the item rather than the
                            // item itself.
                            _currentItem.GetComponent<PolygonCollider2D>().enabled=false;
                            // Example: an item at (2, 1) grabbed with the mouse at (1.5, 0.5)
                            // gives an offset of (0.5, 0.5).
                            _interval=new Vector2(_currentItem.transform.position.x-Vec(1).x,_currentItem.transform.position.y-Vec(1).y);
                        break;
                }
            }
            else if(_currentBlock&&_terrain.CheckBlock(Mathf.RoundToInt(Vec(1).x),Mathf.RoundToInt(Vec(1).y))==null)
            {
                // Reached only when the grid cell under the mouse is free. With the mouse at (3.3,
                // 1.7), cell (3, 2) is checked and the block lands at (3.5, 2.5). If the cell is
                // taken, the block stays held.
                _currentBlock.transform.position=Vec(0);
                _terrain.WriteBlock(_currentBlock);
                // Once written into the terrain the block is a Ground block with no Rigidbody2D
                // and no longer moves on its own.
                _currentBlock.tag="Ground";
                _currentBlock.layer=3;
                Destroy(_currentBlock.GetComponent<Rigidbody2D>());
                _currentBlock=null;
                _terrain.TechSettings();
            }    
            else if(_currentItem)
            {     
                if(hit)
            {
                // A target with its own body becomes the base of a new group. Both objects lose
                // their bodies and are parented under a fresh object named Lego, whose single
                // interpolated Rigidbody2D moves them as one.
                if(hit.collider.GetComponent<Rigidbody2D>())
                {
                    GameObject _lego=new GameObject();
                    _lego.transform.position=hit.transform.position;
                    Destroy(hit.transform.GetComponent<Rigidbody2D>());
                    Destroy(_currentItem.GetComponent<Rigidbody2D>());
                    hit.transform.parent=_lego.transform;
                    hit.transform.tag="Lego";
                    _currentItem.transform.parent=_lego.transform;
                    _currentItem.GetComponent<PolygonCollider2D>().enabled=true;
                    _currentItem.tag="Lego";
                    _currentItem=null;
                    _lego.AddComponent<Rigidbody2D>().interpolation=RigidbodyInterpolation2D.Interpolate;
                    _lego.name="Lego";
                }
                else
                {
                // A Lego-tagged target without a body is already inside a group, so the item joins
                // the group's parent and shares its body.
                if(hit.collider.tag=="Lego")
                {
                    Destroy(_currentItem.GetComponent<Rigidbody2D>());
                _currentItem.transform.parent=hit.collider.transform.parent.gameObject.transform;
                    _currentItem.GetComponent<PolygonCollider2D>().enabled=true;
                    _currentItem.tag="Lego";
                    _currentItem=null;
                }
                else
                {
                    // A bodyless, non-Lego target, or no hit at all below, sends the item to the
                    // shelves. Holder stores and removes the item's body and reparents it there.
                    _currentItem.GetComponent<PolygonCollider2D>().enabled=true;
                    _currentItem.AddComponent<Holder>().Settings(_shelves.gameObject);  
                    _currentItem=null;
                }
                }
            }
            else  if(!hit)
            {
                _currentItem.GetComponent<PolygonCollider2D>().enabled=true;
                    _currentItem.AddComponent<Holder>().Settings(_shelves.gameObject);  
                    _currentItem=null;
            }      
            }
            if(hit&&_wheel)
            {
                // The wheel keeps its own body, now dynamic again, and a HingeJoint2D ties it to
                // the group's body so it can turn. As with items, the target gives up its body to
                // the new group.
                if(hit.collider.GetComponent<Rigidbody2D>())
                {
                    GameObject _engine=new GameObject();
                    _engine.transform.position=hit.transform.position;
                    Destroy(hit.transform.GetComponent<Rigidbody2D>());
                    hit.transform.parent=_engine.transform;
                    hit.transform.tag="Lego";
                    _wheel.transform.parent=_engine.transform;
                    _wheel.GetComponent<CircleCollider2D>().enabled=true;
                    _wheel.tag="Lego";
                    _engine.AddComponent<Rigidbody2D>().interpolation=RigidbodyInterpolation2D.Interpolate;
                    _wheel.AddComponent<HingeJoint2D>().connectedBody=_engine.GetComponent<Rigidbody2D>();
                    _wheel.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
                    _engine.name="Lego";
                    _wheel=null;
                }
                else
                {
                    // If the target has no body and is not in a Lego group, the wheel stays held.
                    if(hit.collider.tag=="Lego")
                    {
                        _wheel.AddComponent<HingeJoint2D>().connectedBody=hit.collider.transform.parent.gameObject.GetComponent<Rigidbody2D>();
                        _wheel.transform.parent=hit.collider.transform.parent.gameObject.transform;
                        _wheel.GetComponent<CircleCollider2D>().enabled=true;
                        _wheel.GetComponent<Rigidbody2D>().bodyType=RigidbodyType2D.Dynamic;
                        _wheel.tag="Lego";
                        _wheel=null;
                    }
                }
            }
            }
        }
        /// <summary>
        /// Mode 0 snaps the mouse's world point to a cell centre: (3.3, -1.6) rounds to (3, -2) and
        /// becomes (3.5, -1.5). Mode 1 is the raw world point, and any other mode gives the origin.
        /// </summary>
        private Vector2 Vec(int mode)
        {
            switch (mode)
            {
                case 0:
                  return new Vector2(Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).x)+0.5f,Mathf.RoundToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).y)+0.5f);            
                case 1:
                    return new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
                default:
                    return new Vector2(0,0);
            }
        }
        public void Rotation()
        {
            if(!this.enabled)
            {
                return;
            }
            if(_currentBlock)
            {
                _currentBlock.transform.Rotate(0,0,-90f,Space.Self);
            }
        }
        /// <summary>
        /// Lists the Ground block names the hammer may remove, and resets the five that have state
        /// first. Any other name returns false, and that block stays.
        /// </summary>
        private bool ClearBlock(GameObject _block)
        {
            switch (_block.name)
            {
                case "Lever":
                    _block.GetComponent<Lever>().Reset();
                    return true;
                case "Dropper":
                    _block.GetComponent<Dropper>().Reset();
                    return true;
                case "Engine":
                    _block.GetComponent<Engine>().Reset();
                    return true;
                case "Conveyor":
                    _block.GetComponent<Conveyor>().Reset();
                    return true;
                case "Fan":
                    _block.GetComponent<Fan>().Reset();
                    return true;
                case "Pipe":
                    return true;
                case "Chest":
                    return true;
                case "Drill":
                    return true;
                case "Handle":
                    return true;
                case "PowerBank":
                    return true;
                case "Tank":
                    return true;
                case "Computer":
                    return true;
                case "Crusher":
                    return true;
                case "Antenna":
                    return true;
            }
            return false;
        }
}
