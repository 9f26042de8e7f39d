/*
 * Lays bricks as a two-step trigger. In mode 0 it waits for a CementBrick, takes its sprite and
 * destroys it. In mode 1 it waits for a BrickBlock, releases the hook, places the block, steps
 * right and returns to mode 0.
 */
using UnityEngine;

public class CementPath2 : MonoBehaviour
{
    private int mode = 0;
    public SpriteRenderer _sp;
    public TerrainGenerator _terrainGenerator;
    public Hook _hook;

    public void OnTriggerEnter2D(Collider2D other)
    {
        switch (mode)
        {
            case 0:
                if(other.gameObject.name == "CementBrick")
                {
                    _sp.sprite = other.gameObject.GetComponent<SpriteRenderer>().sprite;
                    Destroy(other.gameObject);
                    mode = 1;
                    return;
                }
                return;

            case 1: break;

            default: return;
        }

        if (other.gameObject.name == "BrickBlock")
        {
            _hook.HookDeactivate();
            _sp.sprite = null;
            _terrainGenerator.PlaceBlock(other.gameObject, new Vector2(transform.position.x + 0.5f, transform.position.y));
            // Example: at x 4 the block lands at 4.5 and this path moves to 5, so the next block
            // sits beside the last.
            transform.position = new Vector2(transform.position.x + 1, transform.position.y);
            mode = 0;
        }
    }
}
