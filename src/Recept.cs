/*
 * Attaches one recipe to a scene object through the _recept field.
 */
using UnityEngine;

public class Recept : MonoBehaviour
{
    public RecipeClass _recept;
    
}
