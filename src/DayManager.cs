using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Runs the day cycle: moves sun and moon, fades the sky and sets the light from it.
/// </summary>
public class DayManager : MonoBehaviour
{
    public float _speed = 1;

    public Transform _cam; //Камера
    public Image _sky; //Небо
    public RectTransform _sunTransform; //Солнце по траектории
    public RectTransform _moonTransform; //Луна по траектории
    public int _day = 1; //Счётчик дней
    public float _dayIteration; //Счётчик - стадия игрового дня
    public float _angle; //Угол восхода и заката солнца
    public float distance; //Расстояние солнца до земли
    public Light2D _light; //Освещение
    public Enternet _enternet; //Вывод ЗП в меняющийся день
    
    void Start()
    {
        StreamReader parser = new StreamReader(Application.persistentDataPath + "/Date.txt", false); //читает файл с датой
        if (!bool.Parse(parser.ReadLine())) //если в дальнейший вход в данный слой запрешён, 
        {
            Settings(); //запускает метод для настройки
        }
        parser.Close();
    }
    /// <summary>
    /// Date.txt is read by line index: 0 is the load flag, 1 day, 2 day stage, 3 money; later lines
    /// are ignored.
    /// </summary>
    void Settings()
    {
        int i = 0; //Счётчик строк
        StreamReader parsing = new StreamReader(Application.persistentDataPath + "/Date.txt", false); //читает файл с датой
        while (!parsing.EndOfStream) //занимается построчным чтением текстового файла
        {
            var line = parsing.ReadLine(); //читает текущую строку
            switch (i) //классический switch из сишрпа
            {
                case 1:
                    _day = int.Parse(line); //i == 1, Дата
                    break;
                case 2:
                    _dayIteration = float.Parse(line); //i == 2, День
                    break;
                case 3:
                    _enternet._summa = int.Parse(line); //i == 3, Рубли
                    _enternet.PutMoney(0); //и обновление суммы
                    break;
            }
            i++; //плюсик для передвижения по строкам в файле
        }
        parsing.Close(); //прекращеник работы класса StreamReader
    }
    void Update()
    {
        _dayIteration += Time.deltaTime * _speed; //Стадия дня скачет по времени
        // One day lasts 100 units of _dayIteration, 100 seconds at speed 1.
        if (_dayIteration > 100) //Если день закончился
        {
            _dayIteration = 0; //То день становится ноликом
            _day++; //А дней добавляется
        }
        // 100 units times 3.6 make a full 360-degree turn per day.
        _angle = _dayIteration * 3.6f; //Умножается для перехода из проценов к градусам
        // The +90 start puts the sun at the top at stage 0 and the moon 180 degrees opposite; both
        // circles are shifted 250 down.
        _sunTransform.anchoredPosition = new Vector2(Mathf.Cos((_angle + 90) * Mathf.Deg2Rad) * distance, Mathf.Sin((_angle + 90) * Mathf.Deg2Rad) * distance - 250); //Перевод градусов в радианы
        _moonTransform.anchoredPosition = new Vector2(Mathf.Cos((_angle + 270) * Mathf.Deg2Rad) * distance, Mathf.Sin((_angle + 270) * Mathf.Deg2Rad) * distance - 250); //Перевод градусов в радианы

        // Brightness limit falls with distance from the world point (50,50): 500 units away it is
        // 0.5, 1000 or more it is 0.
        float dist = Mathf.Clamp(1 - Vector2.Distance(Vector2.one * 50, _cam.position) * 0.001f, 0, 1); //Значение расстояния от центра мира до камеры
        Color col = _sky.color; //Небо
        // Sine maps the sun height to 0..1; the 0.2 floor keeps nights dim, not black, unless the
        // distance limit is lower.
        col.a = Mathf.Clamp((Mathf.Sin((_angle + 90) * Mathf.Deg2Rad) + 1) / 2, Mathf.Min(0.2f, dist), dist); //Чем ближе к ночи, тем более блёклый цвет
        _sky.color = col; //Подгрузка ранее измененных данных о неба в само небо

        _light.intensity = col.a; //Значение света такое же какое и значение яркости неба

        // Equals slows and minus speeds up; speed can go below zero and then the day runs
        // backwards.
        if (Input.GetKeyDown(KeyCode.Equals)) _speed -= 0.3f; //уменьшение скорости дня на 0.3
        if (Input.GetKeyDown(KeyCode.Minus)) _speed += 0.3f; //увеличеие скорости дня на 0.3
        if (Input.GetKeyDown(KeyCode.Space)) _speed = 0; //Остановка скорости времени, время больше не идет!!
    }
}
