/*
 * Both Start and Update are empty, so this component has no behaviour.
 */
using UnityEngine;

public class Cup : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
