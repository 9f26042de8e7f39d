/*
 * Moves a balloon at a fixed velocity and removes it after a set time. SetColor picks the sprite,
 * sets the velocity and starts the removal timer. Start renames the object and plays the _balloon
 * clip. Update rewrites the body's velocity every frame, so forces and collisions cannot change
 * its drift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public Rigidbody2D _rb;
    public Sprite[] _baloons;
    public SpriteRenderer _sp;
    public Vector2 _speed;
    public AudioClip _balloon;

    void Start()
    {
        name = "Balloon";
        GetComponent<AudioSource>().PlayOneShot(_balloon);
    }
    void Update()
    {
        _rb.GetComponent<Rigidbody2D>().velocity = _speed;
    }
    public void SetColor(string _color, Vector2 speed, int _time)
    {
        // An unknown color name leaves the current sprite in place, and "War" needs the sprite
        // array to hold at least five entries.
        switch (_color)
        {
            case "Red":
                _sp.sprite = _baloons[0];
                break;
            case "Black":
                _sp.sprite = _baloons[1];
                break;
            case "Blue":
                _sp.sprite = _baloons[2];
                break;
            case "Gold":
                _sp.sprite = _baloons[3];
                break;
            case "War":
                _sp.sprite = _baloons[4];
                break;
        }

        _speed = speed;
        StartCoroutine(Destroyer(_time));
    }
    IEnumerator Destroyer(int _time)
    {
        // Destroy removes the object at the end of the frame, which stops this coroutine before a
        // second wait can finish.
        while (true)
        {
            yield return new WaitForSeconds(_time);
            Destroy(gameObject);
        }
    }
}
