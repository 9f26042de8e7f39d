/*
 * Writes game state to text files in persistentDataPath. Start creates a fresh set of files when
 * Date.txt is missing. Date.txt's first line is "true" while there is no save and "false" after
 * Save, and ItemManager reads it to decide whether to restore. Object files hold four-line
 * records: name, x, y, z rotation.
 */
using UnityEngine;
using System.IO;

public class SaveManager : MonoBehaviour
{
    public Enternet _enternet;
    public DayManager _dayManager;
    public Clock _clock;
    public TerrainGenerator _terrain;
    public Transform _characters;
    public Transform _shelves;

    void Start()
    {        
        if(!File.Exists(Application.persistentDataPath + "/Date.txt"))
        {     
            CreateDate();
        }
    } 

    /// <summary>
    /// Settings.txt gets four zeros, in the sec, min, hour, day order that SaveSettings uses; the
    /// other data files start empty.
    /// </summary>
    private void CreateDate()
    {              
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Date.txt", false);   
        sw.WriteLine("true");
        sw.Close();

        sw = new StreamWriter(Application.persistentDataPath + "/Settings.txt", false);   
        sw.WriteLine(0);
        sw.WriteLine(0);   
        sw.WriteLine(0);   
        sw.WriteLine(0);   
        sw.Close();

        new FileInfo(Application.persistentDataPath + "/World.txt").Create().Close();
        new FileInfo(Application.persistentDataPath + "/Scene.txt").Create().Close();
        new FileInfo(Application.persistentDataPath + "/Characters.txt").Create().Close();
        new FileInfo(Application.persistentDataPath + "/Shelves.txt").Create().Close();
    }

    public void Save()
    {
        SaveDate();
        SaveSettings();
        SaveMap();
        SaveScene();
        SaveCharacters();
        SaveShelves();
    }

    private void SaveDate()
    {       
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Date.txt", false); 
        sw.WriteLine("false");
        // ToString formats with the current culture, and the readers parse with it too.
        sw.WriteLine(_dayManager._day.ToString());
        sw.WriteLine(_dayManager._dayIteration.ToString());
        sw.WriteLine(_enternet._summa.ToString());
        sw.Close();
    }

    private void SaveSettings()
    {                  
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Settings.txt", false);
        sw.WriteLine(_clock._sec.ToString());
        sw.WriteLine(_clock._min.ToString());  
        sw.WriteLine(_clock._hour.ToString());     
        sw.WriteLine(_clock._day.ToString());
        sw.Close();    
    }

    /// <summary>
    /// Writes one record per entry in _terrain._blocks.
    /// </summary>
    private void SaveMap()
    {
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/World.txt", false);   
        foreach (var item in _terrain._blocks)
        {
            sw.WriteLine(item.name);
            sw.WriteLine(item.transform.position.x.ToString());
            sw.WriteLine(item.transform.position.y.ToString()); 
            sw.WriteLine(item.transform.eulerAngles.z.ToString()); 
        }        
        sw.Close();    
    }

      /// <summary>
      /// Saves this object's own children; ItemManager restores them under its own transform.
      /// </summary>
      private void SaveScene()
    {
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Scene.txt", false);   
        for (int i = 0; i < transform.childCount; i ++)
        {
            sw.WriteLine(transform.GetChild(i).gameObject.name);
            sw.WriteLine(transform.GetChild(i).gameObject.transform.position.x.ToString());
            sw.WriteLine(transform.GetChild(i).gameObject.transform.position.y.ToString()); 
            sw.WriteLine(transform.GetChild(i).gameObject.transform.eulerAngles.z.ToString()); 
        }
        sw.Close();    
    }

     /// <summary>
     /// Only children named Slavik are saved, seven lines each: name, x, y, hp, armor, hunger,
     /// damage.
     /// </summary>
     private void SaveCharacters()
    {
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Characters.txt", false);   
        foreach (Transform item in _characters)
        {
            if(item.name == "Slavik")
            {
                sw.WriteLine("Slavik");
                sw.WriteLine(item.position.x.ToString());
                sw.WriteLine(item.position.y.ToString()); 
                sw.WriteLine(item.GetComponent<Slavik>()._hp.ToString()); 
                sw.WriteLine(item.GetComponent<Slavik>()._armor.ToString()); 
                sw.WriteLine(item.GetComponent<Slavik>()._hunger.ToString()); 
                sw.WriteLine(item.GetComponent<Slavik>()._damage.ToString()); 
            }
        }
        sw.Close();    
    }

    private void SaveShelves()
    {
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Shelves.txt", false);   
        for (int i = 0; i < _shelves.childCount; i ++)
        {
            sw.WriteLine(_shelves.GetChild(i).gameObject.name);
            sw.WriteLine(_shelves.GetChild(i).gameObject.transform.position.x.ToString());
            sw.WriteLine(_shelves.GetChild(i).gameObject.transform.position.y.ToString()); 
            sw.WriteLine(_shelves.GetChild(i).gameObject.transform.eulerAngles.z.ToString()); 
        
        }
        sw.Close();    
    }

    /// <summary>
    /// Only marks Date.txt as having no save. The other files remain on disk, but ItemManager skips
    /// restoring them.
    /// </summary>
    public void Reset()
    {        
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Date.txt", false); 
        sw.WriteLine("true");
        sw.Close();
    }
}
