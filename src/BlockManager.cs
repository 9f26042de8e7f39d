/*
 * Applies hits and repairs to scene blocks. Each hit finds the block's entry by name in the table
 * the caller picks (_block to break, _repairs to repair), plays a tinted particle burst and a
 * sound, and passes scaled damage to a Destroyer component added on the first hit. When that
 * component reports the block finished, a break removes the block according to its tag, and a
 * repair swaps in a replacement object at the same pose.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour
{
    public TerrainGenerator _terrainGenerator;
    public GameObject _cracks;
    public GameObject _breaks;
    public AudioClip _break;
    [Header("Blocks")]
    public BlockClass[] _block;

    [Header("Repairs")]
    public BlockClass[] _repairs;
    /// <summary>
    /// BreakTool passes a _ratio of 1, so its hits deal exactly the entry's _damage.
    /// </summary>
    public void BreakBlock(GameObject block, float _ratio)
    {
        int _index = Index(block.name, _block);
        if (Destroyer(block, _index, _ratio, _block))
        {
            ReadBlock(block,_index);
        }


    }

    public void RepairBlock(GameObject block,  float _ratio)
    {

        int _index = Index(block.name, _repairs);
        if (Destroyer(block, _index, _ratio, _repairs))
        {
            ReadRepair(block, _index);
        }
    }

    /// <summary>
    /// A name not in the table falls back to index 0, so that object is handled with the first
    /// entry's colour, sound, damage and drops.
    /// </summary>
    private int Index(string _name, BlockClass[] _blocks)
    {
        for (int i = 0; i < _blocks.Length; i++)
        {

            if (_blocks[i].name == _name)
            {
                return i;
            }
        }
        return 0;
    }


    void ReadBlock(GameObject block,int _index)
    {
        // Any other tag leaves the finished block in the scene.
        switch(block.tag){
            case "Ground":
                _terrainGenerator.DeleteBlock(block);
                break;
            case "Tree":
                // Tree parts are removed through the Trunk component on their parent.
                block.transform.parent.GetComponent<Trunk>().detailDelete(block);
                break;
            case "Block":
                dropItemBlock( _index,block.transform.position);
                Destroy(block);
                break;
        }
        
    }

    void ReadRepair(GameObject block, int _index)
    {
        
        GameObject _obj = _repairs[_index].Block();
        _obj.transform.position = block.transform.position;
        _obj.transform.rotation = block.transform.rotation;
        Destroy(block);
    }
    
    void dropItemBlock(int _index, Vector2 _vec){
        if(_block[_index]._drop!=null){
            for (int i = 0; i < _block[_index]._numDrop; i++)
            {
                GameObject _drop = Instantiate(_block[_index]._drop._item);
                // Naming the copy after the prefab, without Unity's "(Clone)" suffix, lets name
                // lookups such as Slavik.FindEat match it.
                _drop.name = _block[_index]._drop._item.name;
                _drop.transform.rotation = Quaternion.Euler(0,0,Random.Range(0,360));
                _drop.transform.position = new Vector2(_vec.x + Random.Range(-0.4f, 0.4f), _vec.y + Random.Range(-0.4f, 0.4f));
                _drop.transform.parent = gameObject.transform;
            }
        }
        if(_block[_index]._gift != null){
             // Each of the _lot rolls is independent; for example, _lot 3 at _random 50 gives 0 to
             // 3 gifts, 1.5 on average.
             for (int i = 0; i < _block[_index]._lot; i++)
            {
                // An int from 0 to 99 below _random: a _random percent chance, 0 never, 100 always.
                if(Random.Range(0,100)<_block[_index]._random){
                    GameObject _gift = Instantiate(_block[_index]._gift._item);
                    _gift.name = _block[_index]._gift._item.name;
                    _gift.transform.position = new Vector2(_vec.x + Random.Range(-0.4f, 0.4f), _vec.y + Random.Range(-0.4f, 0.4f));
                    _gift.transform.parent = gameObject.transform;
                }
                

            }
        }
    }
    
    bool Destroyer(GameObject block, int _index, float _ratio, BlockClass[] _bl){
        GameObject _breakEffect = Instantiate(_breaks);
        _breakEffect.transform.position = block.transform.position;
        _breakEffect.GetComponent<ParticleSystem>().startColor = _bl[_index]._color;
        GetComponent<AudioSource>().PlayOneShot(_bl[_index]._break);

        if(block.GetComponent<Destroyer>()){
            if (block.GetComponent<Destroyer>().Breaking(_bl[_index]._damage * _ratio))
            {
                return true;
            }
        }else{
        
            // On the first hit the Destroyer is attached with its own cracks instance before
            // damage is applied, and later hits on this block reuse that component.
            block.AddComponent<Destroyer>();
            block.GetComponent<Destroyer>().Settings(Instantiate(_cracks));
            if (block.GetComponent<Destroyer>().Breaking(_bl[_index]._damage * _ratio))
            {
                return true;
            }
        }
        return false;
    }
}
