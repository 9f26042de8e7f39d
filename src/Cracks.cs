using UnityEngine;

/// <summary>
/// Crack sprites, shown by Destroyer from texCracks[1] (light) to texCracks[9] (heavy).
/// </summary>
public class Cracks : MonoBehaviour
{
    public Sprite[] texCracks;
}
