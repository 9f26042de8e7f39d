/*
 * Waring roasts each Bun in a thin box over the pan, rotated with the pan, by one Roasting step
 * per call.
 */
using UnityEngine;

public class Pan : MonoBehaviour
{

    public void Waring()
    {
        var hit = Physics2D.OverlapBoxAll(transform.position, new Vector2(0.95f, 0.06f), transform.eulerAngles.z);
        foreach (Collider2D col in hit)
        {
            if (col.GetComponent<Bun>() != null)
                col.GetComponent<Bun>().Roasting();
        }
    }
}
