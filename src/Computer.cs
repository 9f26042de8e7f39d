/*
 * Toggles a computer block between on and off. Turning on needs a collider named "Antenna" inside
 * a 0.5 by 1.3 box around it. It then swaps the sprite and light and hands input to the Enternet
 * canvas, disabling the cursor, camera, level manager and joystick. While on, a coroutine rechecks
 * the antenna every second and shuts the computer down once it is gone. Start must run first,
 * since it finds those shared scene objects by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Computer : MonoBehaviour
{
    public Light2D _light;
    public Sprite _on;
    public Sprite _off;
    public SpriteRenderer _sp;
    /// <summary>
    /// Flipped only inside OpenComputer and CloseComputer, so it tracks which of the two ran last.
    /// </summary>
    public bool _active;

    [Header("Icons")]
    public Canvas _enternet;
    public Cursor _cursor;
    public Cam _cam;
    public LevelManager _manager;

    [Header("Joystick")]
    public GameObject _joyStick;

    private void Start()
    {
        _enternet = GameObject.Find("Enternet").GetComponent<Canvas>();
        _cursor = GameObject.Find("MainCamera").GetComponent<Cursor>();
        _cam = GameObject.Find("MainCamera").GetComponent<Cam>();
        _manager = GameObject.Find("Manager").GetComponent<LevelManager>();
        _joyStick = GameObject.Find("Joystick");
    }

    public void Activation()
    {
        if (_active == false)
        {
            if (checkAntenna() == true)
            {
                _sp.sprite = _on;
                _light.enabled = true;
                // With no antenna nearby, the activation does nothing and the computer stays off.
                OpenComputer();
            }
        }
        else
        {
            _sp.sprite = _off;
            _light.enabled = false;
            CloseComputer();
        }
    }

    private void OpenComputer()
    {
        _active = !_active;
        _enternet.enabled = true;
        _cursor.enabled = false;
        _cam.enabled = false;
        _manager.enabled = false;
        // Gives the Enternet component a reference to this computer while it is open.
        _enternet.GetComponent<Enternet>()._computer = this;
        StartCoroutine(Antenna());
        _joyStick.SetActive(false);
    }

    private void CloseComputer()
    {
        _active = !_active;
        _enternet.enabled = false;
        _cursor.enabled = true;
        _cam.enabled = true;
        _manager.enabled = true;
        // Stops the antenna polling loop; it also stops any other coroutine started on this
        // component.
        StopAllCoroutines();
        _joyStick.SetActive(true);
    }

    private IEnumerator Antenna()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);
            
            if (checkAntenna() == false)
            {
                _sp.sprite = _off;
                _light.enabled = false;
                CloseComputer();
            }
        }
    }

    private bool checkAntenna()
    {
        // The box turns with the computer's world Z rotation, so the antenna must sit inside its
        // rotated footprint.
        Collider2D[] _coll = Physics2D.OverlapBoxAll(transform.position, new Vector2(0.5f, 1.3f), transform.eulerAngles.z);

        foreach (Collider2D _c in _coll)
        {
            if (_c.name == "Antenna")
            {
                return true;
            }
        }

        return false;
    }
}
