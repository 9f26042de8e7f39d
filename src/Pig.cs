/*
 * Animates a creature: each frame its first five bones are eased back upright and its eyes shift
 * toward the mouse, while a coroutine lowers hunger at random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pig : MonoBehaviour
{
    public float _hp = 100;
    public float _hunger = 100;

    public Rigidbody2D _rb;

    public Rigidbody2D[] bones;
    public float[] forces;
    public GameObject _eyes;

    void Start() { StartCoroutine(Life()); }

    void Update()
    {
        // Needs at least five entries in both bones and forces.
        for(int i = 0; i < 5; i++)
        {
            ActivateMuscle(bones[i], forces[i], i);
        }

        Eyes();
    }

    public void ActivateMuscle(Rigidbody2D bone, float force, int x) 
    {
        bone.MoveRotation(Mathf.LerpAngle(bone.rotation, 0, force * Time.deltaTime));
    }

    public void Eyes() 
    {
        Vector2 _vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        float x = _vec.x - transform.position.x;
        float y = _vec.y - transform.position.y;

        // Each axis is the unit direction to the mouse clamped to 0.05: a mouse straight to the
        // right gives (0.05, 0).
        _eyes.transform.localPosition = new Vector2(Mathf.Clamp(x / Vector2.Distance(transform.position, _vec), -0.05f, 0.05f), Mathf.Clamp(y / Vector2.Distance(transform.position, _vec), -0.05f, 0.05f));
    }

    IEnumerator Life()
    {
        while(true)
        {
            // Integer Random.Range excludes the top, so the wait is 1 or 2 seconds.
            yield return new WaitForSeconds(Random.Range(1, 3));
            Analyzes();
        }
    }

    void Analyzes()
    {
        _hunger -= 0.5f;
    }
}
