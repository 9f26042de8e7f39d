using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts game time in seconds, minutes, hours and days and can load or reset it from Settings.txt.
/// </summary>
public class Clock : MonoBehaviour
{
    public int _sec = 0; //Размер ячейки памяти для хранения секунд
    public int _min = 0; //Размер ячейки памяти для хранения минут
    public int _hour; //Размер ячейки памяти для хранения часов
    public int _day; //Размер ячейки памяти для хранения дней
    public Text _statistics; //Ячейка статистики на 2-ом холсте

    void Start() //Последовательность
    {
        StartCoroutine(Tick()); //Запускает корутину таймера
        StreamReader parser = new StreamReader(Application.persistentDataPath + "/Date.txt", false);
        if (!bool.Parse(parser.ReadLine())) //если в дальнейший вход в данный слой запрешён, 
        {
            Settings(); //запускает метод для настройки
        }
        parser.Close();
    }

    void Settings()
    {
        int i = 0;
        // Settings.txt is read in groups of 4 lines; any further group overwrites the earlier
        // values.
        StreamReader parser = new StreamReader(Application.persistentDataPath + "/Settings.txt", false);
        while (!parser.EndOfStream)
        {
            var line = parser.ReadLine();
            switch (i)
            {
                case 0: //0
                    _sec = int.Parse(line); //секкунды
                    i++;
                    break;
                case 1: //1
                    _min = int.Parse(line); //минуты
                    i++;
                    break;
                case 2: //2
                    _hour = int.Parse(line); //часы
                    i++;
                    break;
                case 3: //3
                    _day = int.Parse(line); //дни
                    i = 0;
                    break;
            }
        }
        parser.Close();
    }

    /// <summary>
    /// Advances the clock once per real second; each carry is checked in order so one tick can roll
    /// seconds through to days.
    /// </summary>
    IEnumerator Tick() //Таймер
    {
        while (true)
        {
            yield return new WaitForSeconds(1); //Задержка на секунду
            _sec++; //Одна секунда
            // Exact equality means a loaded value above 59 or 23 is never wrapped and keeps
            // counting up.
            if (_sec == 60) //Если секунд 60, то
            {
                _sec = 0; //Ноль секунд
                _min++; //и одна минута
            }
            if (_min == 60) //Если минут 60, то
            {
                _min = 0; //Ноль минут
                _hour++; //и один час
            }
            if (_hour == 24) //Если часов 24
            {
                _hour = 0; //Ноль часов
                _day++; //и один день
            }
        }
    }

    public void GetDate() //Вывод статистики
    {
        // The displayed values are reloaded from the file; the running ticks are kept.
        int[] _running = { _sec, _min, _hour, _day };
        Settings();
        _statistics.text = string.Format("{0} секунд\r\n{1} минут\r\n{2} часов\r\n{3} дней", _sec, _min, _hour, _day);
        _sec = _running[0]; _min = _running[1]; _hour = _running[2]; _day = _running[3];
    }

    /// <summary>
    /// Writes four zeros, the same 4-line layout that Settings reads back.
    /// </summary>
    public void Reset()
    {
        StreamWriter resWrite = new StreamWriter(Application.persistentDataPath + "/Settings.txt"); //прописывалка
        resWrite.WriteLine("0"); //обнуление секунд, минут, часов и дней
        resWrite.WriteLine("0");
        resWrite.WriteLine("0");
        resWrite.WriteLine("0");
        resWrite.Close();
    }
}
