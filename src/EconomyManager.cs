using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pays out money as banknote objects and sells items by name.
/// </summary>
public class EconomyManager : MonoBehaviour
{
    public List<GameObject> _money = new List<GameObject>(); //Банкноты

    public AudioClip _buy; //Аудиоклип с озвучкой покупки
    [Header("Economic")]
    public ItemClass[] _products; //Класс с предметами

    public void Pay(Vector2 _vecPos, int _sum) //Параметры: Позиция денежной выдачи и сумма передаваемых бабосиков
    {
        Take(_vecPos, _sum); //Вывод денег
        GetComponent<AudioSource>().PlayOneShot(_buy);//воспроизведение ауидиоклипа
    }

    /// <summary>
    /// Greedy split into notes: 1737 gives 1000, 500, 100, 100, 10, 10, 10, and 7 ones.
    /// </summary>
    public void Take(Vector2 _vecPos, int _sum) //Вывод купюр
    {
        while (true) //Для которого должен работать код
        {
            // _money must hold 7 prefabs ordered 1, 10, 50, 100, 500, 1000, 5000.
            if (_sum >= 5000) //Если сумма не меньше пяти тысяч
            {
                CreateMoney(_money[6], _vecPos); //Выводи купюру на 5000
                _sum -= 5000; //И уменьшай сумму на пять тысяч
            }
            else if (_sum >= 1000) //Если сумма не меньше тысячи, то
            {
                CreateMoney(_money[5], _vecPos); //Выводи тысячу рублей
                _sum -= 1000; //И уменьшай сумму на тысячу
            }
            else if (_sum >= 500) //Если осиавшаяся сумма больше 500
            {
                CreateMoney(_money[4], _vecPos); //Выводи купюру на 500 рубицов
                _sum -= 500; //И уменьшай сумму на пятьсот
            }
            else if (_sum >= 100) //Если сумма больше 100 пусей, то
            {
                CreateMoney(_money[3], _vecPos); //Выдавай 100 пусечек
                _sum -= 100; //и уменьшай сумму на такое же колличество
            }
            else if (_sum >= 50) //Если сумма более 50
            {
                CreateMoney(_money[2], _vecPos); //Отдавай купюру на 50 рубликов
                _sum -= 50; //И уменьшай сумму на 50
            }
            else if (_sum >= 10) //Если сумма доросла хотя бы до 10
            {
                CreateMoney(_money[1], _vecPos); //Выводи купюру на 10 рубликов
                _sum -= 10; //И уменьшай сумму на 10
            }
            else if (_sum <= 0) //Если сумма кончилась
            {
                break; //Выход из цикла
            }
            else
            {
                CreateMoney(_money[0], _vecPos); //Выводи 1 рубль
                _sum -= 1; //И уменьшай сумму на 1 рублик
            }
        }
    }

    void CreateMoney(GameObject money, Vector2 _vecPos) //Создание объекта бабла
    {
        GameObject mon = Instantiate(money); //Создай
        mon.transform.position = _vecPos; //Позиция
        // Banknotes become children of this manager.
        mon.transform.parent = transform; //В качестве объекта
        mon.name = money.name; //с таким именем как у схваченной купюры
    }

    /// <summary>
    /// Returns the price paid, or 0 when no item has that name, in which case nothing is paid.
    /// </summary>
    public int Buy(string _itemName, Vector2 _vec) //Способ прочтения инфы из предмета
    {
        int sum = 0; //Сумма становится 0
        foreach (var item in _products) //чтение инфы каждого предмета в _product, который помещён в item
        {
            if (item.name == _itemName) //Если имя предмета совпадает с именем в _itemName, то
            {
                sum = item._price; //Берём цену из этого предмета 
                Pay(_vec, sum); //Запускаем метод оплаты
                return sum; //возвращаем цену
            }
        }
        return sum; //Тоже самое что и выше
    }
}
