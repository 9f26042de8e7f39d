/*
 * Destroys any object entering the trigger whose tag equals _passName.
 */
using UnityEngine;

public class delete : MonoBehaviour
{
    public string _passName;
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag==_passName)
        {
            Destroy(other.gameObject);
        }
    }
}
