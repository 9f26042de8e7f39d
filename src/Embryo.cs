/*
 * When the embryo enters a trigger moving faster than 10, it becomes a character. The
 * CharacterClass builds the object, which is placed here and parented under the Characters scene
 * object, and then the embryo is destroyed.
 */
using UnityEngine;

public class Embryo : MonoBehaviour
{
    public Transform _humans;
    public bool _pass = true;
    public CharacterClass _character;
    void Start()
    {
        _humans = GameObject.Find("Characters").transform;
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(GetComponent<Rigidbody2D>().velocity.magnitude > 10 && _pass)
        {
            // Flipping _pass stops another trigger in the same frame, before Destroy takes effect,
            // from spawning a duplicate.
            _pass = !_pass;
            CreateSlavik();
            Destroy(gameObject);
        }
    }
    private void CreateSlavik() {
        GameObject _obj = _character.CreateCharacter();
        _obj.transform.position = transform.position;
        _obj.transform.parent = _humans;
    }
}
