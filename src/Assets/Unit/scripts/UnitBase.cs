/*
 * Nothing here runs by itself each frame: a caller must drive Move, run_Fall, run_ClimbEnd and
 * run_DamageMove, which all edit UnitPos and read or write MainState, and then call
 * PositionUpdate. MainStateChange is the single place that sets a state together with its
 * animation, and once MainState is death it rejects every later change. Attack and delayed
 * state-change coroutines are kept in fields so that Damage and Death can stop them before
 * anything new starts. FloorNum and BlockNum are recomputed only by run_Floor_Check, which runs
 * from Start and SetUnitPos.
 */
using UnityEngine;
using System.Collections;

// A unit on the floors (player, npc, zombie): position, gravity, ledge climbing, facing, states, damage and knock-back.
// UnitPos is the unit's own position; PositionUpdate puts it on the transform.
public class UnitBase : MonoBehaviour
{
    public UnitAnimation sc_UnitAnimation;
    public Vector2 Size = new Vector2(0.4f, 1f); //가로, 세로
    public float MoveSpeed_Walk = 1f;
    public float MoveSpeed_Run = 1.5f;
    /// <summary>
    /// Front_Check casts from indexes 0 to 3 only, so the array needs at least four entries.
    /// </summary>
    public float[] FrontRayList = new float[] { 0.15f, 0.35f, 0.7f, 1f, 0.8f }; //앞 검사 높이 (발, 무릎, 몸, 머리, 점프 한계)
    public EnumList.WEAPON EquipWeapon = EnumList.WEAPON.Nothing;
    public Transform Tm_StunPos;

    [HideInInspector]
    public int Hp;
    [HideInInspector]
    public int CurrentHp;
    [HideInInspector]
    public int FloorNum;
    [HideInInspector]
    public int BlockNum;
    [HideInInspector]
    public EnumList.DIR Dir = EnumList.DIR.Right;
    [HideInInspector]
    public EnumList.UNITACTION MainState = EnumList.UNITACTION.idle;

    protected int Power_Min;
    protected int Power_Max;
    protected float AttackMoveSpeed = 3f; //점프 공격 때 앞으로 나가는 속도 (Jump 좀비는 OnEnable 에서 정한다)
    protected bool Down;
    protected bool bAttacking; //공격 중
    /// <summary>
    /// GetDist and GetCollBoxSize read Tm.position instead, so they see a move only after
    /// PositionUpdate or SetUnitPos.
    /// </summary>
    protected Vector3 UnitPos;
    /// <summary>
    /// Shared by every raycast in the class; it holds valid data only straight after a cast that
    /// hit.
    /// </summary>
    protected RaycastHit RayHit;

    protected IEnumerator co_Attack;
    protected IEnumerator co_MainChange;
    protected IEnumerator co_Death;

    protected float Gravity = 20f;
    protected float FallSpeed = 0; //+ 위로, - 아래로
    /// <summary>
    /// A Time.time value; run_DamageMove compares against it to decide whether a finished
    /// knock-back ends in stop or idle.
    /// </summary>
    protected float StunEndTime = 0;

    //턱 오르기
    bool bClimbEnd = false;
    /// <summary>
    /// Runs from 0 to 2: below 1 is the straight rise, from 1 to 2 is the rise combined with the
    /// forward move.
    /// </summary>
    float ClimbEndTime;
    float ClimbEndSpeed;
    Vector3 ClimbEndStart;
    Vector2 ClimbEndY;
    float ClimbEndMoveX;

    //밀려나기
    float DamageMoveTime;
    float DamageMoveSpeed;
    int DamageMoveDir;
    Delegate_Void DamageMoveEvent;
    /// <summary>
    /// A knock-back lasts this many seconds, and its speed fades linearly to zero over that time.
    /// </summary>
    const float DamageMoveLength = 0.25f;

    Transform tm_;
    public Transform Tm
    {
        get
        {
            if (tm_ == null) tm_ = transform;
            return tm_;
        }
    }

    protected void Start()
    {
        run_Floor_Check();
    }

    /// <summary>
    /// Clears the per-life flags so a re-enabled unit starts idle and at rest; the coroutine
    /// handles are only dropped, not stopped, and CurrentHp and Dir are left as they are.
    /// </summary>
    protected void OnEnable()
    {
        SetUnitPos(Tm.position);
        MainState = EnumList.UNITACTION.idle;
        bAttacking = false;
        bClimbEnd = false;
        FallSpeed = 0;
        StunEndTime = 0;
        co_Attack = null;
        co_MainChange = null;
        co_Death = null;
    }

    #region Position
    /// <summary>
    /// A teleport: writes both UnitPos and the transform, then refreshes the floor and block
    /// numbers.
    /// </summary>
    public void SetUnitPos(Vector3 _pos)
    {
        UnitPos = _pos;
        Tm.position = _pos;
        run_Floor_Check();
    }

    protected void PositionUpdate()
    {
        Tm.position = UnitPos;
    }

    protected void run_Floor_Check()
    {
        FloorNum = Info.GetFloorNum(UnitPos.y);
        // BlockNum falls back to 0 while no Manager instance exists yet.
        BlockNum = (Manager.instance_ != null) ? Manager.instance_.GetBlockNum(FloorNum, UnitPos.x) : 0;
    }

    protected void Move(EnumList.DIR _dir, float _speed)
    {
        // If GetRaydirInt returns 1, a speed of 1.5 with a 1/60 s frame adds 0.025 to x.
        UnitPos.x += Info.GetRaydirInt(_dir, false) * _speed * Time.deltaTime;
    }

    public void MoveStop()
    {
        // Only the ground-moving states go back to idle; a unit that is jumping, falling or
        // stunned is left unchanged.
        if (MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.walk || MainState == EnumList.UNITACTION.push)
        {
            MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
        }
    }

    //벽에 붙이기 (_x = 벽의 면)
    protected void PosX_Attach(float _x)
    {
        // Puts the centre half a width back from the wall face; with the wall at 5, Size.x 0.4 and
        // a direction value of 1, x becomes 4.8.
        UnitPos.x = _x - Info.GetRaydirInt(Dir, false) * Size.x * 0.5f;
    }

    //+ 면 오른쪽에 있다
    public float GetDist(float _x)
    {
        return Tm.position.x - _x;
    }

    //x,y = 왼쪽 아래, z,w = 오른쪽 위
    public Vector4 GetCollBoxSize()
    {
        Vector3 pos = Tm.position;
        return new Vector4(pos.x - Size.x * 0.5f, pos.y, pos.x + Size.x * 0.5f, pos.y + Size.y);
    }

    protected bool isGround()
    {
        // run_Fall uses this set to switch a unit to fall when it walks off an edge.
        return MainState == EnumList.UNITACTION.idle || MainState == EnumList.UNITACTION.run ||
            MainState == EnumList.UNITACTION.walk || MainState == EnumList.UNITACTION.push;
    }

    protected void run_Fall()
    {
        // Gravity is suspended for the whole ledge climb.
        if (isClimb()) return;

        float dt = Time.deltaTime;
        if (FallSpeed > 0) //점프 상승
        {
            // No ground ray is cast while rising; a jump becomes fall once FallSpeed reaches zero.
            UnitPos.y += FallSpeed * dt;
            FallSpeed -= Gravity * dt;
            if (FallSpeed <= 0 && MainState == EnumList.UNITACTION.jump)
            {
                MainStateChange(EnumList.UNITACTION.fall, EnumList.ANIMATIONLIST.baseAni);
            }
            return;
        }

        // The predicted drop for this frame; with FallSpeed 0, Gravity 20 and dt 1/60 it is about
        // 0.0056, so the ray uses the 0.02 minimum and is 0.12 long.
        float step = (Gravity * dt - FallSpeed) * dt;
        // Starting 0.1 above the feet lets the ray still find ground slightly above the feet.
        Vector3 pos = UnitPos + new Vector3(0, 0.1f, 0);
        if (Physics.Raycast(pos, Vector3.down, out RayHit, 0.1f + Mathf.Max(step, 0.02f), Info.CollType_Bg))
        {
            UnitPos.y = RayHit.point.y;
            FallSpeed = 0;
            if (MainState == EnumList.UNITACTION.fall || MainState == EnumList.UNITACTION.jump)
            {
                MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
            }
            else if (MainState == EnumList.UNITACTION.damageMoveFall)
            {
                // Set directly rather than through MainStateChange, so the damage animation keeps
                // playing.
                MainState = EnumList.UNITACTION.damageMove;
            }
            return;
        }

        FallSpeed -= Gravity * dt;
        // Caps the fall at 10 units/s; at that speed with dt 1/60 the frame drop is about 0.167
        // and the ray reaches about 0.172 below the feet, so landings are not skipped.
        if (FallSpeed < -10f) FallSpeed = -10f;
        UnitPos.y += FallSpeed * dt;

        if (isGround())
        {
            MainStateChange(EnumList.UNITACTION.fall, EnumList.ANIMATIONLIST.baseAni);
        }
        else if (MainState == EnumList.UNITACTION.damageMove)
        {
            MainState = EnumList.UNITACTION.damageMoveFall;
        }
    }
    #endregion

    #region Front
    protected Vector3 GetFrontRayPos(EnumList.DIR _dir, int _num)
    {
        return UnitPos + new Vector3(Info.GetRaydirInt(_dir, false) * Size.x * 0.25f, FrontRayList[_num], 0);
    }

    //앞에 배경이 막혀 있으면 stop
    protected EnumList.UNITACTION Front_Check(EnumList.DIR _dir)
    {
        // With Size.x 0.4 each ray starts 0.1 ahead of the centre and is 0.15 long, reaching 0.05
        // past the body edge; any hit returns stop, otherwise run.
        int ray = Info.GetRaydirInt(_dir, false);
        for (int i = 0; i < 4; i++)
        {
            if (Physics.Raycast(GetFrontRayPos(_dir, i), new Vector3(ray, 0, 0), out RayHit, Size.x * 0.25f + 0.05f, Info.CollType_Bg))
            {
                return EnumList.UNITACTION.stop;
            }
        }
        return EnumList.UNITACTION.run;
    }

    public void SetDIr(EnumList.DIR _dir)
    {
        // Up, Down, None and Follow are ignored, so Dir only ever holds Left or Right.
        if (_dir != EnumList.DIR.Left && _dir != EnumList.DIR.Right) return;

        Dir = _dir;
        Tm.localRotation = Info.GetRotationDir(_dir);
    }
    #endregion

    #region Climb
    protected bool isClimb()
    {
        return bClimbEnd || MainState == EnumList.UNITACTION.climb_ing;
    }

    //앞 _height 높이에서 아래로 바닥의 높이 (Local = 발에서부터)
    protected float GetClimbEndY(EnumList.AXISTYPE _type, float _height)
    {
        // Casts down from _height just in front of the body; with no hit the result is UnitPos.y,
        // which is 0 in Local. A ledge top 0.6 above the feet, probed from height 1, gives 0.6.
        Vector3 pos = UnitPos + new Vector3(Info.GetRaydirInt(Dir, false) * (Size.x * 0.5f + 0.1f), _height, 0);
        float y = UnitPos.y;
        if (Physics.Raycast(pos, Vector3.down, out RayHit, _height, Info.CollType_Bg))
        {
            y = RayHit.point.y;
        }
        return _type == EnumList.AXISTYPE.Local ? y - UnitPos.y : y;
    }

    //턱 오르기: _firstY 까지 오르고, _secY 까지 오르며 앞으로 _moveX (높이는 발에서부터)
    protected void OnClimbEnd(float _firstY, float _secY, float _timeSpeed, float _moveX)
    {
        bClimbEnd = true;
        ClimbEndTime = 0;
        ClimbEndSpeed = _timeSpeed;
        ClimbEndStart = UnitPos;
        ClimbEndY = new Vector2(_firstY, _secY);
        ClimbEndMoveX = _moveX * Info.GetRaydirInt(Dir, false);
        FallSpeed = 0;
        // climb_up01 is an explicit animation, so it plays even when the state is already
        // climb_ing.
        MainStateChange(EnumList.UNITACTION.climb_ing, EnumList.ANIMATIONLIST.climb_up01);
    }

    protected void run_ClimbEnd()
    {
        if (!bClimbEnd) return;

        ClimbEndTime += Time.deltaTime * ClimbEndSpeed * 4f; //0.25초에 한 구간
        if (ClimbEndTime < 1f)
        {
            // With _firstY 0.5 and speed 1, after 0.125 s ClimbEndTime is 0.5 and y is start +
            // 0.25.
            UnitPos.y = ClimbEndStart.y + ClimbEndY.x * ClimbEndTime;
        }
        else
        {
            // Clamping t makes the frame that overshoots 2 land exactly at _secY and the full
            // _moveX.
            float t = Mathf.Min(ClimbEndTime - 1f, 1f);
            UnitPos.y = ClimbEndStart.y + Mathf.Lerp(ClimbEndY.x, ClimbEndY.y, t);
            UnitPos.x = ClimbEndStart.x + ClimbEndMoveX * t;
        }

        if (ClimbEndTime >= 2f)
        {
            bClimbEnd = false;
            MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
        }
    }
    #endregion

    #region State
    protected void MainStateChange(EnumList.UNITACTION _state, EnumList.ANIMATIONLIST _ani)
    {
        if (MainState == EnumList.UNITACTION.death) return;

        bool change = MainState != _state;
        MainState = _state;

        // An explicit animation always replays, even for the same state; with baseAni an animation
        // is chosen only on a real change, and states such as jump, fall or stop get none here.
        if (_ani != EnumList.ANIMATIONLIST.baseAni)
        {
            PlayAni(_ani);
            return;
        }
        if (!change) return;

        switch (_state)
        {
            case EnumList.UNITACTION.idle:
                PlayAni(EnumList.ANIMATIONLIST.idle);
                break;
            case EnumList.UNITACTION.run:
            case EnumList.UNITACTION.walk:
            case EnumList.UNITACTION.push:
                PlayAni(EnumList.ANIMATIONLIST.runLoop);
                break;
            case EnumList.UNITACTION.climb_ing:
                PlayAni(EnumList.ANIMATIONLIST.climb_ing01);
                break;
        }
    }

    protected void PlayAni(EnumList.ANIMATIONLIST _ani)
    {
        sc_UnitAnimation.Play(_ani);
    }

    protected IEnumerator IE_MainStateChange(EnumList.UNITACTION _state, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // The delayed change is dropped when the object has been deactivated during the wait.
        if (gameObject.activeSelf)
        {
            MainStateChange(_state, EnumList.ANIMATIONLIST.baseAni);
        }
    }

    protected bool isAttack()
    {
        return bAttacking;
    }

    //_delay + _time 뒤에 공격 상태를 _state 로
    protected IEnumerator IE_AttackState(bool _state, float _delay, float _time)
    {
        yield return new WaitForSeconds(_delay + _time);
        bAttacking = _state;
    }

    public bool isLife()
    {
        return CurrentHp > 0 && MainState != EnumList.UNITACTION.death;
    }
    #endregion

    #region Damage
    //체력 깎기, _stopDelay 동안 기절
    protected void Damage(int _damage, float _stopDelay)
    {
        if (MainState == EnumList.UNITACTION.death) return;

        // Death is not called here: a lethal hit only leaves CurrentHp at 0, and a stun of zero or
        // less only subtracts HP.
        CurrentHp -= _damage;
        if (CurrentHp < 0) CurrentHp = 0;
        if (CurrentHp <= 0 || _stopDelay <= 0) return;

        OnStopCoroutine(co_Attack);
        bAttacking = false;
        OnStopCoroutine(co_MainChange);
        // With Time.time 10 and _stopDelay 0.5, the stun ends at 10.5, and idle is restored by the
        // coroutine after that same delay.
        StunEndTime = Time.time + _stopDelay;
        MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.damage);
        co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, _stopDelay);
        MJ_StartCoroutine(co_MainChange);
    }

    //_targetPosX 에서 멀어지는 방향으로 밀려남
    protected void OnDamageMove(float _targetPosX, float _speed)
    {
        OnDamageMove(_targetPosX, _speed, null);
    }

    protected void OnDamageMove(float _targetPosX, float _speed, Delegate_Void _endEvent)
    {
        if (MainState == EnumList.UNITACTION.death || isClimb()) return;

        // The push points away from the source; equal x pushes right.
        DamageMoveDir = (UnitPos.x >= _targetPosX) ? 1 : -1;
        DamageMoveSpeed = _speed;
        DamageMoveTime = 0;
        DamageMoveEvent = _endEvent;
        MainStateChange(EnumList.UNITACTION.damageMove, EnumList.ANIMATIONLIST.damage);
    }

    protected void run_DamageMove()
    {
        if (MainState != EnumList.UNITACTION.damageMove && MainState != EnumList.UNITACTION.damageMoveFall) return;

        DamageMoveTime += Time.deltaTime;
        EnumList.DIR moveDir = DamageMoveDir > 0 ? EnumList.DIR.Right : EnumList.DIR.Left;
        if (Front_Check(moveDir) != EnumList.UNITACTION.stop)
        {
            // Speed falls off linearly, half at 0.125 s; a blocked front stops the motion but the
            // timer keeps running.
            UnitPos.x += DamageMoveDir * DamageMoveSpeed * Mathf.Max(0f, 1f - DamageMoveTime / DamageMoveLength) * Time.deltaTime;
        }

        // While airborne the end waits until run_Fall lands the unit and sets damageMove again.
        if (DamageMoveTime < DamageMoveLength || MainState == EnumList.UNITACTION.damageMoveFall) return;

        // The event is cleared before it is invoked, so it can start a new knock-back; the state
        // is set to idle without an animation before it runs.
        Delegate_Void endEvent = DamageMoveEvent;
        DamageMoveEvent = null;
        if (endEvent != null)
        {
            MainState = EnumList.UNITACTION.idle;
            endEvent();
        }
        else if (Time.time < StunEndTime)
        {
            MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.baseAni);
        }
        else
        {
            MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
        }
    }

    /// <summary>
    /// No animation is played here; setting death directly locks MainStateChange for the rest of
    /// this life.
    /// </summary>
    protected virtual void Death()
    {
        OnStopCoroutine(co_MainChange);
        OnStopCoroutine(co_Attack);
        bAttacking = false;
        bClimbEnd = false;
        CurrentHp = 0;
        MainState = EnumList.UNITACTION.death;
    }
    #endregion

    #region Coroutine
    protected void MJ_StartCoroutine(IEnumerator _co)
    {
        // Skipped when the object is inactive in the hierarchy, since Unity does not start
        // coroutines there.
        if (_co != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(_co);
        }
    }

    protected void MJ_StopCoroutine(IEnumerator _co)
    {
        OnStopCoroutine(_co);
    }

    protected void OnStopCoroutine(IEnumerator _co)
    {
        if (_co != null) StopCoroutine(_co);
    }
    #endregion
}
