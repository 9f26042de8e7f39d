using UnityEngine;

/// <summary>
/// Empty component; any behaviour lives elsewhere.
/// </summary>
public class Lego : MonoBehaviour
{    
    void Start()
    {   
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
