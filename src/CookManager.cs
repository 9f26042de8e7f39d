using UnityEngine;

/// <summary>
/// Turns cooked or crushed items into new physical objects on the scene.
/// </summary>
public class CookManager : MonoBehaviour
{
    [Header("Bakery")]
    public string[] _productName; //Массив всех названий готовой еды
    public Sprite[] _productTex; //Массив всех текстур готовых блюд слой
    [Header("Melting")]
    public BlockClass[] _blocks; //Массив блоков

    public LayerMask _layerDevice;
    public GameObject _par;
    public Material _material;
    public CrushClass[] _crushClass;

    /// <summary>
    /// Returns true when an object was spawned at _transform, false when the name is unknown and no
    /// block threshold is reached.
    /// </summary>
    public bool CookPot(string _name, Transform _transform, int _index) //Поиск текстур в массиве
    {
        // A known product name wins over the block rules, whatever _index is.
        if (System.Array.IndexOf(_productName, _name) >= 0) //Если индекс находит название массива, то
        {
            GameObject newProduct = new GameObject(); //Создание
            newProduct.transform.position = _transform.position; //Указание позиции
            newProduct.transform.rotation = _transform.rotation; //Указание ротации
            // _productTex must be aligned with _productName by index, since the name's index
            // selects the sprite.
            newProduct.AddComponent<SpriteRenderer>().sprite = _productTex[System.Array.IndexOf(_productName, _name)]; //Создание спрайта на миске и присваивание ему текстуры по индексу
            newProduct.GetComponent<SpriteRenderer>().sortingOrder = 1; //Указание слоя
            newProduct.GetComponent<SpriteRenderer>().material = _material; //Указание материала
            // A collider slightly under one unit lets neighbouring one-unit blocks sit side by
            // side without overlapping.
            newProduct.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f; //Присваивание физики
            newProduct.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate; //Присваивание физики
            newProduct.name = newProduct.GetComponent<SpriteRenderer>().sprite.name; //переименования обекта по текстуре
            newProduct.tag = "Block";
            return true; //передать руководство в лапы конструктора
        }
        // The first block whose _index is not above the given index is used, so _blocks order
        // decides priority.
        foreach (BlockClass bl in _blocks) //класс
        {
            if (_index >= bl._index) //Если индекс не меньше индекса блока, то
            {
                GameObject newProduct = new GameObject(); //Создание
                newProduct.transform.position = _transform.position; //Указание позиции
                newProduct.transform.rotation = _transform.rotation; //Указание ротации
                newProduct.AddComponent<SpriteRenderer>().sprite = bl._tex; //Создание спрайта на миске и присваивание ему текстуры по индексу
                newProduct.GetComponent<SpriteRenderer>().material = _material; //Указание материала
                newProduct.GetComponent<SpriteRenderer>().sortingOrder = 1; //Указание слоя
                newProduct.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f; //Присваивание физики
                newProduct.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate; //Присваивание физики
                newProduct.name = newProduct.GetComponent<SpriteRenderer>().sprite.name; //переименования обекта по текстуре
                newProduct.tag = "Block";
                return true; //передать руководство в лапы конструктора
            }
        }
        return false;
    }

    /// <summary>
    /// Only the first entry whose _checkObjName matches the name is used; a name with no entry does
    /// nothing, not even the shell effect.
    /// </summary>
    public void CookCrusher(string _name, Vector2 _vec) //Если объект отдан кухоному устройству
    {
        for (int i = 0; i < _crushClass.Length; i++) // запускается цикл for с количеством повторений из _crushClass.Length
        {
            CrushClass cr = _crushClass[i]; // Класс принимает массив из _crushClass[i] слоя
            if (cr._checkObjName == _name) //если имя класса равняется имени объекта
            {
                switch (cr._mode) //switch принимает значение режима из состава класса cr
                {
                    case 0: //0
                        // The block appears one unit below the crushed object.
                        CreateBlock(cr._tex, new Vector2(_vec.x, _vec.y - 1)); //создание блока
                        break;
                    case 1: //1
                        CheckPot(false, cr._newName, _vec); //обычный продукт в кастрюлю
                        break;
                    case 2: //2
                        CheckPot(true, cr._newName, _vec); //жидкость в кастрюлю
                        break;
                }
                // The effect plays for every mode, including an unknown mode value that creates
                // nothing.
                OpenEgg(cr._crushColor, _vec); //Эффект разлетающейся скорлупы
                return;
            }
        }
    }

    void CreateBlock(Sprite _tex, Vector2 _vec) //Создание блока-огрызка
    {
        GameObject newBlock = new GameObject(); //Создание
        newBlock.transform.position = _vec; //Позиция
        newBlock.AddComponent<SpriteRenderer>().sprite = _tex; //Текстура
        newBlock.GetComponent<SpriteRenderer>().material = _material; //Указание материала
        newBlock.GetComponent<SpriteRenderer>().sortingOrder = 1; //Указание слоя
        newBlock.AddComponent<BoxCollider2D>().size = Vector2.one * 0.97f; //Физика
        newBlock.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate; //Физика
        newBlock.name = _tex.name; //Имя
        newBlock.tag = "Block";
    }

    public void OpenEgg(Color _col, Vector2 _vec) //Разлетающаяся скорлупа
    {
        GameObject par = Instantiate(_par); //Создание
        par.transform.position = _vec; //Позиция
        par.GetComponent<ParticleSystem>().startColor = _col; //Цвет зависит от входящей в метод переменной
    }

    void CheckPot(bool _liquid, string _name, Vector2 _vec)
    {
        // Looks up to 5 units straight down on the device layer; only an object named exactly Pot
        // receives the ingredient.
        RaycastHit2D hit = Physics2D.Raycast(_vec, Vector2.down, 5, _layerDevice); //Вызывается луч
        if (hit && hit.transform.name == "Pot") //Пересекается
        {
            if (!_liquid) //Если обычный продукт
            {
                hit.transform.GetComponent<Pot>().PutComponent(_name);
            }
            else //Если жидкость
            {
                hit.transform.GetComponent<Pot>().PutLiquid(_name);
            }
        }
    }
}
