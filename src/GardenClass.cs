/*
 * A data asset describing one plant: _mode picks the GardenBed growth behaviour (0 wheat, 1 melon,
 * 2 fruit, 3 reed, 4 tree), alongside sprites, materials and per-mode settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newgardenclass", menuName = "GardenClass")]
public class GardenClass : ScriptableObject
{
    //Все режимы
    //Общие настройки
    public string _name;
    public int _mode;
    public Sprite[] _tex;
    public Vector2 _pos;
    public float _angle;
    public Sprite _dirt;
    public Color _color;
    public Material _shader;
    public Material _standartShader;

    [Header("Mode - 0")]
    //Режим 0
    public Sprite _blockTex;
    [Header("Mode - 2")]
    //Режим 2
    public GameObject _fruit;

    [Header("Mode - 4")]
    //Режим 4
    public int _height;
}
