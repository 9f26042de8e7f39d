/*
 * Drives a character as a physics ragdoll with a state machine on top. Each frame the current
 * state runs, and then, unless ragdolling, each bone is turned toward a pose angle taken from
 * _body, _leg1, _leg2, _arm1 or _arm2 and mirrored by _rever. States switch to one another through
 * SetAnimation's numeric codes, and most of them only toggle one animator bool. A Life coroutine
 * ticks hunger, fun and health every one or two seconds and, while the ManagerMissions component
 * is disabled, asks it for eating, work, battle or dance missions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Slavik : MonoBehaviour
{

    public LayerMask layerMaskLadder, layerMaskGround, layerMaskEnemy, layerMaskItems;
    public ManagerMissions _manager;
    public Animator _animator;
    public StateMachine _SM;
    public GameObject manager;
    public GameObject _eyes;
    public bool _selfStart;
    /// <summary>
    /// Analyzes keeps _hunger within 0 to 100, while _fun only goes down, with no floor.
    /// </summary>
    public float _hp = 100, _hunger = 100, _fun = 100;

    [Header("RBParts")]
    public Rigidbody2D _rb;
    public Rigidbody2D[] bones;
    /// <summary>
    /// forces[i] is the turn speed for bones[i], so forces needs at least as many entries as bones.
    /// </summary>
    public float[] forces;
    public bool _gender = true;

    [Header("Baloon")]
    public Transform _baloonPoint;
    public Transform _baloonPointFeet;

    [Header("Settings")]
    public int _rever;
    public float _damage;
    /// <summary>
    /// _ladderType becomes the LadderState mode, where 0 climbs down and 1 climbs up.
    /// </summary>
    public int _ladderType;
    public float _armor;
    public Slavik _currentEnemy;

    [Header("Animation")]
    public float _body, _leg1, _leg2, _arm1, _arm2;
    public bool _ragdoll;

    [Header("Audio")]
    public AudioClip _hitSword;
    public AudioClip _eating;

    [Header("Parts")]
    public SpriteRenderer _headT;
    public SpriteRenderer _bodyT, _leftArmT, _rightArmT, _leftFeetT, _rightFeetT;

    [Header("Cloth")]
    public SpriteRenderer _bodyPan;
    public SpriteRenderer _leftPan, _rightPan;

    [Header("Work")]
    public bool _isWorking;
    public bool _isBalloon;
    public string _work;
    public GameObject _balloon;
    public string _balloonColor;
    public Material _material;

    [Header("Food")]
    public ItemClass[] _foods;

    
    
    
    

    private void Start()
    {
        // The Manager object is kept because FindEat scans its children for food.
        manager = GameObject.Find("Manager");
        _manager._economyManager = GameObject.Find("Manager").GetComponent<EconomyManager>();

        // CharacterClass.CreateCharacter calls StartSettings itself, and _selfStart lets other
        // characters initialize on their own.
        if(_selfStart){
            StartSettings();
        }
        
        StartCoroutine(Life());
    }

    void Update()
    {
        // This needs the state machine that StartSettings creates.
        _SM.CurrentState.Update();
        if(!_ragdoll){
            for(int i=0;i<bones.Length;i++){
                ActivateMuscle(bones[i],forces[i],i);
            }
        }
        
        if(_eyes){
            Eyes();
        }
        
    }


    /// <summary>
    /// Creates a fresh state machine starting in Idle, whose Enter may switch at once to Ladder or
    /// Fall or start a mission, then shows the weapon and cap from _damage and _armor.
    /// </summary>
    public void StartSettings(){
        _SM = new StateMachine();
        _SM.Initialize(new IdleState(this));
        if(_damage>10f){
            _manager._weaponBack.SetActive(true);
        }
        if(_armor>0f){
            _manager._cap.SetActive(true);
        }
    }


    /// <summary>
    /// The codes map as -1 fall, 0 idle, 1 walk, 2 activation, 3 bring block, 4 ladder, 5 battle, 6
    /// jump, 7 eat, 8 throw and 9 dance, and any other code changes nothing. Each call builds a new
    /// state, so repeating the current code reruns its Exit and Enter.
    /// </summary>
    public void SetAnimation(int _anim)
    {

        switch (_anim)
        {

            case -1:
                _SM.ChangeState(new FallState(this));
                break;

            case 0:
                _SM.ChangeState(new IdleState(this));
                break;

            case 1:
                _SM.ChangeState(new WalkState(this));
                break;

            case 2:
                _SM.ChangeState(new ActivationState(this));
                break;

            case 3:
                _SM.ChangeState(new BringBlockState(this));
                break;

            case 4:
                _SM.ChangeState(new LadderState(this, _ladderType));
                break;
            
            case 5:
                _SM.ChangeState(new BattleState(this));
                break;

            case 6:
                _SM.ChangeState(new JumpState(this));
                break;

            case 7:
                _SM.ChangeState(new EatState(this));
                break;

            case 8:
                _SM.ChangeState(new ThrowingState(this));
                break;

            case 9:
                _SM.ChangeState(new DanceState(this));
                break;

        }
    }

    /// <summary>
    /// Bones 0 to 4 follow _body, _leg1, _leg2, _arm1 and _arm2, and any later bone aims at 0. Each
    /// frame the bone moves a fraction force*deltaTime of the way to its target; for example, at 0
    /// degrees aiming for 30 with force 10 and a 0.02 s frame, t is 0.2 and the bone turns to 6
    /// degrees.
    /// </summary>
    public void ActivateMuscle( Rigidbody2D bone, float force, int x)
    {
        float _muscle=0;
        foreach (Rigidbody2D ragdoll in bones) {
        }
        
        switch(x){
            case 0:
                _muscle = _body;
            break;
            
            case 1:
                _muscle = _leg1;
            break;

            case 2:
                _muscle = _leg2;
            break;

            case 3:
                _muscle = _arm1;
            break;

            case 4:
                _muscle = _arm2;
            break;
        }
        
        bone.MoveRotation(Mathf.LerpAngle(bone.rotation, _muscle*_rever, force * Time.deltaTime));
    }

    /// <summary>
    /// This sets the x scale to exactly i, replacing any other x magnitude.
    /// </summary>
    public void Mirror(int i){
        _rever = i;
        transform.localScale = new Vector2(_rever, transform.localScale.y);
    }

    /// <summary>
    /// The push goes forward and up by equal amounts, with forward taken from _rever.
    /// </summary>
    public void force(int _force){
        _rb.AddForce(new Vector2(_force*_rever, _force));
    }

    /// <summary>
    /// Returns the first ladder collider overlapping a tiny box at the center, or null when there
    /// is none.
    /// </summary>
    public GameObject checkLadder(){
        Collider2D[] _ladder = Physics2D.OverlapBoxAll(transform.position, Vector2.one*0.01f, 0, layerMaskLadder);
        for(int i=0;i<_ladder.Length;i++){
            return _ladder[i].gameObject;
        }
        return null;
    }

    public void Jump(int _force)
    {
        // This works only when grounded; the vertical push is always 700, and _force only sets the
        // forward part.
        if (isGround())
        {
            _rb.AddForce(new Vector2(_force * _rever, 700));
        }
    }

    public bool isGround()
    {
        // The RaycastHit2D converts to true when the 2.5-unit downward ray hits ground.
        return Physics2D.Raycast(transform.position, Vector3.down, 2.5f, layerMaskGround);
    }

    public bool isBlock()
    {
        // This ray starts one unit below the center and reaches 1 unit forward, while isWall
        // reaches 1.1 from the center. WalkState jumps when only this low ray hits, and turns
        // around first when both rays hit.
        return Physics2D.Raycast(transform.position-Vector3.up, Vector3.right*_rever, 1f, layerMaskGround);
    }
    
    public bool isWall()
    {
        return Physics2D.Raycast(transform.position, Vector3.right*_rever, 1.1f, layerMaskGround);
    }

    void FindEnemy(){
        // The first character in a 10 by 10 box whose reputation differs from ours by more than 25
        // becomes the battle opponent; for example, 100 against 70 starts one, but 100 against 75
        // does not. Every collider on layerMaskEnemy needs ManagerMissions and Slavik.
        Collider2D[] enemys = Physics2D.OverlapBoxAll(transform.position, Vector3.one*10,0,layerMaskEnemy);
        foreach(Collider2D enemy in enemys){
            if(Mathf.Abs(enemy.GetComponent<ManagerMissions>()._reputation-_manager._reputation)>25){
                _manager.CreateBattleOpponent(enemy.GetComponent<Slavik>());
                return;
            }
        }
    }


    /// <summary>
    /// Knocks the body with a random push of up to 500 on each axis and a spin of up to 100, then
    /// subtracts damage. The return value is always false.
    /// </summary>
    public bool Attack(float damage){
        _rb.AddForce(new Vector2(Random.Range(-500,500),Random.Range(-500,500)));
        _rb.angularVelocity = Random.Range(-100,100);
        _hp-=damage;
        if(_hp<=0){
            Death();
        }
        GetComponent<AudioSource>().PlayOneShot(_hitSword);
        return false;
    }

    /// <summary>
    /// Removing this script, the ManagerMissions and the Animator stops Update driving the bones
    /// and ends the Life coroutine. Clearing the tag and moving to layer 0 takes the body out of
    /// tag and layer based lookups, and the object is renamed "Body".
    /// </summary>
    void Death(){
        Destroy(this);
        Destroy(_manager);
        Destroy(_animator);
        gameObject.tag = "Untagged";
        gameObject.layer = 0;
        name = "Body";
        
    }

    /// <summary>
    /// Moves the eyes along the unit direction to the mouse, with each axis clamped to ±0.04 local
    /// units; for example, a mouse straight above gives (0, 0.04). The x value is multiplied by
    /// _rever because the mirrored scale flips local x.
    /// </summary>
    public void Eyes(){
        Vector2 _mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        float dx = _mouse.x - _eyes.transform.position.x;
        float dy = _mouse.y - _eyes.transform.position.y;
        float distance =  Vector2.Distance(_eyes.transform.position,_mouse);
        
        _eyes.transform.localPosition = new Vector2(Mathf.Clamp(dx/distance, -0.04f, 0.04f)*_rever,Mathf.Clamp(dy/distance, -0.04f, 0.04f));
        
        
    }



    /// <summary>
    /// Integer Random.Range(1,3) waits 1 or 2 seconds, and each of the four checks below may
    /// request a mission in the same tick.
    /// </summary>
    IEnumerator Life(){
        while(true){
            yield return new WaitForSeconds(Random.Range(1,3));
            Analyzes();

            if(!_manager.enabled){

                if(_hunger<90){
                    FindEat();
                }
                if(_isWorking){
                    Work();
                }
                FindEnemy();
                if(_fun<70){
                    Hobby();
                }

            }
            
        }
        
    }

    /// <summary>
    /// Each tick lowers hunger by 0.2 and fun by 0.3, so from 100, hunger drops under 90 after
    /// about 50 ticks and fun drops under 70 after about 100. Once hunger is at 0, each tick costs
    /// 1 hp.
    /// </summary>
    void Analyzes(){
        _hunger -= 0.2f;
        _hunger = Mathf.Clamp(_hunger, 0, 100);
        _fun -= 0.3f;
        if(_hunger<=0){
            _hp--;
        }
        if(_hp<=0){
            Death();
        }
    }

    bool CheckStuck(){
        Collider2D[] _stuck = Physics2D.OverlapBoxAll(transform.position, Vector2.one*0.05f, 0, layerMaskGround);
        foreach(Collider2D s in _stuck){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks for a Manager child that is named like a food in _foods and lies within 10 units.
    /// Items with a Price component need _money of at least the food's _price, and when money is
    /// short, break moves on to the next child instead of ending the search.
    /// </summary>
    void FindEat(){
        foreach(Transform _item in manager.transform){
            foreach(ItemClass _food in _foods){
                if(_item.name==_food.name){
                    if(Vector2.Distance(_item.position, transform.position)<10){
                        if(_item.GetComponent<Price>()){
                            if(_manager._money<_food._price){
                                break;
                            }
                            _manager.CreateEating(_item.gameObject);
                        }else{
                            _manager.CreateEating(_item.gameObject);
                        }
                        // One meal a tick.
                        return;
                    } 
                } 
            }    
        }
        
    }

    /// <summary>
    /// Hunger may pass 100 here, and the next Analyzes clamps it; for example, 80 becomes 105, then
    /// 104.8, then 100.
    /// </summary>
    public void Eating(){
        _manager._handItem.SetActive(false);
        _hunger+=25;
        GetComponent<AudioSource>().PlayOneShot(_eating);
    }

    void Work(){
        // Any _work string not listed below does nothing.
        switch (_work)
        {
            case "Thief":
                _manager.CreateThiefMission();
                break;

            case "Journey":
                _manager.CreateJourneyMission();
                break;

            case "Policeman":
                _manager.CreatePolicemanMission();
                break;

            case "Banker":
                _manager.CreateBankerMission();
                break;

            case "Soldier":
                _manager.CreateThrowingMission("DynamiteStick");
                break;

        }
    }

    private void Hobby(){
        _manager.CreateDanceMission();
    }

    public void CreateBalloon(Transform _setPoint){
        GameObject _ob = Instantiate(_balloon);
        // The balloon spawns one unit above the center, and _obRopeBox is an empty object that
        // only holds the Rope.
        _ob.transform.position = new Vector2(transform.position.x, transform.position.y+1);
        GameObject _obRopeBox = new GameObject();
        GameObject _obRope = new GameObject();
        _obRope.transform.position = _setPoint.transform.position;
        _obRope.transform.parent = _setPoint.transform.parent;
        // The rope ends are the parent of the attach point, tied at a new anchor created at the
        // attach point and parented alongside it, and the balloon, tied at its first child.
        _obRopeBox.AddComponent<Rope>().Settings(_setPoint.parent.transform,_ob.transform,_material, _obRope.transform, _ob.transform.GetChild(0).gameObject.transform);
        // Integer Random.Range(-3, 3) gives a value from -3 to 2.
        _ob.GetComponent<Balloon>().SetColor(_balloonColor, new Vector2(Random.Range(-3, 3), 10), 30);

        
    }



}


/// <summary>
/// This is the base for character states, and each hook does nothing by default.
/// </summary>
public abstract class State
{
    public virtual void Enter() { }
    public virtual void Update() { }
    public virtual void Exit() { }
}


public class StateMachine
{
    public State CurrentState { get; set; }

    /// <summary>
    /// Enter runs without an Exit because no state was current before.
    /// </summary>
    public void Initialize(State startState)
    {
        CurrentState = startState;
        startState.Enter();
    }

    /// <summary>
    /// CurrentState is set before Enter, so a state that switches again inside its own Enter, as
    /// IdleState and WalkState do, still gets its Exit called. Initialize must run first, since
    /// Exit is called on CurrentState.
    /// </summary>
    public void ChangeState(State newState)
    {
        CurrentState.Exit();

        CurrentState = newState;
        newState.Enter();
    }

}
/// <summary>
/// Like the other animation states here, Enter sets one animator bool and Exit clears it, so the
/// bool is on exactly while this state is current.
/// </summary>
public class ActivationState : State
{
    private Slavik _slavik;

    public ActivationState(Slavik player)
    {
        this._slavik = player;
    }

    public override void Enter()
    {
        _slavik._animator.SetBool("_activation", true);
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_activation", false);
    }
}


public class BringBlockState : State
{

    private Slavik _slavik;

    public BringBlockState(Slavik player)
    {
        this._slavik = player;
    }

    public override void Enter()
    {
        _slavik._animator.SetBool("_bring", true);
    }

    public override void Update()
    {

    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_bring", false);
    }


}

public class DanceState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;

    public DanceState(Slavik player)
    {
        this._slavik = player;
        this._manager = _slavik._manager;
    }

    public override void Enter()
    {
        _slavik._animator.SetBool("_dance", true);
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_dance", false);
    }

}

public class EatState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;

    public EatState(Slavik player)
    {
        this._slavik = player;
        this._manager = _slavik._manager;
    }

    public override void Enter()
    {
        _slavik._animator.SetBool("_eating", true);
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_eating", false);
    }

}

public class FallState : State
{

    private Slavik _slavik;

    public FallState(Slavik player)
    {
        this._slavik = player;
    }

    public override void Enter()
    {
        // This turns off bone driving so the body falls limp.
        _slavik._ragdoll = true;
    }

    public override void Update()
    {
        if (_slavik.isGround())
        {
            // Landing faster than 10 units per second deals the rounded speed as damage, so 13.6
            // deals 14, and a landing at any speed returns to Idle.
            if(_slavik._rb.velocity.magnitude>10f){
                _slavik.Attack(Mathf.RoundToInt(_slavik._rb.velocity.magnitude));
            }
            _slavik.SetAnimation(0);
        }

    }

    public override void Exit()
    {
        _slavik._ragdoll = false;
    }

}

public class IdleState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Slavik _currentEnemy;

    public IdleState(Slavik player)
    {
        this._slavik = player;
        this._manager = _slavik._manager;
    }

    public override void Enter()
    {
        // An enabled ManagerMissions gets StartMission every time Idle is entered.
        if(_slavik._manager.enabled){
            _slavik._manager.StartMission();
        }
        
        // The ladder is checked before the ground, so a character on a ladder in the air climbs
        // instead of falling.
        if (_slavik.checkLadder())
        {
            _slavik.SetAnimation(4);
            return;
        }

        if (!_slavik.isGround())
        {
            _slavik.SetAnimation(-1);
            return;
        }
        _slavik._ragdoll = false;
    }

    public override void Update()
    {
        if (_slavik.checkLadder())
        {
            _slavik.SetAnimation(4);
            return;
        }

        if (!_slavik.isGround())
        {
            _slavik.SetAnimation(-1);
            return;
        }
        
    }

    public override void Exit()
    {
    }
}

public class JumpState : State
{

    private Slavik _slavik;

    public JumpState(Slavik player)
    {
        this._slavik = player;
    }

    /// <summary>
    /// This only sets the _jump bool and applies no force itself.
    /// </summary>
    public override void Enter()
    {
        _slavik._animator.SetBool("_jump", true);
    }

    public override void Update()
    {

    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_jump", false);
    }


}

public class LadderState : State
{
    private Slavik _slavik;
    private Rigidbody2D _rb;
    private int _mode;
    private float _ladderPosX;

    public LadderState(Slavik player, int mode)
    {
        this._slavik = player;
        _rb = _slavik.GetComponent<Rigidbody2D>();
        // The ladder's x is read here, so this state must only be created while a ladder overlaps,
        // and SetAnimation(4) is only called right after checkLadder succeeds.
        _ladderPosX = _slavik.checkLadder().transform.position.x;
        _mode = mode;
    }

    public override void Enter()
    {
    }

    public override void Update()
    {
        if (_slavik.checkLadder())
        {
            switch (_mode)
            {
                case 0:
                    // Horizontal speed pulls toward the ladder line with a gain of 10, so 0.2
                    // units off gives 2 units per second, while mode 0 descends at 3.
                    _rb.GetComponent<Rigidbody2D>().velocity = new Vector2((_ladderPosX - _slavik.transform.position.x) * 10, -3);
                    if (_slavik.isGround())
                    {
                        // Touching ground while descending hands over to JumpState.
                        _slavik.SetAnimation(6);
                        break;
                    }

                    break;
                case 1:
                    _rb.GetComponent<Rigidbody2D>().velocity = new Vector2((_ladderPosX - _slavik.transform.position.x) * 10, 3);
                    break;

            }


            return;

        }
        else
        {
            if (_mode == 1)
            {
                // Leaving the ladder in climb mode launches the body with (10*_rever, 20) before
                // it goes to Idle.
                _rb.GetComponent<Rigidbody2D>().velocity = new Vector2(10 * _slavik._rever, 20);
            }
            _slavik.SetAnimation(0);
        }
    }

    public override void Exit()
    {
    }


}

public class ThrowingState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;

    public ThrowingState(Slavik player)
    {
        this._slavik = player;
        this._manager = _slavik._manager;
    }

    public override void Enter()
    {
        _slavik._animator.SetBool("_throw", true);
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_throw", false);
    }

}

public class WalkState : State
{
    private Slavik _slavik;
    private ManagerMissions _manager;
    private Slavik _currentEnemy;

    public WalkState(Slavik player)
    {
        this._slavik = player;
        this._manager = _slavik._manager;
    }

    public override void Enter()
    {
        // A ladder at the start skips walking, so _walk is never set, though Exit still clears it.
        if (_slavik.checkLadder())
        {
            _slavik.SetAnimation(4);
            return;
        }
        _slavik._animator.SetBool("_walk", true);
    }

    public override void Update()
    {
        if (!_slavik.isGround())
        {
            // Leaving the ground while walking goes to JumpState, not FallState.
            _slavik.SetAnimation(6);
            return;
        }
        if (_slavik.isBlock())
        {
            if (!_slavik.isWall())
            {
                _slavik.SetAnimation(6);
                

            }
            else
            {
                // When the center ray is blocked too, the character turns around with Mirror and
                // then jumps.
                _slavik.Mirror(-_slavik._rever);
                _slavik.SetAnimation(6);
            }
        }
        // There is no return after the jump switches above, so a ladder found in the same frame
        // replaces that JumpState at once.
        if (_slavik.checkLadder())
        {
            _slavik.SetAnimation(4);
            return;
        }
    }

    public override void Exit()
    {
        _slavik._animator.SetBool("_walk", false);
    }

}
