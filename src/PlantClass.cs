/*
 * Asset holding an array of sprites for a plant.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newplantclass", menuName = "PlantClass")]
public class PlantClass : ScriptableObject
{
    public Sprite[] _tex;
}
