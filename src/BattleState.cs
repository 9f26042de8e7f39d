/*
 * Keeps the character in battle mode while this state is active: entering sets the animator's
 * "_battle" flag and moves the weapon from back to hand, and exiting reverses both.
 */
using UnityEngine;

public class BattleState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;

    public BattleState(Slavik player)
    {
        _slavik = player;
        _manager = _slavik._manager;
    }
    public override void Enter()
    {
        _slavik._animator.SetBool("_battle", true);

        // The swap runs only if the back copy is visible, so if it is already hidden, neither
        // weapon object is changed.
        if(_manager._weaponBack.activeSelf)
        {
            _manager._weaponBack.SetActive(false);
            _manager._weapon.SetActive(true);
        }
    }

    public override void Update()
    {
    }
    public override void Exit()
    {
        _slavik._animator.SetBool("_battle", false);

        if (_manager._weapon.activeSelf)
        {
            _manager._weaponBack.SetActive(true);
            _manager._weapon.SetActive(false);
        }
    }
}
