/*
 * Editor-creatable data asset holding a string list, liquid and product names with their colours,
 * and a fire flag.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "newrecipeclass", menuName = "RecipeClass")]
public class RecipeClass : ScriptableObject
{
    public List<string> _currentRecept;
    public string _liquidName;
    public Color _waterColor;
    public string _productName;
    public Color _mixColor;
    public bool _isFire;
}
