using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Spawns visitors and night enemies, attaches balloons, and rebuilds saved characters from a text
/// file.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public float _population = 1; //Населённость
    public Transform _humans;
    public Light2D _light;
    public Material _material;
    public GameObject _slavik;
    public GameObject _zombie;
    public float _reputation; //Репутация
    public GameObject _baloon; //Шаблон воздушного шара
    [Header("Travelers")] //Путешественники
    public CharacterClass[] _character;
    [Header("Slavik")]
    public CharacterClass _Slavik;

    void Start()
    {
        StartCoroutine(Raid()); //Корутина рейдов
        // The first line of Date.txt must parse as a bool; saved characters are loaded only when
        // it is false.
        StreamReader parser = new StreamReader(Application.persistentDataPath + "/Date.txt", false); //читает файл с датой
        if (!bool.Parse(parser.ReadLine())) //если в дальнейший вход в данный слой запрешён, 
        {
            Settings(); //запускает метод для настройки
        }
        parser.Close();
    }

    public GameObject CreateSlavik(Vector2 _vecPos, CharacterClass _sl) //создание юнита в игре
    {
        GameObject slavGO = _sl.CreateCharacter(); //создаём юнита
        slavGO.transform.position = _vecPos; //Здесь
        slavGO.transform.parent = _humans; //И здесь раскалываем его по компонентам
        return slavGO; //Возврат в конце строки создания юнита
    }

    public GameObject CreateEnemy(Vector2 _vecPos, CharacterClass _sl) //создание юнита в игре
    {
        // The _sl argument is ignored here; the character is picked at random from _character.
        GameObject slavGO = _character[Random.Range(0, _character.Length)].CreateCharacter(); //создаём юнита
        slavGO.transform.position = _vecPos; //Здесь
        slavGO.transform.parent = _humans; //И здесь раскалываем его по компонентам
        return slavGO; //Возврат в конце строки создания юнита
    }


    public void SetCloth(ManagerMissions _slav)
    {
        Slavik script = _slav.GetComponent<Slavik>(); //Разделение юнита по компонентам
        _slav._weapon.SetActive(true); //Активировать оружие
        _slav._cap.SetActive(true); //Активировать головной убор
    }

    /// <summary>
    /// Spawns one character per cycle, by day a visitor with a balloon, at night an enemy.
    /// </summary>
    IEnumerator Raid() //Создание рейдов
    {
        // The component is disabled, but the coroutine started in Start keeps running after that.
        enabled = false;
        while (true)
        {
            // The interval shrinks as population grows: 1 gives 1000 s, 100 or more gives 10 s.
            yield return new WaitForSeconds(1000 / Mathf.Clamp(_population, 1, 100));
            // Intensity above 0.5 counts as daytime, matching the sky alpha that DayManager copies
            // into the light.
            if (_light.intensity > 0.5f)
            {
                // Random.Range with ints excludes the upper bound, so x is 5..44 and the spawn
                // height is always 45.
                GameObject slavGO = CreateSlavik(new Vector2(Random.Range(5, 45), 45), _character[Random.Range(0, _character.Length)]);
                Slavik slavik = slavGO.GetComponent<Slavik>();
                CreateBaloon(slavik);
            }
            else
            {
                CreateEnemy(new Vector2(Random.Range(5, 45), 45), null);
            }
        }
    }

    public void CreateBaloon(Slavik slavik) //Создание воздушного шара
    {
        GameObject newB = Instantiate(_baloon); //Копия шара
        newB.transform.position = new Vector2(slavik.transform.position.x, slavik.transform.position.y + 1); //Координаты шара

        newB.GetComponent<Balloon>().SetColor(slavik._balloonColor, new Vector2(0, 0.5f), 10); //Установка цвета для шара

        GameObject rope = new GameObject(); //Создание канатика
        GameObject ropePlace = new GameObject(); //Отдельный объект для упрощения логики канатика

        ropePlace.transform.position = slavik._baloonPoint.transform.position;
        ropePlace.transform.parent = slavik._baloonPoint.transform.parent;
        // The rope is tied between the character's balloon point and the balloon's first child, so
        // the balloon prefab needs at least one child.
        rope.AddComponent<Rope>().Settings(slavik._baloonPoint.parent.transform, newB.transform, _material, ropePlace.transform, newB.transform.GetChild(0).gameObject.transform);
    }

    /// <summary>
    /// Characters.txt holds 7-line records: a marker line, x, y, hp, armor, hunger, damage.
    /// </summary>
    private void Settings() //Загрузить данные о персонажах
    {
        int i = 0; //сколько параметров считыватьбуде
        Slavik sv = null; //считываемый компонент персонажа
        Vector2 vec = Vector2.zero; //Куда персонаж возвращается
        StreamReader parser = new StreamReader(Application.persistentDataPath + "/Characters.txt", false); //Указатель
        while (!parser.EndOfStream) //Переключатель строк 
        {
            var line = parser.ReadLine(); //читает текущую строку
            switch (i)
            {
                case 0: //0
                    // The content of the first line of each record is not read; it only starts a
                    // new character.
                    sv = _Slavik.CreateCharacter().GetComponent<Slavik>(); //Создание
                    i++; //плюсик и переход к следующей строке
                    break;
                case 1: //1
                    vec = new Vector2(float.Parse(line), vec.y); //подгрузка координаты Х
                    i++; //плюсик и переход к следующей строке
                    break;
                case 2: //2
                    vec = new Vector2(vec.x, float.Parse(line)); //подгрузка координаты У
                    i++; //плюсик и переход к следующей строке
                    break;
                case 3: //3
                    sv._hp = float.Parse(line); //подгрузка HP
                    i++; //плюсик и переход к следующей строке
                    break;
                case 4: //4
                    sv._armor = float.Parse(line); //подгрузка защиты
                    i++; //плюсик и переход к следующей строке
                    break;
                case 5: //5
                    sv._hunger = float.Parse(line); //подгрузка голода
                    i++; //плюсик и переход к следующей строке
                    break;
                // Position and parenting wait for the last line, so a truncated record leaves a
                // character unplaced and without StartSettings.
                case 6: //6
                    sv.transform.position = vec; //ставит персонажа на место
                    sv.transform.parent = _humans; //отдаёт в иерархию
                    sv._damage = float.Parse(line); //подгружает урон
                    sv.StartSettings(); //используется для активации методов в начале, как start()
                    i = 0; //возращение к первой строке
                    break;
            }
        }
        parser.Close(); //прекращает работу StreamReader
    }
}
