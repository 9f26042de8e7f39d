/*
 * Builds a number from the digits passed to Login and adds a "? " mark to the login text for each
 * digit that counts. Once the number passes 999, the number and text are cleared, the shop object
 * is shown and this object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Darknet : MonoBehaviour
{
    public Enternet _enternet;
    public Text _login;
    public int _currentPassword = 0;
    public GameObject _darknetShop;

    public void Login(int _num)
    {

        // A leading 0 leaves the value at 0 and adds no mark, so leading zeros are ignored.
        if (_currentPassword == 0)
        {
            _currentPassword = _num;
            if (_num != 0)
                _login.text += "? ";
        }
        else
        {
            // Presses 1, 2, 3, 4 give 1, 12, 123, then 1234, which passes 999 and opens the shop.
            _currentPassword = _currentPassword * 10 + _num;
            _login.text += "? ";
            if (_currentPassword > 999)
            {
                _currentPassword = 0;
                _login.text = "";

                _darknetShop.SetActive(true);
                gameObject.SetActive(false);
            }
        }

    }
}
