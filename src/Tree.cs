/*
 * Keeps a tree's blocks in two parallel lists: logV holds each block's lower-left cell and logO
 * holds the object at the same index. BreakTree drops the broken block, scatters its crown, and
 * detaches every consecutive log above it into a falling Trunk. Once no blocks remain, the tree
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tree : MonoBehaviour
{
    public List<GameObject> logO = new List<GameObject>();
    public List<Vector2> logV = new List<Vector2>();
    public TerrainGenerator _terrainGenerator;
    void Start()
    {
        _terrainGenerator = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
    }
    public void WriteBlock(GameObject _block)
    {
        // Subtracting 0.5 gives the cell corner, so a block centred at (3.5, 7.5) is stored as (3,
        // 7).
        logV.Add(new Vector2(_block.transform.position.x - 0.5f, _block.transform.position.y - 0.5f));
        logO.Add(_block);
        _block.transform.parent = transform;
    }

    //Запрос на отломку
    public void BreakTree(GameObject block) 
    {
        if (logV.Contains(new Vector2Int(Mathf.RoundToInt(block.transform.position.x - 0.5f), Mathf.RoundToInt(block.transform.position.y - 0.5f)))) 
        {
            DeleteTileInfo(block);
        }
        if (block.GetComponent<Crown>()) 
        {
            block.GetComponent<Crown>().BreakCrown();
        }
        //Если верхний блок
        if (logV.Contains(new Vector2Int(Mathf.RoundToInt(block.transform.position.x - 0.5f), Mathf.RoundToInt(block.transform.position.y - 0.5f) + 1)))
        {
            //Отлом
            Rubka(new Vector2(block.transform.position.x - 0.5f, block.transform.position.y - 0.5f + 1));
        }
        //Если блок нижний
        if (logO.Count == 0) 
        {
            StartCoroutine(Destroyer());
        }
    }

    //Ствол
    private void Rubka(Vector2 vector) 
    {
        GameObject sample = new GameObject();
        sample.name = "Trunk";
        sample.transform.position = new Vector2(vector.x + 0.5f, vector.y + 0.5f);
        sample.AddComponent<Trunk>();
        int logCount = 0;
        // Walks upward from the cut one cell at a time and stops at the first gap, so only the
        // connected run above is carried off.
        for (;;)
        {
            if (logV.Contains(new Vector2Int(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y) + logCount)))
            {
                GameObject block = logO[logV.IndexOf(new Vector2(vector.x, vector.y + logCount))];
                block.transform.parent = sample.transform;
                sample.GetComponent<Trunk>().detailInclude(block);
                block.tag = "Tree";
                // Each carried log leaves both the terrain record and these lists, and any shelf
                // on it drops its item.
                _terrainGenerator.DeleteBlockInfo(block);
                DeleteTileInfo(block);
                if(block.GetComponent<Shelf>()) 
                {
                    block.GetComponent<Shelf>().KeepItem();
                }
                logCount++;
            }
            else 
            {
                break;
            }
        }
        sample.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        // Longer pieces are heavier: three logs give mass 4.
        sample.GetComponent<Rigidbody2D>().mass = logCount + 1;
    }

    //Удалить информацию о блоке(TerrainGenerator не успевает удалять)
    private void DeleteTileInfo(GameObject block) 
    {
        // logO must be removed first, because both lines find the index through logV, which would
        // no longer hold the entry if it went first.
        logO.RemoveAt(logV.IndexOf(new Vector2(block.transform.position.x - 0.5f, block.transform.position.y - 0.5f)));
        logV.RemoveAt(logV.IndexOf(new Vector2(block.transform.position.x - 0.5f, block.transform.position.y - 0.5f)));
        // A crown on a removed log stops growing and releases its fruit.
        if (block.GetComponent<Crown>()) 
        {
            block.GetComponent<Crown>().StopGrow();
        }
    }

    IEnumerator Destroyer() 
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
