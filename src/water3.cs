/*
 * Pours water into the linked Foundry3, then destroys its own object.
 */
using UnityEngine;

public class water3 : MonoBehaviour
{
    public Foundry3 _foundry;

    //Вылить воду
    public void Put()
    {
        _foundry.PutWater();
        Destroy(gameObject);
    }
}
