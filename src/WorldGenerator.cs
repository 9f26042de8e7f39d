/*
 * Builds the block world. Start reads the first line of Date.txt in persistent data: false
 * rebuilds a saved world from World.txt. True, when no map texture is assigned, paints a new map
 * from Perlin noise (ores, terrain columns, caves, trees), then turns every non-black pixel into a
 * block. In the map, black means empty and each other colour picks a block type; _terrain is
 * enabled only after the world exists.
 */
using System;
using System.IO;
using UnityEngine;

public class WorldGenerator : MonoBehaviour
{
    public TerrainGenerator _terrain;
    public Wall _wall;
    public Texture2D _worldMap, _worldWallMap, _caveTexture;
    public BlockClass[] _block, _ore;
    public GardenClass[] _tree;
    public TechClass[] _tech;
    public bool _newWorld;
    public Material _material;
    public int _worldSize=100;

    void Start()
    {
        // The second argument is StreamReader's byte-order-mark detection flag.
        StreamReader _date = new StreamReader(Application.persistentDataPath + "/Date.txt", false);

        // Cave noise is shared by the terrain and wall painters; its random seed in ±10000 gives a
        // different layout each run.
        _caveTexture = CreateTexture(0.1f, 100, UnityEngine.Random.Range(-10000,10000));

        // Boolean.Parse accepts only true or false in any letter case; other text throws, and an
        // empty file yields null, which also throws.
        if (!Boolean.Parse(_date.ReadLine()))
        {
            ReaderWorld();
        }
        else
        {
            // An assigned _worldMap skips generation and is placed as it is.
            if (!_worldMap)
            {
                _worldMap = new Texture2D(_worldSize, _worldSize);
                for (int x = 0; x < _worldMap.width; x++)
                    for (int y = 0; y < _worldMap.height; y++)
                        _worldMap.SetPixel(x, y, Color.black);
                _worldMap.Apply();

                OreGenerator();
                DrawColorMap(UnityEngine.Random.Range(-10000, 10000));
                DrawTrees();
            }
            GeneratorTerrain();
        }
        _terrain.enabled = true;
        _date.Close();
    }

    /// <summary>
    /// Reads records of four lines each: a name, x, y and z rotation. Mode 0 looks the name up in
    /// _block and then in _tech; a name matching neither leaves the mode at 0, so that line is
    /// skipped.
    /// </summary>
    void ReaderWorld()
    {
        int _mode = 0;
        GameObject _ground = null;
        Vector2 _vec = Vector2.zero;
        StreamReader _reader = new StreamReader(Application.persistentDataPath  + "/World.txt", false);
        while (!_reader.EndOfStream)
        {
            string _sLine = _reader.ReadLine();
            switch (_mode)
            {
                case 0:
                    foreach (BlockClass _bl in _block)
                        if (_bl.name == _sLine)
                        {
                            _ground = CreateBlock(_bl);
                            ++_mode;
                            break;
                        }

                    foreach (TechClass _tc in _tech)
                        if (_tc.name == _sLine)
                        {
                            _ground = CreateTechBlock(_tc);
                            _terrain._teches.Add(_ground);
                            ++_mode;
                            break;
                        }
                    break;
                case 1:
                    _vec = new Vector2(float.Parse(_sLine), _vec.y); ++_mode;
                    break;
                case 2:
                    _vec = new Vector2(_vec.x, float.Parse(_sLine)); ++_mode;
                    break;
                case 3:
                    _ground.transform.position = _vec;
                    // Example: a record of a name, 3, -2 and 89.6 puts the object at world
                    // position (3, -2), turned 90 degrees.
                    _ground.transform.eulerAngles = new Vector3(0f, 0f, Mathf.RoundToInt(float.Parse(_sLine)));
                    _mode = 0;
                    break;
            }
        }
        _reader.Close();
    }

    /// <summary>
    /// Builds a plain 1×1 block on the Ground tag and layer 3, named after its BlockClass asset,
    /// the name ReaderWorld matches against.
    /// </summary>
    GameObject CreateBlock(BlockClass _bl)
    {
        GameObject _ground = new GameObject();
        BoxCollider2D _col = _ground.AddComponent<BoxCollider2D>();
        _col.size = Vector2.one;
        SpriteRenderer _sp = _ground.AddComponent<SpriteRenderer>();
        _sp.sprite = _bl._tex;
        _sp.sortingOrder = 0;
        _sp.material = _material;
        _ground.transform.parent = _terrain.transform;
        _ground.name = _bl.name;
        _ground.tag = "Ground";
        _ground.layer = 3;
        return _ground;
    }

    GameObject CreateTechBlock(TechClass _tc)
    {
        GameObject _ground = Instantiate(_tc._techBlock);
        // The prefab's Rigidbody2D is removed so the loaded tech block stays where the record puts
        // it.
        Destroy(_ground.GetComponent<Rigidbody2D>());
        _ground.transform.parent = _terrain.transform;
        _ground.name = _tc.name;
        _ground.tag = "Ground";
        _ground.layer = 3;
        return _ground;
    }

    /// <summary>
    /// Resets the wall map to an all-black, that is empty, square.
    /// </summary>
    void WallCreator()
    {
        _worldWallMap = new Texture2D(_worldSize, _worldSize);
        for (int x = 0; x < _worldWallMap.width; x++)
            for (int y = 0; y < _worldWallMap.height; y++)
                _worldWallMap.SetPixel(x, y, Color.black);
        _worldWallMap.Apply();
    }

    void OreGenerator()
    {
        for(int i=0;i< _ore.Length; i++)
        {
            // Each ore gets its own noise texture, with its own frequency and height cap and a
            // fresh random seed.
            _ore[i]._currentTex = CreateTexture(_ore[i]._freq,_ore[i]._height, UnityEngine.Random.Range(-10000, 10000));
        }
    }

    /// <summary>
    /// Fills a grayscale Perlin texture; in each column, rows above _height stay unwritten because
    /// the break ends only the inner loop. Example: with seed 100 and frequency 0.1, pixel (3, 7)
    /// samples PerlinNoise(10.3, 10.7).
    /// </summary>
    Texture2D CreateTexture(float _freq,int _height,float _seed)
    {
        Texture2D _texture = new Texture2D(_worldSize, _worldSize);
        for (int x = 0; x < _texture.width; x++)
            for (int y = 0; y < _texture.height; y++)
            {
                if (y > _height) break;
                float _chaha = Mathf.PerlinNoise((x + _seed) * _freq, (y + _seed) * _freq);
                _texture.SetPixel(x, y, new Color(_chaha, _chaha, _chaha));
            }
        _texture.Apply();
        return _texture;
    }

    /// <summary>
    /// Here y is the column index and i the row. Each column is filled from row 1 up to its
    /// surface, which leaves the border columns and row 0 empty.
    /// </summary>
    void DrawColorMap(float _seed)
    {
        for (int y = 1; y < _worldSize-1; y++)
        {
            // The surface height is 50 to 90 rows, so the map must be more than 90 rows high.
            float _surface = (Mathf.PerlinNoise((y + _seed) * 0.1f, _seed * 0.1f) * 40) + 50;
            for(int i = 1; i < _surface; i++)
            {
                Color _color;
                // Example: a surface of 62.4 gives rows 1–57 the first block colour, rows 58–61
                // the second and row 62 the third, which DrawTrees treats as the top layer.
                if (i < _surface - 5f) _color = _block[0]._color;
                else if (i < _surface - 1f) _color = _block[1]._color;
                else _color = _block[2]._color;

                for (int j = 0; j < _ore.Length; j++)
                {
                    // The first ore whose noise at this cell is below its threshold replaces the
                    // layer colour; later ores are not checked.
                    if (_ore[j]._currentTex.GetPixel(y, i).r < _ore[j]._surfaceValue)
                    {
                        _color = _ore[j]._color;
                        break;
                    }
                }

                // Cells where the cave noise is 0.6 or more stay black and become open cave.
                if(_caveTexture.GetPixel(y, i).r < 0.6f)
                {
                    _worldMap.SetPixel(y, i, _color);
                }
            }
        }
        _worldMap.Apply();
    }

    /// <summary>
    /// Uses the same layering as DrawColorMap for the background map, with surfaces of 20 to 60
    /// rows, a cave threshold of 0.4 and no ores.
    /// </summary>
    void DrawColorWallMap(float _seed)
    {
        for (int y = 1; y < _worldSize - 1; y++)
        {
            float _surface = (Mathf.PerlinNoise((y + _seed) * 0.1f, _seed * 0.1f) * 40) + 20;
            for (int x = 1; x < _surface; x++)
            {
                Color _color;
                if (x < _surface - 5f)
                    _color = _block[0]._color;
                else if (x < _surface - 1f)
                    _color = _block[1]._color;
                else
                    _color = _block[2]._color;

                if (_caveTexture.GetPixel(y, x).r < 0.4f)
                {
                    _worldWallMap.SetPixel(y, x, _color);
                }
            }
        }
        _worldWallMap.Apply();
    }


    void DrawTrees()
    {
        for (int x = 0; x < _worldMap.width; x++)
        {
            for (int y = 0; y < _worldMap.height; y++)
            {
                // Integer Random.Range excludes 5, so each top-layer cell grows a tree with a 1 in
                // 5 chance and is then recoloured to the second layer.
                if (_worldMap.GetPixel(x, y) == _block[2]._color && UnityEngine.Random.Range(0, 5) == 1)
                {
                    // A top-layer cell on the last row ends this column's scan, since there is no
                    // room above it.
                    if (y + 1 >= _worldMap.height) break;
                    CreateTree(x, y + 1);
                    _worldMap.SetPixel(x, y, _block[1]._color);
                }
            }
        }
    }

    void CreateTree(int _x, int _y)
    {
        // Picks a random tree type and paints its height in pixels upward, clipped at the map's
        // top edge.
        GardenClass _currentTree = _tree[UnityEngine.Random.Range(0, _tree.Length)];
        for (int i = 0; i < _currentTree._height; i++)
        {
            if (_y + i >= _worldMap.height) break;
            _worldMap.SetPixel(_x, _y + i, _currentTree._color);
        }
    }

    void GeneratorTerrain()
    {
        for (int x=0;x<_worldMap.width;x++)
            for(int y=0;y<_worldMap.height;y++)
            {
                // Black pixels are empty; every other pixel becomes one block.
                if (_worldMap.GetPixel(x, y) != Color.black)
                {
                    int _i = GetIndex(x, y);
                    PlaceBlock(x, y, _i);
                }
            }
    }

    void GeneratorWall()
    {
        for (int x = 0; x < _worldWallMap.width; x++)
            for (int y = 0; y < _worldWallMap.height; y++)
            {
                if (_worldWallMap.GetPixel(x, y) != Color.black)
                {
                    int _i = GetIndexWall(x, y);
                    PlaceWall(x, y, _i);
                }
            }
    }

    /// <summary>
    /// Returns the first _block whose colour matches exactly; a colour that matches no entry falls
    /// back to 0.
    /// </summary>
    public int GetIndex(int x, int y)
    {
        for (int i = 0; i < _block.Length; i++)
            if (_worldMap.GetPixel(x, y) == _block[i]._color)
                return i;
        return 0;
    }

    public int GetIndexWall(int x, int y)
    {
        for (int i = 0; i < _block.Length; i++)
            if (_worldWallMap.GetPixel(x, y) == _block[i]._color)
                return i;
        return 0;
    }

    void PlaceBlock(int x, int y, int _index)
    {
        GameObject _gameObject = new GameObject();
        _gameObject.transform.parent = _terrain.transform;
        // Using local position under the terrain makes one map pixel one world unit.
        _gameObject.transform.localPosition = new Vector2(x, y);
        SpriteRenderer _sp = _gameObject.AddComponent<SpriteRenderer>();
        _sp.sprite = _block[_index]._tex;
        _sp.material = _material;
        BoxCollider2D _col = _gameObject.AddComponent<BoxCollider2D>();
        _col.size = Vector2.one;
        // Named after the sprite, whereas CreateBlock uses the asset name.
        _gameObject.name = _block[_index]._tex.name;
        _gameObject.tag = "Ground";
        _gameObject.isStatic = true;
        _gameObject.layer = 3;
    }

    /// <summary>
    /// Background tile: drawn at sorting order -10 behind the blocks, tinted 40% grey, placed on
    /// layer 2 (Ignore Raycast) and given no collider.
    /// </summary>
    void PlaceWall(int x, int y, int _index)
    {
        GameObject _gameObject = new GameObject();
        _gameObject.transform.parent = _wall.transform;
        _gameObject.transform.localPosition = new Vector2(x, y);
        SpriteRenderer _sp =_gameObject.AddComponent<SpriteRenderer>();
        _sp.sprite = _block[_index]._tex;
        _sp.sortingOrder = -10;
        _sp.color = new Color(0.4f,0.4f,0.4f,1f);
        _sp.material = _material;
        _gameObject.layer = 2;
        _gameObject.isStatic = true;
        _gameObject.name = "Wall";
    }
}
