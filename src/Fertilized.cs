/*
 * Both Start and Update are empty, so attaching this component changes nothing.
 */
using UnityEngine;

public class Fertilized : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
