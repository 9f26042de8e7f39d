using UnityEngine;

public class Crafting : MonoBehaviour
{
    private CraftManager _craftManager;

    public void OnCollisionEnter2D(Collision2D other) //Вызывается при соударении физических тел, параметры тел
    {
        // The manager is looked up on every collision and requires a scene object named Manager.
        _craftManager = GameObject.Find("Manager").GetComponent<CraftManager>(); //ищет на сцене объект с меннеджером крафта
        if (name == "Arrow" && other.gameObject.name == "Bow") //Объект - стрела, Объект - лук
        {
            other.gameObject.GetComponent<Bow>().LoadArrow(gameObject); //Передача объекта луку как стрелы
            return;
        }
        // Every other collision is passed on; CraftManager ignores pairs it does not know.
        _craftManager.Craft(gameObject, other.gameObject); //Вызывается метод крафта
    }
}
