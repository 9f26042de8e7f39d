/*
 * Holds the bank balance and shows it in a text field. Closing the computer turns the cursor,
 * camera and level manager back on, hides this canvas and calls Activation on the computer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enternet : MonoBehaviour
{
    [Header("Icons")]
    public Canvas _enternet;

    //System
    public Cursor _cursor;
    public Cam _cam;
    public LevelManager _manager;
    public Computer _computer;

    [Header("Bank")]
    public int _summa = 0;
    public Text _text;

    [Header("Darknet")]
    public int _password = 1234;

    public void CloseComputer()
    {
        _cursor.enabled = true;
        _cam.enabled = true;
        _manager.enabled = true;

        _enternet.enabled = false;
        _computer.Activation();
    }

    public void PutMoney(int _sum)
    {
        // ShopScript lowers _summa directly and then calls PutMoney(0) only to refresh this text.
        _summa += _sum;
        _text.text = "Сумма: " + _summa.ToString();
    }
}
