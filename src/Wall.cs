/*
 * Bakes a 100 by 100 light map for walls into a texture assigned as _ShadowTex on
 * _lightShaderWall. Start records each child's local position; ShadowGenerator then paints every
 * pixel white and marks the child positions black. It spreads light from each remaining white
 * pixel through LightBlock, which recurses into the eight neighbours, fading by 0.7 per unit of
 * distance. The recursion stops after lightRadius steps or where a neighbour is already as bright.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : MonoBehaviour
{
    public Texture2D _worldTilesWallMap;
    public Material _lightShaderWall;
    public List<GameObject> _walls = new List<GameObject>();
    /// <summary>
    /// Local positions of the children, matched against whole pixel coordinates in ShadowGenerator.
    /// </summary>
    public List<Vector2> _wallsVec = new List<Vector2>();

    public float lightRadius = 7;
    private List<Vector2Int> unlitBlocks = new List<Vector2Int>();

    private void Start()
    {
        AddChild();
        ShadowGenerator();
    }

    private void Update()
    {

    }

    public void AddChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            _walls.Add(transform.GetChild(i).gameObject);
            _wallsVec.Add(transform.GetChild(i).transform.localPosition);
        }
    }

    public void ShadowGenerator()
    {
        // A fresh texture on each call; SetPixel changes reach the GPU only through Apply.
        _worldTilesWallMap = new Texture2D(100, 100);
        _lightShaderWall.SetTexture("_ShadowTex", _worldTilesWallMap);

        for (int x = 0; x < 100; x ++)
        {
            for (int y = 0; y < 100; y++)
            {
                _worldTilesWallMap.SetPixel(x, y, Color.white);
            }
        }

        _worldTilesWallMap.Apply();

        for (int x = 0; x < 100; x++)
        {
            for (int y = 0; y < 100; y++)
            {
                // Vector2Int converts to Vector2 and Contains compares exactly, so only a child at
                // whole coordinates from 0 to 99 darkens a pixel; one at (3.5, 2) leaves it white.
                if (_wallsVec.Contains(new Vector2Int(x, y)))
                {
                    _worldTilesWallMap.SetPixel(x, y, Color.black);
                }
            }
        }

        _worldTilesWallMap.Apply();

        for (int x = 0; x < 100; x++)
        {
            for (int y = 0; y < 100; y++)
            {
                if (_worldTilesWallMap.GetPixel(x, y) == Color.white)
                {
                    // Every open pixel is a full-intensity source; its open neighbours are already
                    // at 1, so light spreads only into dark wall pixels.
                    LightBlock(x, y, 1f, 0);
                }
            }
        }

        _worldTilesWallMap.Apply();
    }

    private void LightBlock(int x, int y, float intensity, int iteration)
    {
        // Iteration 0 paints the source and, with lightRadius 7, step 6 is the last painted, so a
        // wall pixel six cells in gets about 0.7^6 ≈ 0.12.
        if (iteration >= lightRadius)
        {
            return;
        }

        // Multiplying white also scales alpha by the same factor.
        _worldTilesWallMap.SetPixel(x,y, Color.white * intensity);

        for (int hx = (x - 1); hx < (x + 2); hx++)
        {
            for (int hy = (y - 1); hy < (y + 2); hy++)
            {
                if (hx != x || hy != y)
                {
                    float distance = Vector2.Distance(new Vector2(x,y), new Vector2(hx,hy));
                    // Falloff is 0.7 for a side neighbour and 0.7^1.414 ≈ 0.60 for a diagonal one;
                    // a neighbour is revisited only when this beats its red channel.
                    float newIntensity = Mathf.Pow(.7f, distance) * intensity;

                    _worldTilesWallMap.GetPixel(hx, hy);

                    if (_worldTilesWallMap.GetPixel(hx, hy).r < newIntensity)
                    {
                        LightBlock(hx, hy, newIntensity, iteration + 1);
                    }
                }
            }
        }

        _worldTilesWallMap.Apply();
    }

    /// <summary>
    /// Darkens the area around (x, y) through UnLightBlock. It then relights from neighbours of the
    /// darkened pixels that are still brighter, each spreading its own red value through
    /// LightBlock.
    /// </summary>
    private void RemoveLightSource(int x, int y)
    {
        unlitBlocks.Clear();

        UnLightBlock(x, y, x, y);

        List<Vector2Int> blockestolight = new List<Vector2Int>();
        foreach (Vector2Int b in unlitBlocks)
        {
            for (int ix = (b.x - 1); ix < (b.x + 2); ix++)
            {
                for (int iy = (b.y - 1); iy < (b.y + 2); iy++)
                {
                    _worldTilesWallMap.GetPixel(ix, iy);

                    if (_worldTilesWallMap.GetPixel(ix, iy).r > _worldTilesWallMap.GetPixel(b.x, b.y).r && !blockestolight.Contains(new Vector2Int(ix, iy)))
                    {
                        blockestolight.Add(new Vector2Int(ix, iy));
                    }
                }
            }
        }

        foreach (Vector2Int texturetolight in blockestolight)
        {
            LightBlock(texturetolight.x, texturetolight.y, _worldTilesWallMap.GetPixel(texturetolight.x, texturetolight.y).r, 0);
        }

        _worldTilesWallMap.Apply();
    }

    private void UnLightBlock(int x, int y, int ix, int iy)
    {
        if (Mathf.Abs(x - ix) >= lightRadius || Mathf.Abs(y - iy) >= lightRadius || unlitBlocks.Contains(new Vector2Int(x, y)))
        {
            for (int hx = (x - 1); hx < (x + 2); hx++)
            {
                for (int hy = (y - 1); hy < (y + 2); hy++)
                {
                    if (hx != x || hy != y)
                    {
                        _worldTilesWallMap.GetPixel(hx, hy);

                        if (_worldTilesWallMap.GetPixel(hx, hy).r < _worldTilesWallMap.GetPixel(x, y).r)
                        {
                            UnLightBlock(hx, hy, ix, iy);
                        }
                    }
                }
            }
        }

        // Every visited pixel ends black and is recorded in unlitBlocks for the relight pass.
        _worldTilesWallMap.SetPixel(x, y, Color.black);
        unlitBlocks.Add(new Vector2Int(x, y));
    }
}
