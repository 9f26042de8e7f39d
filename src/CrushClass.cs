/*
 * Editor-creatable data asset; it only stores the fields below and has no behaviour of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="newcrushclass",menuName ="CrushClass")]
public class CrushClass : ScriptableObject
{
    public string _checkObjName;
    public Color _crushColor;
    public Sprite _tex;
    public int _mode;
    public string _newName;
}
