/*
 * Runs a cauldron that takes in ores named in _orePass, turns them into a rising water level, and
 * lets that level be drawn off. mode 0 means empty, 1 melting and 2 full. Waring advances modes 0
 * and 1, KeepWater drains mode 2, and Completion moves the level and switches mode at either end.
 * Ores sit in a five-slot array as children of the cauldron.
 */
using UnityEngine;

public class Pot3 : MonoBehaviour
{
    public int mode;
    public Transform _water;
    [Header("Ores - 2")]
    public GameObject[] _oresComplect;
    public string[] _orePass;
    
    /// <summary>
    /// Slot where the next WaringOres scan begins, so the ores melt in turn.
    /// </summary>
    public int iteration;
    
    //Полит
    public bool KeepWater() 
    {
        // Each successful draw lowers the water by 0.01, so a full cauldron serves 100 draws. At
        // zero, Completion destroys the ores and empties the cauldron.
        if (_water.localScale.y > 0 && mode == 2)
        {
            Completion(-0.01f, 2);
            return true;
        }
        return false;
    }
    //Проверка
    public void Waring() 
    {
        switch (mode)
        {
            case 0:
                FindComponent();
                break;
            case 1:
                WaringOres();
                break;
        }
    }
    //Найти компонент при пустом котле
    private void FindComponent() 
    {
        // Probes a 0.95 by 0.3 box just below the centre, turned with the cauldron.
        Collider2D[] collider = Physics2D.OverlapBoxAll(transform.position - Vector3.up * 0.3f, new Vector2(0.95f, 0.3f), transform.eulerAngles.z);
        foreach (Collider2D col in collider) 
        {
            if (System.Array.IndexOf(_orePass, col.name) >= 0)
            {
                // The slot array exists only while the cauldron holds ores; Completion clears it
                // back to null.
                _oresComplect = new GameObject[5];
                putOre(col.gameObject);
                mode = 1;
                return;
            }
        }
    }
    //Добавить компонент
    private void putOre(GameObject ore) 
    {
        // Takes the first free slot, and with all five full the ore is left where it is. The ore's
        // body and collider are removed so it stays put as a child.
        for (int i = 0;  i < 5; i++) 
        {
            if (_oresComplect[i] == null)
            {
                Destroy(ore.GetComponent<Rigidbody2D>());
                Destroy(ore.GetComponent<PolygonCollider2D>());
                ore.transform.parent = transform;
                _oresComplect[i] = ore;
                return;
            }
        }
    }
    //Проверка компонентов в котле
    private void WaringOres() 
    {
        // Each call shrinks at most one ore by 0.2 and adds 0.04 water. An ore at scale 1 lasts 5
        // calls, is then named "Null" and is skipped after that. Five such ores give 25 steps,
        // which fill the water exactly to 1.
        for (int i = iteration; i < 5; i++) 
        {
            if (_oresComplect[i] != null)
            {
                if (_oresComplect[i].name != "Null")
                {
                    _oresComplect[i].transform.localScale = new Vector2((float)System.Math.Round(_oresComplect[i].transform.localScale.x - 0.2f, 1), (float)System.Math.Round(_oresComplect[i].transform.localScale.y - 0.2f, 1));
                    if (_oresComplect[i].transform.localScale.x == 0) 
                    {
                        _oresComplect[i].name = "Null";
                    }
                    Completion(0.04f, 2);
                    iteration++;
                    break;
                }
                else iteration++;
            }
            else iteration++;
        }
        if (iteration >= 5)
        {
            iteration = 0;
        }
        
        //Добавить компонент при его наличии
        Collider2D[] collider = Physics2D.OverlapBoxAll(transform.position - Vector3.up * 0.3f, new Vector2(0.95f, 0.3f), transform.eulerAngles.z);
        foreach (Collider2D col in collider) 
        {
            if (System.Array.IndexOf(_orePass, col.name) >= 0)
            {
                putOre(col.gameObject);
            }
        }
    }
    //Наполнение котла
    private void Completion(float amount, int digits) 
    {
        // Rounding to digits decimals lets the exact == 0 and == 1 tests hit after many small steps.
        _water.localScale = new Vector2(_water.localScale.x, (float)System.Math.Round(_water.localScale.y + amount, digits));
        if(_water.localScale.y == 0) 
        {
            for (int i = 4; i > -1; i--)
            {
                Destroy(_oresComplect[i]);
            }
            _oresComplect = null;
            mode = 0;
        }
        if (_water.localScale.y == 1)
        {
            mode = 2;
        }
    }
}
