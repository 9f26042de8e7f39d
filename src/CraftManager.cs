/*
 * Routes a pair of touching objects by name: a Pin meeting a Plank gets pinned, and anything
 * meeting a Slavik goes to its mission check.
 */
using UnityEngine;

public class CraftManager : MonoBehaviour
{
    public void Craft(GameObject _first, GameObject _second) //Взаимодействие объектов:
    {
        if (_first.name == "Pin" && _second.name == "Plank") //Объект - гвоздь
        {
            _second.GetComponent<Plank>().Pin(_first); //Объект - Доска
        }
        // This check is separate from the Pin check, so it runs whether or not that one matched.
        if (_second.name == "Slavik") //Объект - Слава
        {
            _second.GetComponent<ManagerMissions>().checkItem(_first);
        }
    }
}
