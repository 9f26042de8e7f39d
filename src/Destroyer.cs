using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks damage on an object, shows crack sprites by remaining hp and repairs it over time.
/// </summary>
public class Destroyer : MonoBehaviour
{
    public float _hp = 100; //Значение для прочности объекта в составе скрипта
    public Cracks crackScript; //класс, используемый для отображения трещин

    /// <summary>
    /// Must be called before Breaking, which uses crackScript.
    /// </summary>
    public void Settings(GameObject crackObj) //Метод описывает настройки трещин на объектах при их преломлении
    {
        crackObj.transform.rotation = transform.rotation; //Поворот трещин
        crackObj.transform.position = transform.position; //Позиция трещин
        crackObj.transform.parent = transform; //Трещины "Вошли" как Сабник
        crackObj.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder + 1; //Трещины рисуются поверх объекта
        crackScript = crackObj.GetComponent<Cracks>(); //Запоминается компонент Cracks
    }

    /// <summary>
    /// Negative damage repairs; returns true once the object is destroyed or fully repaired, and
    /// then the component removes itself.
    /// </summary>
    public bool Breaking(float _damage) //Метод запускает процесс уничтожения объекта
    {
        _hp -= _damage; //объекту наносится урон
        if (_hp <= 0) //Если прочность закончилась
        {
            deleteCrack(); //внезапно трещины пропадают
            return true; //Идиотская проверка на активацию
        }
        else if (_hp <= 10) //1* Последовательность изменения спрайтов трещин
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[9]; //1
        }
        else if (_hp <= 20)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[8]; //2
        }
        else if (_hp <= 30)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[7]; //3
        }
        else if (_hp <= 40)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[6]; //4
        }
        else if (_hp <= 50)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[5]; //5
        }
        else if (_hp <= 60)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[4]; //6
        }
        else if (_hp <= 70)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[3]; //7
        }
        else if (_hp <= 80)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[2]; //8
        }
        else if (_hp <= 90)
        {
            crackScript.GetComponent<SpriteRenderer>().sprite = crackScript.texCracks[1]; //9
        }
        else if (_hp >= 100) //*1 Если объект полностью восстановлен, то
        {
            deleteCrack(); //трещины убираются
            return true; //Идиотская проверка на активацию
        }
        // Any hit restarts repair, so repeated hits delay healing by a fresh 3 s each time.
        StopAllCoroutines(); //останавливает прежнее восстановление
        StartCoroutine(Health()); //Включает корутину Health
        return false; //идиотская проверка на неактив
    }

    public void deleteCrack() //Метод уничтожения трещин завершает работу Destroyer-а
    {
        Destroy(crackScript.gameObject); //Уничтожение объекта трещин
        Destroy(GetComponent<Destroyer>()); //Удаление самого компонента, объект более не изменится
    }

    IEnumerator Health() //Корутина постепенного восстановления прочности
    {
        while (true) //непрерывный запуск корутина 
        {
            // Every 3 s 10 hp come back: from 40 hp full repair takes 18 s.
            yield return new WaitForSeconds(3);//Раз в три секунды
            Breaking(-10); //восстанавливает объекту 10 единиц прочности
        }
    }
}
