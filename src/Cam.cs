using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a target point by joystick, keys or a followed object, then eases the camera toward it
/// each frame.
/// </summary>
public class Cam : MonoBehaviour
{
    [SerializeField] private Joystick _joystick;
    public Vector3 target;
    [Header("Border")] //Левая граница
    public float _minX;
    [Header("Border")]
    public float _minXX;

    [Header("Border")]
    public float _minY;
    [Header("Border")]
    public float _minYY;

    public bool _boundsBool;
    public int mode = 0; //Режим камеры

    public int _stopTime = 4;
    public Transform _targetObj; //Цель
    public bool _timer; //Булевая

    void Start()
    {
        target = new Vector3(transform.position.x, transform.position.y, -10); //Цель камеры будет равна этому Vector3
        if (_timer) //Если камера включила секундомер
        {
            StartCoroutine(Activate());
        }
    }

    void Update()
    {
        // Joystick input is applied in every mode, so it also nudges the target in mode 1 until
        // the follow code overwrites it.
        if (_joystick.speed > 0) //перемещает камеру джойстиком
        {
            var direction = _joystick.direction; //Принимает значение джойстика
            // Dividing by 3 slows the joystick: a full deflection of 1 moves the target about 0.33
            // units per frame.
            moveCam(direction.x / 3, direction.y / 3);
        }

        switch (mode) //в зависимости от режима камера выполняет действия
        {
            case 0: //блочно - шагает блоками
                moveCam(Input.GetAxisRaw("Horizontal") * 0.3f, Input.GetAxisRaw("Vertical") * 0.3f); //двигают камеру
                                                                                                     //WSAD - меняют значения Х и У осей камеры
                break;
            case 1: //засуном персонажа в центр кадра
                if (_boundsBool) //Если активирована ограничительная логика
                {
                    //то каруся целвается на ограниченных границах

                    target = new Vector3(Mathf.Clamp(_targetObj.position.x, _minX, _minXX), Mathf.Clamp(_targetObj.position.y, _minY, _minYY), target.z);
                }
                else //х камеры кадром, у камеры за нпс
                {
                    target = new Vector3(_targetObj.position.x, _targetObj.position.y, target.z);
                }
                break;
        }
        // Lerp with deltaTime*5 closes about 8% of the gap per frame at 60 fps, so the camera
        // never snaps.
        transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 5); //Наша позиция будем не постоянно, а плавно переходить к цели
    }

    private void moveCam(float x, float y) //позиционирует камеру
    {
        if (_boundsBool) //Если активирована ограничительная логика
        {
            //то каруся целвается на ограниченных границах
            target = new Vector3(Mathf.Clamp(target.x + x, _minX, _minXX), Mathf.Clamp(target.y + y, _minY, _minYY), target.z);
        }
        else //х камеры кадром, у камеры за нпс
        {
            target = new Vector3(target.x + x, target.y + y, target.z);
        }
    }

    /// <summary>
    /// After _stopTime seconds the camera drops back from following to free movement.
    /// </summary>
    IEnumerator Activate() //Корутина для выключающегося секундомера
    {
        yield return new WaitForSeconds(_stopTime); //через _stopTime секунд
        mode = 0; //Камера будет блочной
    }
}
