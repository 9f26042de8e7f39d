/*
 * Asset describing a liquid: a name, a colour, and the numbers hp, hunger, damage and power.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newliquidclass", menuName = "LiquidClass")]
public class LiquidClass : ScriptableObject
{
    public string _name;
    public Color _color;
    public float _hp;
    public float _hunger;
    public float _damage;
    public float _power;
}
