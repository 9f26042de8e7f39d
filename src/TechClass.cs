/*
 * Asset pairing a tech block prefab with a colour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newtechclass", menuName = "TechClass")]
public class TechClass : ScriptableObject
{
    public GameObject _techBlock;
    public Color _color;
}
