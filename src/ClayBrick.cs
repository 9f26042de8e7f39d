/*
 * DoBreak swaps the sprite, renames the object "Brick" and removes this component, so a brick
 * breaks only once.
 */
using UnityEngine;

public class ClayBrick : MonoBehaviour
{
    public Sprite _brick;
    public void DoBreak()
    {
        GetComponent<SpriteRenderer>().sprite = _brick;
        name = "Brick";
        Destroy(GetComponent<ClayBrick>());
    }
}
