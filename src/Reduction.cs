/*
 * Shrinks the object by 0.1 on both axes every 1 to 1.7 seconds, and destroys it once the x scale
 * reaches zero or less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Reduction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Activate());
    }

    private IEnumerator Activate()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 1.7f));
            transform.localScale = new Vector2(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f);
            // Only x is checked, so an object narrower than it is tall is removed while its y
            // scale is still positive.
            if (transform.localScale.x <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
