/*
 * KeepNote acts by _mode. Only mode 0 does anything: it spawns the recipe prefab one unit above
 * _point, gives it _currentRecept and uses the prefab's name.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    public Transform _point;
    public int _mode;

    [Header("Mode - 0")]
    public GameObject _recept;
    public RecipeClass _currentRecept;

    public void KeepNote()
    {
        switch (_mode)
        {
            case 0:
                CreateRecept();
                break;
        }
    }

    private void CreateRecept()
    {
        GameObject _obj = Instantiate(_recept);
        _obj.transform.position = new Vector2(_point.position.x, _point.position.y + 1);
        // The prefab must carry a Recept component.
        _obj.GetComponent<Recept>()._recept = _currentRecept;
        _obj.name = _recept.name;
    }
}
