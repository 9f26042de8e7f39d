/*
 * Every _time seconds, calls SetCloth on the character manager with the mission manager. It then
 * asks the mission manager for a path mission to the point (200, 52), with null as the second
 * argument. Any Slavik-tagged object that enters its trigger is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TownHall : MonoBehaviour
{

    public float _time;
    public ManagerMissions _currentSlavikManager;
    public CharacterManager _characterManager;
    void Start()
    {
        StartCoroutine(CreateSlavik());
    }
    IEnumerator CreateSlavik() {
        while (true)
        {
            yield return new WaitForSeconds(_time);
            _characterManager.SetCloth(_currentSlavikManager);
            _currentSlavikManager.CreatePathMission(new Vector2(200, 52), null);
        }
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Slavik")
        {
            Destroy(other.gameObject);
        }
    }
}
