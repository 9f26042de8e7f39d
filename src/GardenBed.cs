/*
 * Grows one plant on a bed block, driven by a GardenClass whose _mode picks the behaviour. Mode 0
 * (wheat) and mode 3 (reed) swap sprites, mode 1 (melon) and mode 2 (fruit) scale up a child
 * sprite, and mode 4 grows a tree. Settings must be called first: it places the bed above its base
 * block, registers it with TerrainGenerator and starts the matching growth coroutine. Clicking
 * harvests by mode if _ready is set, then always clears the bed and turns the base back into dirt.
 * In mode 4 the bed becomes the first trunk block, and Update stacks logs into a Tree until a
 * crown goes on top.
 */
using UnityEngine;
using System.Collections;

public class GardenBed : MonoBehaviour
{
    public TerrainGenerator _terrainGenerator;
    public GardenClass _garden;
    public GameObject _base;
    private bool _ready;

    /// <summary>
    /// _melon is the trunk block that Update is currently growing in mode 4; CreateLog sets it.
    /// </summary>
    [Header("Mode - 1, 4")]
    private Transform _melon;

    /// <summary>
    /// _currentHeight counts reed segments above the bed in mode 3, and gives the cell height of
    /// the log being grown in mode 4.
    /// </summary>
    [Header("Mode - 3, 4")]
    private int _currentHeight;

    [Header("Mode - 4")]
    private int _treeHeight;
    private Tree _tree;
    void Update()
    {
        // Each frame adds 0.1 to the scale and raises the log by 0.05. After 10 frames it reaches
        // scale 1 and has risen 0.5 into its cell; rounding keeps the exact == 1 test reachable.
        _melon.localScale = new Vector2((float)System.Math.Round(_melon.localScale.x + 0.1f, 1), (float)System.Math.Round(_melon.localScale.y + 0.1f, 1));
        _melon.localPosition = new Vector2(_melon.localPosition.x, (float)System.Math.Round(_melon.localPosition.y + 0.05f, 2));
        if(_melon.localScale.x == 1) 
        {
            _terrainGenerator.WriteBlock(_melon.gameObject);
            _tree.WriteBlock(_melon.gameObject);
            // Worked example: with _treeHeight 4, logs grow at heights 1, 2 and 3, and the one at
            // 3 becomes the crown, giving four blocks counting the bed.
            if (_currentHeight == _treeHeight - 1)
            {
                _melon.gameObject.AddComponent<Crown>().Settings(_garden._tex[2], _garden._fruit, _garden._shader);
                Destroy(this);
            }
            else 
            {
                _currentHeight++;
                CreateLog();
            }
        }
    }
    //Создание блока для ствола
    private void CreateLog() 
    {
        GameObject block = new GameObject();
        // The log starts half a cell low at zero scale, and Update then lifts and grows it into
        // place.
        block.transform.position = new Vector2(transform.position.x, transform.position.y + _currentHeight - 0.5f);
        block.transform.localScale = Vector2.zero;
        block.AddComponent<SpriteRenderer>().sprite = _garden._tex[1];
        block.GetComponent<SpriteRenderer>().material = _garden._standartShader;
        block.AddComponent<BoxCollider2D>().size = Vector2.one;
        _melon = block.transform;
        block.name = _garden._name;
        block.tag = "Ground";
    }
    //Хватает
    public void OnMouseDown() 
    {
        // Clicking before _ready yields nothing but still clears the bed below. Mode 4 has no
        // harvest case.
        if (_ready == true)
        {
            switch (_garden._mode)
            {
                case 0:
                case 1:
                    CreateBlock();
                    break;
                case 2:
                    CreateFruit();
                    break;
                case 3:
                    CreateReeds();
                    break;
            }
        }
        _terrainGenerator.DeleteBlockInfo(gameObject);
        _base.GetComponent<SpriteRenderer>().sprite = _garden._dirt;
        _base.name = "Dirt";
        Destroy(gameObject); 
    }

    //Пшеница
    IEnumerator GrowWheat(int _iteration) 
    {
        while (true) 
        {
            // With four sprites, indices 1, 2 and 3 show at 10, 20 and 30 seconds, and the bed is
            // ready at 30 seconds.
            yield return new WaitForSeconds(10f);
            gameObject.GetComponent<SpriteRenderer>().sprite = _garden._tex[++_iteration];
            if (_iteration == _garden._tex.Length - 1) 
            {
                StopAllCoroutines();
                _ready = true;
            }
        }
    }
    //Арбуз
    IEnumerator GrowMelon() 
    {
        GameObject _plod = new GameObject();
        _plod.transform.position = transform.position;
        _plod.transform.parent = transform;
        _plod.AddComponent<SpriteRenderer>().sprite = _garden._blockTex;
        _plod.GetComponent<SpriteRenderer>().sortingOrder = 1;
        // Scale rises by 0.1 every 10 seconds and reaches full size after 10 steps, which is 100
        // seconds.
        _plod.transform.localScale = Vector2.zero;
        while (true)
        {
            yield return new WaitForSeconds(10f);
            _plod.transform.localScale = new Vector2((float)System.Math.Round(_plod.transform.localScale.x + 0.1f, 1), 
                (float)System.Math.Round(_plod.transform.localScale.y + 0.1f, 1));
            if (_plod.transform.localScale.x == 1)
            {
                StopAllCoroutines();
                _ready = true;
            }
        }
    }
    //Ягода
    IEnumerator GrowFruit() 
    {
        GameObject _plod = new GameObject();
        _plod.transform.position = new Vector2(transform.position.x + _garden._pos.x, transform.position.y + _garden._pos.y);
        _plod.transform.parent = transform;
        _plod.AddComponent<SpriteRenderer>().sprite = _garden._fruit.GetComponent<SpriteRenderer>().sprite;
        _plod.GetComponent<SpriteRenderer>().sortingOrder = 1;
        _plod.transform.localScale = Vector2.zero;
        _plod.transform.rotation = Quaternion.Euler(0, 0, _garden._angle);
        while (true)
        {
            // Same scaling as the melon but every second, so the fruit is ready after 10 seconds.
            yield return new WaitForSeconds(1f);
            _plod.transform.localScale = new Vector2((float)System.Math.Round(_plod.transform.localScale.x + 0.1f, 1),
                (float)System.Math.Round(_plod.transform.localScale.y + 0.1f, 1));
            if (_plod.transform.localScale.x == 1)
            {
                StopAllCoroutines();
                _ready = true;
            }
        }
    }
    //Тростник
    IEnumerator GrowReed(int _iteration) 
    {
        // Reeds can be harvested at any stage; growth only adds height.
        _ready = true;
        SpriteRenderer _sp = GetComponent<SpriteRenderer>();
        // The integer range gives a target height of 5 or 6.
        int _height = Random.Range(5, 7);
        while (true) 
        {
            yield return new WaitForSeconds(10f);
            // Growth ends when the target height is reached or when TerrainGenerator reports a
            // block in the cell just above the top segment. The top then shows the last texture,
            // and _currentHeight is raised so it counts that top.
            if (_currentHeight == _height || _terrainGenerator.CheckBlock(Mathf.RoundToInt(transform.position.x - 0.5f), Mathf.RoundToInt(transform.position.y - 0.5f + _currentHeight + 1)))
            {
                _sp.sprite = _garden._tex[_garden._tex.Length - 1];
                StopAllCoroutines();
                _currentHeight++;
                break;
            }
            else 
            {
                _sp.sprite = _garden._tex[++_iteration];
                // When the sprite index reaches the second-to-last texture, a new segment is added
                // one cell up and registered with the terrain. The old segment drops to the
                // standard material, while the new one takes _shader and becomes the sprite that
                // advances, with its cycle restarting.
                if (_iteration == _garden._tex.Length - 2) 
                {
                    GameObject log = new GameObject();
                    log.transform.position = new Vector2(transform.position.x, transform.position.y + _currentHeight + 1);
                    _terrainGenerator.WriteBlock(log);
                    log.transform.parent = transform;
                    log.AddComponent<SpriteRenderer>().sprite = _garden._tex[0];
                    log.GetComponent<SpriteRenderer>().material = _garden._shader;
                    _sp.material = _garden._standartShader;
                    _sp = log.GetComponent<SpriteRenderer>();
                    _currentHeight++;
                    _iteration = 0;
                }
            }
        }
    }
    //Дерево
    IEnumerator GrowTree() 
    {
        // After 30 seconds the bed itself becomes the first solid trunk block, Update is switched
        // on, and the first log above it is started.
        yield return new WaitForSeconds(30f);
        enabled = true;
        GetComponent<SpriteRenderer>().sprite = _garden._tex[1];
        GetComponent<SpriteRenderer>().material = _garden._standartShader;
        GetComponent<BoxCollider2D>().size = Vector2.one;
        GetComponent<BoxCollider2D>().isTrigger = false;
        name = _garden._name;
        tag = "Ground";
        CreateTree();
        _tree.WriteBlock(gameObject);
        _currentHeight++;
        CreateLog();
        _base.GetComponent<SpriteRenderer>().sprite = _garden._dirt;
        _base.name = "Dirt";
        _treeHeight = _garden._height;
    }
    //Создать родительский объект для растительности
    private void CreateTree() 
    {
        // The tree parent takes the bed's position, and Tree.WriteBlock parents each recorded
        // block to it.
        GameObject tree = new GameObject();
        tree.transform.position = transform.position;
        tree.AddComponent<Tree>();
        _tree = tree.GetComponent<Tree>();
        tree.name = "Tree";
    }
    //Настройка (1. грядка, 2. настройки растения)
    public void Settings(GameObject _bas, GardenClass _class) 
    {
        _terrainGenerator = GameObject.Find("Terrain").GetComponent<TerrainGenerator>();
        // Disabled so that Update, which needs _melon, stays idle until GrowTree enables it in
        // mode 4.
        enabled = false;
        _base = _bas;
        _garden = _class;
        transform.position = new Vector2(_base.transform.position.x, _base.transform.position.y + 1);
        _terrainGenerator.WriteBlock(gameObject);
        // Begins as a 0.7 trigger collider; GrowTree later makes it full size and solid.
        gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * 0.7f;
        GetComponent<BoxCollider2D>().isTrigger = true;
        gameObject.AddComponent<SpriteRenderer>().sprite = _garden._tex[0];
        gameObject.GetComponent<SpriteRenderer>().material = _garden._shader;
        name = _garden._name + "Bed";
        switch (_garden._mode) 
        {
            case 0:
                StartCoroutine(GrowWheat(0));
                break;
            case 1:
                StartCoroutine(GrowMelon());
                break;
            case 2:
                StartCoroutine(GrowFruit());
                break;
            case 3:
                StartCoroutine(GrowReed(0));
                break;
            case 4:
                StartCoroutine(GrowTree());
                break;
        }
        // The base is renamed while the bed stands, and harvesting or the tree start sets it back
        // to "Dirt".
        _base.name = "0";
    }
    //Создать блок
    private void CreateBlock() 
    {
        GameObject _fruit = new GameObject();
        _fruit.transform.position = transform.position;
        _fruit.AddComponent<SpriteRenderer>().sprite = _garden._blockTex;
        _fruit.GetComponent<SpriteRenderer>().sortingOrder = 1;
        // The harvested block is a loose physics body tagged Block, sized just under one cell.
        _fruit.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f;
        _fruit.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
        _fruit.tag = "Block";
        _fruit.name = _garden._name;
    }
    //Создать фрукт
    private void CreateFruit() 
    {
        GameObject _fruit = Instantiate(_garden._fruit);
        _fruit.transform.position = transform.position;
        _fruit.name = _garden._name;
    }
    //Создать тростник
    private void CreateReeds() 
    {
        // Spawns one harvested reed per counted segment, stacked from the bed upward. Each segment
        // child is then removed from the terrain record.
        for(int i = 0; i < _currentHeight; i++) 
        {
            GameObject _fruit = Instantiate(_garden._fruit);
            _fruit.transform.position = new Vector2(transform.position.x, transform.position.y + i);
            _fruit.name = _garden._fruit.name;
        }
        for (int i = 0; i < transform.childCount; i++) 
        {
            _terrainGenerator.DeleteBlockInfo(transform.GetChild(i).gameObject);
        }
    }
}
