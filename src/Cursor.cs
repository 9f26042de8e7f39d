using UnityEngine;

public class Cursor : MonoBehaviour
{
    public LayerMask _canHook;
    public GameObject _hook;

    void Update()
    {
    }

    /// <summary>
    /// Picks what is under the mouse: masked objects first, characters only when the masked cast
    /// finds nothing.
    /// </summary>
    public void CursorActivate() //Взаимодействие со сценой и её объектами
    {
        if (!enabled) //Если слой на этом объекте выключен, то
        {
            return;
        }
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward, 10, _canHook); //физические лучи
        if (hit) //Если от 2-ух точек пересеклась линия
        {
            // A hit with its own Rigidbody2D is grabbed directly and no other check runs.
            if (hit.collider.gameObject.GetComponent<Rigidbody2D>()) // Если пересечение сработало с физическим телом
            {
                _hook.GetComponent<Hook>().ActivateHook(hit.collider.gameObject); //Можно с ним взаимодействовать
                return;
            }
            else if (hit.collider.name == "Handle") //Если пересечение сработало с элементом игровой сцены (Ручки)
            {
                // Handles, parts and Lego pieces are grabbed through their parent object.
                _hook.GetComponent<Hook>().ActivateHook(hit.collider.transform.parent.gameObject);
            }
            if (hit.collider.tag == "Part") //Если пересечение сработало с другой опствой элементом игровой сцены (Протезы)
            {
                _hook.GetComponent<Hook>().ActivateHook(hit.collider.transform.parent.gameObject);
            }
            if (hit.collider.tag == "Lego") //Если пересечение сработало с Лего
            {
                _hook.GetComponent<Hook>().ActivateHook(hit.collider.transform.parent.gameObject);
            }
            if (hit.collider.GetComponent<Lever>()) // Если пересечение сработало с рычагом
            {
                hit.collider.GetComponent<Lever>().Activation(); //Сработает рычаг
            }
            if (hit.collider.tag == "Shelf") //Если пересечение сработало с полкой
            {
                // The shelf is told to hold before it is hooked.
                hit.collider.GetComponent<Holder>().Keep();
                _hook.GetComponent<Hook>().ActivateHook(hit.collider.gameObject);
            }
        }
        else //Если от 2-ух точек не пересеклась линия
        {
            // The second cast has no layer mask, so characters outside _canHook can still be
            // grabbed by name.
            RaycastHit2D hitHuman = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward, 10); //Новая проверка без маски слоёв:
            if (hitHuman) //Если пересечение сработало
            {
                if (hitHuman.collider.name == "Slavik" || hitHuman.collider.name == "Banker") //проверка на попадание в юнита
                {
                    _hook.GetComponent<Hook>().ActivateHook(hitHuman.collider.gameObject); //юнита можно схватить
                }
            }
        }
    }
}
