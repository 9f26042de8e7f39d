/*
 * Moves an object through its waypoints in order at _moveSpeed units per second. After the last
 * one it destroys itself and calls the foundry's Put once.
 */
using UnityEngine;

public class Liquid : MonoBehaviour
{
    public Foundry _foundry;
    public Transform[] _wayPoints;
    int _iteration;
    public int _moveSpeed;
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position,_wayPoints[_iteration].position,_moveSpeed*Time.deltaTime);
        if(transform.position == _wayPoints[_iteration].position)
        {
            _iteration++;
            if(_iteration == _wayPoints.Length)
            {
                Destroy(gameObject);
                _foundry.Put();
            }
        }
    }
}
