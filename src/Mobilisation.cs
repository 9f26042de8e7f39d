/*
 * On start, runs StartSettings on the mission manager's Slavik component. It then queues a pay-day
 * mission, deal missions for Helmet and Sword at fixed positions, and a battle against the
 * assigned opponent.
 */
using UnityEngine;

public class Mobilisation : MonoBehaviour
{
    public ManagerMissions _currentSlavikManager;
    public Slavik _opponent;
    void Start()
    {
        CreateSoldier();
    }
    void CreateSoldier()
    {
        _currentSlavikManager.GetComponent<Slavik>().StartSettings();
        _currentSlavikManager.CreatePayDayMission(new Vector2(19.5f,77.5f),9999);
        _currentSlavikManager.CreateDealMission(new Vector2(26.5f,77.5f),"Helmet",false,1,0,null);
        _currentSlavikManager.CreateDealMission(new Vector2(28.5f,77.5f),"Sword",false,1,0,null);
        _currentSlavikManager.CreateBattleOpponent(_opponent);
    }
}
