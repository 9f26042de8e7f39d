/*
 * Spawns named prefabs under its own transform, restores saved objects on start and regularly
 * removes distant ones. Start reads the first line of Date.txt: "false", which SaveManager writes
 * when saving, means a save exists, so Settings rebuilds objects from Scene.txt and Shelves.txt.
 * Clean runs as a coroutine for the life of the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ItemManager : MonoBehaviour
{

    public List<GameObject> _item = new List<GameObject>();

    [Header("Clean")]
    public Transform _humans;
    public Transform _shelves;
    [Header("Save")]
    public List<GameObject> _saveItem = new List<GameObject>();

    private void Start() 
    {               
        StartCoroutine(Clean());             
        // Date.txt must exist and its first line must parse as a bool, or Start throws before
        // Settings runs.
        StreamReader sr = new StreamReader(Application.persistentDataPath + "/Date.txt", false);     
        if(!bool.Parse(sr.ReadLine()))
        {                        
           Settings();      
        }
        sr.Close();
    }

    /// <summary>
    /// Returns a copy of the first prefab in _item with that name, parented here, or null if none
    /// matches. The name is reset so later name lookups and saves match.
    /// </summary>
    public GameObject CreateItem(string _name)
    {
        foreach (var item in _item)
        {
            if(_name == item.name)
            {      
                GameObject _obj = Instantiate(item);
                _obj.transform.parent = transform;
                _obj.name = item.name;
                return _obj;
            }            
        }      
        return null;
    }

    /// <summary>
    /// Both files hold four-line records: name, x, y and z rotation, in the order SaveManager
    /// writes them. _recordLine counts 0 to 3 within a record. Parsing uses the current culture, as
    /// ToString did when the files were written.
    /// </summary>
    private void Settings()
    {                           
        int _recordLine = 0;
        GameObject _newObj = null;           
        Vector2 _newVec = Vector2.zero;


        StreamReader sr = new StreamReader(Application.persistentDataPath + "/Scene.txt", false);  
         while (!sr.EndOfStream)
        {                     
            string _line = sr.ReadLine();         
            switch(_recordLine)
            {
                case 0:                              
                    // The name must appear in _saveItem, and CreateItem must then find it in
                    // _item. If either lookup fails, _newObj stays null and the next three lines
                    // of the record are read and discarded.
                    foreach (var item in _saveItem)
                    {
                        if(item.name == _line)
                        {                                                                                         
                            _newObj = CreateItem(item.name);
                            break;                            
                        }
                    }                    
                    _recordLine ++;
                break;

                case 1:                     
                    // float.Parse throws on a line that is not a number, ending the whole restore.
                    _newVec = new Vector2(float.Parse(_line), _newVec.y); 
                    _recordLine ++;             
                break;

                case 2:           
                    _newVec = new Vector2(_newVec.x, float.Parse(_line));                                                              
                    _recordLine ++;
                break;

                case 3:
                   // Restored scene objects get an interpolated Rigidbody2D if the prefab lacks
                   // one.
                   if(_newObj)
                   { 
                    _newObj.transform.position = _newVec;                
                    _newObj.transform.eulerAngles = new Vector3(0, 0, float.Parse(_line));
                    if(!_newObj.GetComponent<Rigidbody2D>())
                    {
                        _newObj.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;   
                    }   
                    }
                    _newObj = null;                   
                    _recordLine = 0;
                break;
            }                    
        }
        sr.Close();

        // _recordLine carries over from the loop above. It is 0 here only if Scene.txt held whole records.
        sr = new StreamReader(Application.persistentDataPath + "/Shelves.txt", false);  
         while (!sr.EndOfStream)
        {                     
            string _line = sr.ReadLine();         
            switch(_recordLine)
            {
                case 0:
            
                    // Shelf records are looked up in _item directly, with no _saveItem filter.
                    foreach (var item in _item)
                    {
                        if(item.name == _line)
                        {                                         
                            _newObj = CreateItem(item.name);
                            break;
                        }
                    }                  
                    _recordLine ++;
                break;

                case 1:                     
                    _newVec = new Vector2(float.Parse(_line), _newVec.y); 
                    _recordLine ++;             
                break;

                case 2:           
                    _newVec = new Vector2(_newVec.x, float.Parse(_line));                                                                  
                    _recordLine ++;
                break;

                case 3:
                    _recordLine = 0;
                   if(_newObj)
                   { 
                    _newObj.transform.position = _newVec;                
                    _newObj.transform.eulerAngles = new Vector3(0, 0, float.Parse(_line));  
                    // Each restored shelf item gets a Holder set up with the _shelves object.
                    _newObj.AddComponent<Holder>().Settings(_shelves.gameObject);        

                    }                                                  
                    _newObj = null;
                break;
            }   
        }
        sr.Close();             
    }

    /// <summary>
    /// Every 30 seconds, destroys children of _humans and of this transform that are more than 70
    /// units from a point offset (50, 50) from this object. With the manager at the origin, the
    /// centre is (50, 50): an item at (0, 0) is about 70.7 away and is destroyed, while one at (10,
    /// 10) is about 56.6 away and is kept.
    /// </summary>
    private IEnumerator Clean()
    {
        while (true)
        {
            yield return new WaitForSeconds(30);
            foreach (Transform item in _humans)
            {
                if(Vector2.Distance(new Vector2(transform.position.x + 50, transform.position.y + 50), item.position ) > 70)
                {
                    Destroy(item.gameObject);
                }
            }
            foreach (Transform item in transform)
            {
                if(Vector2.Distance(new Vector2(transform.position.x + 50, transform.position.y + 50), item.position ) > 70)
                {
                    Destroy(item.gameObject);
                }
            }
        }
    }
}
