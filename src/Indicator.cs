/*
 * Shows a floating number: Settings places it and sets the text, then each frame it rises 0.01 and
 * fades by 0.003 alpha until it destroys itself at zero.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    public TextMesh _color;
    void Update()
    {
        transform.position = new Vector2(transform.position.x,transform.position.y+0.01f);
        Color _alpha = _color.color;
        _alpha.a -= 0.003f;
        _alpha.a = Mathf.Clamp(_alpha.a,0,1);
        _color.color = _alpha;
        if (_alpha.a == 0)
        {
            Destroy(gameObject);
        }
    }
    public void Settings(Vector2 _vec,int _damage)
    {
        transform.position = _vec;
        _color.text = _damage.ToString();
    }
}
