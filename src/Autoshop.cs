/*
 * On start, has the assigned mission manager create a path mission at fixed coordinates, passing
 * null as the second argument.
 */
using UnityEngine;

public class Autoshop : MonoBehaviour
{
    public ManagerMissions _currentSlavikManager;
    public CharacterManager _characterManager;
    void Start()
    {
        CreateClient();
    }
    void CreateClient()
    {
        CreateAuto();
        _currentSlavikManager.CreatePathMission(new Vector2(26,60),null);
    }
    void CreateAuto()
    {
    }
}
