/*
 * Drives one pooled zombie enemy. Each frame, Update first refreshes TargetX to the nearest player
 * or NPC on the zombie's floor. If that target is out of range the frame stops there; otherwise a
 * state-dependent chain runs: order moves, chasing, attacks, climbing, falling and position
 * updates. Stats are rebuilt from a loaded UnitInfo asset on every enable, then raised by the
 * named bonus and the ZombieStrong list, so the order of those modifiers matters. Attacks start
 * through OnAttack and land later in IE_OnHit, while fire and lightning damage re-arm their own
 * coroutines. OnEnable and OnDisable register the zombie with Manager and reset per-life state,
 * and Death runs callbacks, rewards and effects before deactivating the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitZombie : UnitBase
{
    public ChrInfo ChrBaseInfo;
    public EnumList.ZOMBIEATTACK AttackType; //어덯게 행동 할지 정의

    /// <summary>
    /// Stat table loaded in SetInfo; its Power and Hp arrays are indexed by the level derived from
    /// the stage number.
    /// </summary>
    private UnitInfo ChrInfo;

    /// <summary>
    /// Left-hand reach of the wake window in TowardPlyer; the right-hand reach is a fixed 6. The
    /// Sight_ strong types overwrite it.
    /// </summary>
    private float Sight = 2.0f; //시야
    public float AttackDist = 1f; //공격 거리

    public Transform tm_AttackPoint;
    private Vector2 AttackBoxSize;

    /// <summary>
    /// While true, TargetX holds a lure position and run_TargetX_Update leaves it untouched.
    /// </summary>
    private bool bItemSiren = false;
    /// <summary>
    /// Chase flag. It is set when a target enters the wake window or the zombie is hit, and cleared
    /// within 1 unit of the target or when an order move finishes.
    /// </summary>
    private bool bMove = false;
    private bool bFinishMode;
    private bool bFinishMode_Start = false;
    /// <summary>
    /// Set the first frame the zombie chases and kept until OnDisable; while true, the player
    /// counts as a target even on another floor.
    /// </summary>
    private bool bPlayerFind = false;
    private float bPlaerFind_LifeTime = 0;

    /// <summary>
    /// -100 is the "no target" sentinel; run_TargetX_Update and OnDisable both fall back to it.
    /// </summary>
    private float TargetX = -100;
    private int FinishModeStartHp;

    private ui_HpBar sc_HpBar;
    /// <summary>
    /// Reciprocal of max HP, so HpAmount * CurrentHp gives the bar fraction.
    /// </summary>
    private float HpAmount;

    private Vector3 OrderMovePos = new Vector3(0, 0, 0);
    private Vector3 OrderMoveDir = new Vector3(0, 0, 0);
    private Vector3 OrderMoveSpeed = new Vector3(0, 0, 0);
    /// <summary>
    /// Attack lunge state: OnAttackMove arms it after a delay, and run_AttackMove advances
    /// AttackMoveTime until it reaches AttackMoveStopTime.
    /// </summary>
    private bool bAttackMove = false;
    private float AttackMoveTime = 0;
    private float AttackMoveStopTime = 0;

    /// <summary>
    /// When false, every stun or stop delay passed to the damage methods is forced to 0.
    /// </summary>
    public bool StunActive = true;

    IEnumerator co_ItemActive = null;
    IEnumerator co_FIreDamage = null;
    IEnumerator co_LightingDamage = null;

    [HideInInspector]
    public float MoveSpeed = 1.0f;

    public List<EnumList.ZOMBIETYPE> ZombieStrong = new List<EnumList.ZOMBIETYPE>();

    /// <summary>
    /// Callbacks invoked once in Death; the list is cleared both there and in OnDisable, so each
    /// pooled life starts empty.
    /// </summary>
    private List<Delegate_Void> Event_Death = new List<Delegate_Void>();

    /// <summary>
    /// Effects parented under this zombie; they are detached and hidden on the next OnEnable.
    /// </summary>
    private List<GameObject> go_LinkFxList = new List<GameObject>(); //움직임에 관련된 애들을 붙이고 움직입시다

    /// <summary>
    /// Flat bonus added to every hit taken through Damage; set from the HP current at the time its
    /// strong type is applied.
    /// </summary>
    private int WeakPoint_Damage = 0;
    private bool bNamed = false;

    /// <summary>
    /// Suffix of the explosion pool name: 1 when unarmed, 2 when a weapon is equipped.
    /// </summary>
    private int BoomNum = 1;

    [HideInInspector]
    public GameObject go_Star = null;

    private int UpdateJump;

    /// <summary>
    /// Registered callbacks run in registration order when the zombie dies, and are dropped if it
    /// is disabled first.
    /// </summary>
    public void Event_AddDeath(Delegate_Void _event)
    {
        Event_Death.Add(_event);
    }

    void Start()
    {
        // Attack box half-extents come from the BoxCollider's local size. IE_OnHit spans the
        // attack point plus and minus these on x and y.
        Vector3 SizeT = tm_AttackPoint.GetComponent<BoxCollider>().size;
        AttackBoxSize.x = (SizeT.x * 0.5f);
        AttackBoxSize.y = (SizeT.y * 0.5f);

        base.Start();

        if(AttackType == EnumList.ZOMBIEATTACK.Boom)
        {
            if (EquipWeapon == EnumList.WEAPON.Nothing) BoomNum = 1;
            else BoomNum = 2;
        }
    }

    void OnDisable()
    {
        // Runs on pooling, on Death and on the distance or height checks, so all of those paths
        // release the HP bar and unregister from Manager.
        Event_Death.Clear();
        TargetX = -100;

        bNamed = false;
        bPlayerFind = false;

        if (go_Star != null)
        {
            Object.Destroy(go_Star);
        }

        // Releasing the bar lets the next life of this pooled object request a fresh one in
        // ui_HpUpdate.
        if (sc_HpBar != null)
        {
            sc_HpBar.Hide();
            sc_HpBar = null;
        }

        if (Manager.instance_ != null)
        {
            Manager.Instance.DelZombie(this);
        }
    }

    void OnEnable()
    {
        // UnitPos is synced to the transform before base.OnEnable, so a reused object starts where
        // it was placed, not where it last died.
        this.SetUnitPos(Tm.position);
        this.Tm.localRotation = Quaternion.EulerRotation(0, Random.Range(0, 360), 0); //좀비가 어느 방항을 바라 볼지 정한다

        base.OnEnable();
        // Stats are re-rolled on every enable, so each reuse gets fresh HP and power for the
        // current stage.
        SetInfo(); //생성될때 세팅할 것이 무엇이 될까?
       
        bMove = false;

        bFinishMode_Start = false;

        bItemSiren = false;

        Down = false;

        if(AttackType == EnumList.ZOMBIEATTACK.Jump)
        {
            // Jump attackers get their own lunge speed. For example, with MoveSpeed_Walk 3 it is
            // picked from 2 to 3.
            AttackMoveSpeed = Random.Range(MoveSpeed_Walk - 1f, MoveSpeed_Walk);
        }

        Manager.Instance.AddZombie(this);
        // Clears fire and lightning effects left attached from the previous life.
        HideLinkFx();

        OnStopCoroutine(co_ItemActive);
        OnStopCoroutine(co_FIreDamage);
        OnStopCoroutine(co_LightingDamage);
    }

    bool UpdateStop_Check()
    {
        // Targets falling far enough behind the player get deactivated; the window check below
        // still runs this frame.
        if (GetDist(Manager.Instance.GetPlayerPosX()) < -Info.ZombieHideDist)
        {
            gameObject.SetActive(false);            
        }

        // Out-of-range targets freeze the zombie. For example, with ZombieUpdateStopDist 5 and the
        // zombie at x 20, a TargetX of 14 or 26 returns false.
        if (TargetX > Tm.position.x + Info.ZombieUpdateStopDist) return false;
        if (TargetX < Tm.position.x - Info.ZombieUpdateStopDist) return false;
        
        return true;
    }

    public void SetNamed()
    {
        bNamed = true;
        // Rebuilds stats from the table, so the named bonuses replace the earlier roll instead of
        // stacking on it.
        SetInfo();
    }

    void Update()
    {
        // The target is refreshed first so the freeze check and the chase below both use this
        // frame's position.
        run_TargetX_Update();

        if (UpdateStop_Check() == false) return;

        if (!Manager.Instance.isGamePlay()) //게임 연출 중인 상태라면.
        {
            // Outside play, zombies still update only during the stage-complete mode.
            if (Manager.Instance.GetMode() != EnumList.MENU.StageComplete)
            {
                return;
            }
        }

        if (isAttack()) //공격 스테이트면
        {
            // During an attack, only the lunge and physics run; chasing and climbing wait until
            // the attack state ends.
            run_AttackMove();
            run_Fall();
            run_Floor_Check();
            PositionUpdate();
            return;
        }
        else
        if (MainState == EnumList.UNITACTION.stop || MainState == EnumList.UNITACTION.death)
        {
            // Stopped or dead zombies still fall and land but never move on their own.
            run_Fall();
            run_Floor_Check();
            PositionUpdate();
            return;
        }
        else
        if (MainState == EnumList.UNITACTION.OrderMove) //강제 이동이면 (다른 움직여야 할 것들은 무시한다)
        {
            // An order move replaces chasing until OrderMove reaches its destination.
            OrderMove();
        }
        else //어떤 공격임 마냥... 아니라면 그냥 쫒아 오게 한다
        {
            TowardPlyer();
        }

        // Shared physics tail for moving zombies; the height check last deactivates any that fell
        // below the level.
        run_ClimbEnd();
        run_Fall();
        run_Floor_Check();
        run_DamageMove();
        PositionUpdate();
        run_HeightDeath_Check();
    }

    private void SetInfo()
    {
        int StageLV = Manager.Instance.GetStageLv(); //스테이지의 단계를 파악한다.
        // The int cast truncates. For example, stage 5 gives 5 * 0.5 = 2.5, so level 2.
        int ChrLv = (int)(Manager.Instance.GetCurrentStageNum() * 0.5f);  //캐릭터 레벨 = ((현재 스테이지 번호) * 0.5f) 반올림

        ChrInfo = Resources.Load("Info/Zombie_Easy") as UnitInfo;
        // Without the asset, the previous life's stats, speed and strong types stay as they were.
        if (ChrInfo == null) return;

        // Table values at this level are scaled by Info for the stage tier; x gives the minimum
        // and y the maximum power.
        Power_Min = Info.GetZombieLvPower(StageLV, (int)ChrInfo.Power[ChrLv].x);
        Power_Max = Info.GetZombieLvPower(StageLV, (int)ChrInfo.Power[ChrLv].y);
        Hp = Info.GetZombieLvHp(StageLV, ChrInfo.Hp[ChrLv]);
        WeakPoint_Damage = 0;

        CurrentHp = Hp;
        // For example, Hp 200 gives 0.005, and CurrentHp 50 then fills a quarter of the bar.
        HpAmount = (1 / ((float)Hp)); //1에서 체력과 현재체력을 나눠서 0~1의 수치로 한다. 좀비가 대미지 입힐때 체력 게이지를 조정

        // Base speed is jittered by up to 0.11 either way, so a group of zombies spreads out while
        // chasing.
        MoveSpeed = MoveSpeed_Run + Random.Range(-0.11f, 0.11f);
        bFinishMode = false;

        // Named zombies get +5 power, triple HP (Hp_Add(2) adds twice the current HP) and speed 2.
        if (bNamed)
        {
            SetZombieStrong(EnumList.ZOMBIETYPE.Power_0_5);
            SetZombieStrong(EnumList.ZOMBIETYPE.Hp_2_0);
            SetZombieStrong(EnumList.ZOMBIETYPE.Speed_2_0);
        }

        // The inspector list is applied after the named bonuses, so its HP multipliers compound on
        // them and its speed or sight entries override them.
        ZombieStrong_Init();
    }

    public void SetOrderMove(Vector3 _startPos, Vector3 _targetPos, Vector3 _speed)
    {
        // Direction runs from the current transform to the target; each axis later moves at the
        // matching component of _speed scaled by this direction.
        OrderMoveDir = Vector3.Normalize(_targetPos - Tm.position);
        OrderMoveSpeed = _speed;
        OrderMovePos = _targetPos;

        MainStateChange(EnumList.UNITACTION.OrderMove, EnumList.ANIMATIONLIST.baseAni);
    }

    public void OrderMove()
    {
        // Each entry stays true for an axis already within 0.05 of the target.
        bool[] bChk = new bool[3] { true, true, true };

        if (Mathf.Abs(UnitPos.x - OrderMovePos.x) > 0.05f)
        {
            // For example, with direction (0.6, 0.8, 0) and speed (2, 2, 2), x moves 1.2 and y 1.6
            // units per second.
            UnitPos.x = Mathf.MoveTowards(UnitPos.x, OrderMovePos.x, Mathf.Abs(OrderMoveDir.x * OrderMoveSpeed.x) * Time.deltaTime);
            bChk[0] = false;
        }

        if (Mathf.Abs(UnitPos.y - OrderMovePos.y) > 0.05f)
        {
            UnitPos.y = Mathf.MoveTowards(UnitPos.y, OrderMovePos.y, Mathf.Abs(OrderMoveDir.y * OrderMoveSpeed.y) * Time.deltaTime);
            bChk[1] = false;
        }

        if (Mathf.Abs(UnitPos.z - OrderMovePos.z) > 0.05f)
        {
            UnitPos.z = Mathf.MoveTowards(UnitPos.z, OrderMovePos.z, Mathf.Abs(OrderMoveDir.z * OrderMoveSpeed.z) * Time.deltaTime);
            bChk[2] = false;
        }

        // Once all three axes are within 0.05, the zombie stops chasing and goes idle.
        if (bChk[0] && bChk[1] && bChk[2])
        {
            bMove = false;
            MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
        }
    }

    public void SetItemSiren(float _x, float _time)
    {
        bool bSet = false;

        // A second lure only wins if it is nearer. For example, a zombie at x 10 lured to 14
        // (distance 4) switches to a lure at 8 (distance 2), but not to one at 15.
        if (bItemSiren) //이미 다른놈을 유혹하고 있다면
        {
            float CurrentDist = Tm.position.x - TargetX;
            if (CurrentDist < 0) CurrentDist *= -1;

            float NewDist = Tm.position.x - _x;
            if (NewDist < 0) NewDist *= -1;

            if(CurrentDist > NewDist) //지금 현재 타겟이 되고 있는 거리가 신규 타겟보다 크다면 변경해준다
            {
                bSet = true;
            }
        }
        else
        {
            bSet = true;
        }

        if(bSet)
        {
            TargetX = _x;
            bItemSiren = true;
        }
    }

    public void SetItemSirenEnd()
    {
        bItemSiren = false;
    }

    protected EnumList.UNITACTION FrontZombie_Check()
    {
        // A 0.1-unit ray from the middle front probe, in the facing direction, against zombie
        // colliders; a hit means another zombie blocks the way.
        int ray = Info.GetRaydirInt(Dir, false);
        Vector3 Pos = GetFrontRayPos(Dir, 1);

        if (Physics.Raycast(Pos, new Vector3(ray, 0, 0), out RayHit, 0.1f, Info.CollType_Zombie))
        {
            return EnumList.UNITACTION.stop;
        }

        return EnumList.UNITACTION.run;
    }

    void run_TargetX_Update()
    {
        if (bItemSiren) return; //lured by a siren: its spot stays the target
        // The previous target is kept in case nothing on this floor is found.
        float FirstTargetX = TargetX;
        float CalTargetX = -100;

        // The player is a candidate only on the same floor, or once this zombie has started
        // chasing.
        if (Manager.Instance.GetPlayerFloorNum() == FloorNum || bPlayerFind) //플레이어가 살아있고, 같은 층이면 같은 층에 있는 것을 검색한다.
        {
            CalTargetX = Manager.Instance.GetPlayerPosX();
        }
        TargetX = CalTargetX;

        // Scans the first two NPCTYPE values; any same-floor NPC that Info.Distance rates closer
        // than the current pick replaces it.
        for (int a = 0; a < 2; a++) //대상재 찾기 packun와 npc
        {
            EnumList.NPCTYPE Type = (EnumList.NPCTYPE)a;
            int npcCount = Manager.Instance.GetNpcCount(Type);

            for (int i = 0; i < npcCount; i++) //플레이어가 없다면 
            {
                if (Manager.Instance.GetNpcFloorNum(Type, i) == FloorNum) //플로어 숫자가 같다면
                {
                    float Dist1 = Info.Distance(Tm.position.x, Manager.Instance.GetNpcPosX(Type, i));
                    float Dist2 = Info.Distance(Tm.position.x, TargetX);

                    if (Dist1 < Dist2)
                    {
                        TargetX = Manager.Instance.GetNpcPosX(Type, i);
                    }
                }
            }
        }

        // Still at the sentinel means nothing was chosen, so the last known target stays.
        if (TargetX <= -100) TargetX = FirstTargetX;
    }

    bool run_TargetFloor_Update()
    {
        // True when the player or any NPC of the first two types shares this zombie's floor.
        if (Manager.Instance.GetPlayerFloorNum() == FloorNum) //플레이어와 같은 층이라면
        {
            return true;
        }

        for (int a = 0; a < 2; a++) //대상재 찾기 packun와 npc
        {
            EnumList.NPCTYPE Type = (EnumList.NPCTYPE)a;
            int npcCount = Manager.Instance.GetNpcCount(Type);

            for (int i = 0; i < npcCount; i++) //플레이어가 없다면 
            {
                if (Manager.Instance.GetNpcFloorNum(Type, i) == FloorNum) //플로어 숫자가 같다면
                {
                    return true;
                }
            }
        }
        return false;
    }

    //좀비가 최대 체력이 무엇인지 알려주자
    protected void ui_HpUpdate()
    {
        // Bars are only created or refreshed when the player is within 2 units along x.
        if (Info.Distance(Manager.Instance.GetPlayerPosX(), Tm.position.x) > 2) return; //화면이 최대 2미터 이상 떨어지면 업데이트 하지 않는다

        if (sc_HpBar == null)
        {
            // HpInit returns a negative number when no bar is available; the field then stays null
            // and the request repeats on the next hit.
            int Num = HpList.Instance.HpInit(Tm, Size.y + 0.1f);
            if (Num >= 0) sc_HpBar = HpList.Instance.GetHpBar(Num);
        }

        if (sc_HpBar != null)
        {
            sc_HpBar.HpUpdate(Tm, Size.y + 0.1f, HpAmount * CurrentHp);
        }
    }

    //플레이어 방향으로 간다
    void TowardPlyer()
    {
        // Knockback and falling own the position while active, so chasing is skipped.
        if (MainState == EnumList.UNITACTION.damageMove || MainState == EnumList.UNITACTION.damageMoveFall || MainState == EnumList.UNITACTION.fall)
        {
            return;
        }

        float Dist;
        bool Attack = false;

        float PosX = Tm.position.x;

        if (bMove == false) //움직이기 전
        {
            // Before the first chase, an idle zombie with no player or NPC on its floor does
            // nothing.
            if (bPlayerFind == false)
            {
                bool pass = true;
                if (FloorNum == Manager.Instance.GetPlayerFloorNum()) pass = false;
                for (int a = 0; a < 2; a++) //대상재 찾기 packun와 npc
                {
                    EnumList.NPCTYPE Type = (EnumList.NPCTYPE)a;
                    int npcCount = Manager.Instance.GetNpcCount(Type);

                    for (int i = 0; i < npcCount; i++) //플레이어가 없다면 
                    {
                        if (FloorNum == Manager.Instance.GetNpcFloorNum(Type, i)) //플로어 숫자가 같다면
                        {
                            pass = false;
                            break;
                        }
                    }
                }

                if (pass == true) return;
            }

            // Attacks are only tried when the player or an NPC is in the same block as the zombie.
            bool bSame = false;

            //현재 층에서 검사
            if (BlockNum == Manager.Instance.sc_Player.BlockNum)
            {
                bSame = true;
            }

            for (int a = 0; a < 2; a++) //대상재 찾기 packun와 npc
            {
                // The player's block already matched, so the NPC scan is skipped.
                if (bSame == true) continue; //이미 검색 완료면 찾지마

                EnumList.NPCTYPE Type = (EnumList.NPCTYPE)a;
                int npcCount = Manager.Instance.GetNpcCount(Type);

                for (int i = 0; i < npcCount; i++) //플레이어가 없다면 
                {
                    if (BlockNum == Manager.Instance.GetNpcBlockNum(Type, i)) //플로어 숫자가 같다면
                    {
                        bSame = true;
                        break;
                    }
                }
            }

            if (bSame)
            {
                // Attacks are only checked while the zombie is not chasing; reaching within 1 unit
                // ends the chase and hands control back here on the next frame.
                switch (AttackType)
                {
                    case EnumList.ZOMBIEATTACK.Hand:
                        if ((MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.idle)
                            && GetAttackDistEnter(TargetX, PosX) == true)
                        {
                            OnAttack_Hand();
                            return;
                        }
                        break;
                    case EnumList.ZOMBIEATTACK.Boom:
                        if ((MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.idle)
                            && GetAttackDistEnter(TargetX, PosX) == true)
                        {
                            // Explosion damage is 30% of the player's max HP unarmed and 20% with
                            // a weapon.
                            OnAttack_Boom(EquipWeapon == EnumList.WEAPON.Nothing ? 0.3f : 0.2f);
                            return;
                        }
                        break;
                    case EnumList.ZOMBIEATTACK.Jump:
                        if ((MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.idle) 
                            && GetAttackDistEnter(TargetX, PosX) == true)
                        {
                            OnAttack_Jump();
                            return;
                        }
                        break;
                    case EnumList.ZOMBIEATTACK.JumpCutter:
                        if ((MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.idle)
                            && GetAttackDistEnter(TargetX, PosX) == true)
                        {
                            OnAttack_JumpCutter();
                            return;
                        }
                        break;
                }
            }          

            // Wake window is asymmetric: from Sight units left to 6 units right. For example, at x
            // 10 with Sight 2, a target between 8 and 16 starts the chase.
            if(TargetX <= PosX + 6 && TargetX >= (PosX - Sight))
            {
                bMove = true;
            }
            else
            {
                bMove = false;
                MoveStop();
            }            
        }


        // When the window check above sets bMove, the zombie starts moving in the same frame.
        if(bMove == true)
        {
            if (isClimb()) return; //사다리 오르는 중엔 리턴

            // From here on the player stays a candidate target even across floors.
            bPlayerFind = true;

            Dist = Tm.position.x - TargetX;
            if (Dist < 0) Dist *= -1;
            // Within 1 unit the chase ends, but this frame still steps forward.
            if (Dist < 1) bMove = false;

            MainStateChange(EnumList.UNITACTION.run, EnumList.ANIMATIONLIST.baseAni);

            if (Tm.position.x > TargetX)
            {
                SetDIr(EnumList.DIR.Left);
            }
            else
            {
                SetDIr(EnumList.DIR.Right);
            }

            // A blocked front triggers a climb attempt; either way the zombie does not walk this
            // frame.
            if(Front_Check(Dir) == EnumList.UNITACTION.stop)
            {
                if (ClimbEnd_Check() == false)
                {
                }
                return;
            }

            // Walking again cancels a started finish mode.
            if (bFinishMode_Start) bFinishMode_Start = false;

            Move(Dir, MoveSpeed);
        }       
    }

    IEnumerator IE_ItemActive(EnumList.ITEMLIST _type, bool _state, float _delay)
    {
        // Items switched on after a delay; only BigSiren is handled, and nothing happens if the
        // zombie was disabled meanwhile.
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            switch (_type)
            {
                case EnumList.ITEMLIST.BigSiren:
                    bItemSiren = _state;
                    break;
            }
        }
    }

    #region Climb
    bool ClimbEnd_Check()
    {
        int ray = Info.GetRaydirInt(Dir, false);
        float EndY = 0;
        bool[] bEnd = new bool[3];

        // Casts Size.x-long background rays from the three front probe heights; EndY keeps the x
        // of the last hit.
        for (int i = 0; i < 3; i++)
        {
            Vector3 Pos = GetFrontRayPos(Dir, i);

            if(Physics.Raycast(Pos, new Vector3(ray, 0, 0), out RayHit, Size.x, Info.CollType_Bg))
            {
                EndY = RayHit.point.x;
                bEnd[i] = true;
            }
        }

        // A wall hitting the low probe but not the top one counts as a climbable ledge. The zombie
        // snaps to the wall, climbs to the height found from the top probe, and the method returns
        // true.
        if(bEnd[0] && !bEnd[2])
        {
            if (bEnd[1])
            {
                PosX_Attach(EndY);
                float Y = GetClimbEndY(EnumList.AXISTYPE.Local, FrontRayList[2]);
                OnClimbEnd(Y, 1, 0.25f);
            }
            else
            {
                PosX_Attach(EndY);
                float Y = GetClimbEndY(EnumList.AXISTYPE.Local, FrontRayList[2]);
                OnClimbEnd(Y, 1, 0.25f);
            }

            return true;
        }

        return false;
    }
    void OnClimbEnd(float _y, float _timeSpeed, float _moveX)
    {
        // The climb goes through two heights, 0.25 below the target first and then the target; for
        // example, 1.5 gives 1.25 then 1.5.
        float FirstY = _y - 0.25f;
        float SecY = _y;

        OnClimbEnd(FirstY, SecY, _timeSpeed, _moveX);
    }
    #endregion

    void ZombieStrong_Init()
    {
        // Each entry is applied in list order against the current Hp, so weak-point and finish
        // thresholds depend on which HP multipliers came before them.
        for (int i = 0; i < ZombieStrong.Count; i++)
        {
            SetZombieStrong(ZombieStrong[i]);
        }
    }

    void Hp_Add(float _mul)
    {
        int stageLevel = (int)(Manager.Instance.GetCurrentStageNum() * 0.5f);
        // Adds a multiple of the current max HP and refills. For example, Hp 100 with _mul 1.5
        // becomes 250, with CurrentHp 250 and HpAmount 0.004.
        Hp += (int)(Hp * _mul);

        CurrentHp = Hp;
        HpAmount = (1 / ((float)Hp)); //1에서 체력과 현재체력을 나눠서 0~1의 수치로 한다. 좀비가 대미지 입힐때 체력 게이지를 조정
    }

    void Power_Add(int _addPower)
    {
        Power_Min += _addPower;
        Power_Max += _addPower;
    }

    //처음에 설정할거
    void SetZombieStrong(EnumList.ZOMBIETYPE _type)
    {
        switch (_type)
        {
            case EnumList.ZOMBIETYPE.Hp_0_1:
                // For named zombies this doubles HP; otherwise, outside the stage-0 auto-move
                // case, it adds half.
                if (bNamed) { Hp_Add(1f); }
                else
                if (Manager.Instance.GetStageLv() == 0) //게임 톨루토 처음이라 느낌을 알려주기 위해서
                {
                    // In stage 0 with auto move on, the zombie is set to 1 HP.
                    if (Info.AutoMove)
                    {
                        Hp = 1;
                        CurrentHp = Hp;
                    }
                    else
                    {
                        Hp_Add(0.5f);
                    }

                }
                else
                {
                    Hp_Add(0.5f);
                }
                break;
            case EnumList.ZOMBIETYPE.Hp_1_0:
                Hp_Add(1);
                break;
            case EnumList.ZOMBIETYPE.Hp_1_5:
                Hp_Add(1.5f);
                break;
            case EnumList.ZOMBIETYPE.Hp_2_0:
                Hp_Add(2f);
                break;
            case EnumList.ZOMBIETYPE.Hp_3_0:
                Hp_Add(3f);
                break;
            // Power bonuses are flat and go to both ends of the damage range, so Power_0_5 turns
            // 10-15 into 15-20.
            case EnumList.ZOMBIETYPE.Power_0_5:
                Power_Add(5);
                break;
            case EnumList.ZOMBIETYPE.Power_1_0:
                Power_Add(10);
                break;
            case EnumList.ZOMBIETYPE.Power_1_5:
                Power_Add(15);
                break;
            case EnumList.ZOMBIETYPE.Power_2_0:
                Power_Add(20);
                break;
            case EnumList.ZOMBIETYPE.Power_3_0:
                Power_Add(30);
                break;
            // Speed types replace the jittered speed from SetInfo with an exact value.
            case EnumList.ZOMBIETYPE.Speed_1_0:
                MoveSpeed = 1f;
                break;
            case EnumList.ZOMBIETYPE.Speed_2_0:
                MoveSpeed = 2f;
                break;
            case EnumList.ZOMBIETYPE.Speed_3_0:
                MoveSpeed = 3f;
                break;
            case EnumList.ZOMBIETYPE.Sight_1_0:
                Sight = 1f;
                break;
            case EnumList.ZOMBIETYPE.Sight_2_0:
                Sight = 2f;
                break;
            case EnumList.ZOMBIETYPE.Sight_3_0:
                Sight = 3f;
                break;
            case EnumList.ZOMBIETYPE.Sight_4_0:
                Sight = 4f;
                break;
            // Bonus per hit is 10% of HP at this point; for example, Hp 300 gives 30.
            case EnumList.ZOMBIETYPE.WeakPoint_Hammer_0:
                WeakPoint_Damage = (int)(Hp * 0.1f);
                break;
            case EnumList.ZOMBIETYPE.WeakPoint_Hammer_1:
                WeakPoint_Damage = (int)(Hp * 0.1f);
                break;
            // Threshold is 40% or 50% of HP at this point; for example, Hp 300 with FinshMode_0
            // gives 120.
            case EnumList.ZOMBIETYPE.FinshMode_0:
                bFinishMode = true;
                FinishModeStartHp = (int)(Hp * 0.4f);
                break;
            case EnumList.ZOMBIETYPE.FinshMode_1:
                bFinishMode = true;
                FinishModeStartHp = (int)(Hp * 0.5f);
                break;
        }
    }

    //스폰되는 좀비 전용 .. 땅에서 올라옴    
    public void OnSpawn(float _delay, EnumList.ANIMATIONLIST _spawnAni)
    {
        Tm.localRotation = Info.GetRotationDir(EnumList.DIR.Right);

        // The zombie stays stopped with the spawn clip from its first frame, then returns to idle
        // after _delay.
        MainStateChange(EnumList.UNITACTION.stop, _spawnAni);
        sc_UnitAnimation.Play("spawn01", 0, 0f);  //대기 상태를 일단 실행시키고

        //_delay 이후에 대기 상태면 다시 Idle 상태로 돌아간다
        co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, _delay);
        StartCoroutine(co_MainChange);
    }

    void AddLinkFx(GameObject _go)
    {
        go_LinkFxList.Add(_go);
    }

    void HideLinkFx()
    {
        for (int i = 0; i < go_LinkFxList.Count; i++)
        {
            if (go_LinkFxList[i] != null)
            {
                go_LinkFxList[i].SetActive(false);
                // Detached effects go back under the pool's unit transform so they no longer
                // follow this zombie.
                go_LinkFxList[i].transform.parent = PoolManager.Instance.tm_Unit;
            }
        }
        go_LinkFxList.Clear();
    }

    void run_AttackMove()
    {
        if (!bAttackMove) return;
        // A blocked front pauses the lunge without using up its time.
        if (Front_Check(Dir) == EnumList.UNITACTION.stop) return;

        AttackMoveTime += Time.deltaTime;
        Move(Dir, AttackMoveSpeed);

        // For example, OnAttack_Jump waits 0.2 s and then lunges for 0.4 s at AttackMoveSpeed.
        if(AttackMoveTime >= AttackMoveStopTime)
        {
            bAttackMove = false;
        }
    }

    void OnAttackMove(float _delay, float _stopTime)
    {
        // A lunge already running is not restarted or extended.
        if (bAttackMove) return;

        StartCoroutine(IE_AttackMove(_delay, _stopTime));
    }

    IEnumerator IE_AttackMove(float _delay, float _stopTime)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            bAttackMove = true;
            AttackMoveTime = 0;
            AttackMoveStopTime = _stopTime;
        }
    }

    void OnAttack_Boom(float _power)
    {
        if (MainState == EnumList.UNITACTION.stop || MainState == EnumList.UNITACTION.death) return; //멈춘 상태라면 이건 스캔하다!
        if (isAttack()) return; //공격 상태라면 다른 상태를 가지고 있으면 안된다!     

        // The bomber dies first; it is deactivated by Death, but its position is still used for
        // the explosion below.
        DamageKill();
        Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.strong, true);

        GameObject go = PoolManager.Instance.Show_ObjectPool_Go("SkillMesh_ZombieBoom_0" + BoomNum, Tm.position);
        // Damage is the player's max HP times _power plus the player's Def. For example, max 100,
        // 0.3 and Def 5 give 35, passed with 45 to the damage box.
        int Damage = (int)(Manager.Instance.GetPlayerHpMax() * _power) + Manager.Instance.sc_Player.Def;
        go.GetComponent<DamageCollBox>().Set(0.1f, Damage, Damage + 10);
    }

    void OnAttack_Hand()
    {
        if(OnAttack())
        {
            OnHit(0.1f);
        }        
    }

    void OnAttack_Jump()
    {
        if(OnAttack())
        {
            // Lunge and hit check are timed together, so the hit tests where the zombie has moved
            // to.
            OnAttackMove(0.2f, 0.4f); //점프하는 모습을 어느 정도 한 다음에 이동시킨다
            OnHit(0.2f);
        }        
    }

    void OnAttack_JumpCutter()
    {
        if(OnAttack())
        {
            // The cutter lunges and checks its hit immediately.
            OnAttackMove(0, 0.2f); 
            OnHit(0f);
        }        
    }    

    bool OnAttack()
    {
        if (MainState == EnumList.UNITACTION.stop || MainState == EnumList.UNITACTION.death) return false; //멈춘 상태라면 이건 스캔하다!
        if (isAttack()) return false; //공격 상태라면 다른 상태를 가지고 있으면 안된다!       

        // Returns false without side effects when stopped, dead or already attacking; only a true
        // result lets callers schedule the hit.
        bAttacking = true;

        bAttackMove = false;
        // The previous attack-state coroutine is cancelled so two attack timers do not overlap.
        if (co_Attack != null) StopCoroutine(co_Attack);
        sc_UnitAnimation.Play("attack01", 0, 0f); //점프 공격          

        // The zombie returns to idle one second after the attack starts.
        co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, 1f);
        StartCoroutine(co_MainChange);

        co_Attack = IE_AttackState(false, 0, 1f);
        StartCoroutine(co_Attack);

        return true;
    }

    IEnumerator IE_OnHit(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            // Attack box is the attack point plus and minus the half-extents from Start, on x and
            // y only.
            Vector2 Min = new Vector2(tm_AttackPoint.position.x - AttackBoxSize.x, tm_AttackPoint.position.y - AttackBoxSize.y);
            Vector2 Max = new Vector2(tm_AttackPoint.position.x + AttackBoxSize.x, tm_AttackPoint.position.y + AttackBoxSize.y);
            Vector4 Size;

            Size = Manager.Instance.GetPlayerCollBoxSize();

            // The player's box comes as x,y then z,w and is passed in the same min-then-max order
            // as this box.
            if (Info.GetBoxColl(Min, Max, new Vector2(Size.x, Size.y), new Vector2(Size.z, Size.w)))
            {
                // Unity's integer Random.Range excludes its upper bound, hence the +1 to include
                // Power_Max.
                int Power = Random.Range(Power_Min, (Power_Max + 1));
                Manager.Instance.Damage(Power, Dir);
            }
            else if (AttackType == EnumList.ZOMBIEATTACK.Jump ||
                AttackType == EnumList.ZOMBIEATTACK.JumpCutter) //점프 또는 점프 커터는 Max, Min 이동 대미지        
            {
                // A jumping miss retries 0.05 s later while still lunging, so the hit keeps
                // checking along the lunge path.
                if (bAttackMove) OnHit(0.05f);
            }

            // Each NPC of the first two types is tested separately, so one swing can hit several.
            for (int a = 0; a < 2; a++)
            {
                EnumList.NPCTYPE Type = (EnumList.NPCTYPE)a;
                int npcCount = Manager.Instance.GetNpcCount(Type);

                for (int i = 0; i < npcCount; i++)
                {
                    Size = Manager.Instance.GetCollBoxSize(Type, i);

                    if (Info.GetBoxColl(Min, Max, new Vector2(Size.x, Size.y), new Vector2(Size.z, Size.w)))
                    {
                        int Power = Random.Range(Power_Min, (Power_Max + 1));
                        Manager.Instance.NpcDamage(Type, i, Power, Dir);
                    }
                }
            }
        }
    }

    void OnHit(float _delay)
    {
        StartCoroutine(IE_OnHit(_delay));
    }

    bool GetAttackDistEnter(float _targetX, float _currentX)
    {
        // +1 when the target lies to the right, -1 otherwise.
        int Other = (_currentX < (TargetX)) ? 1 : -1;
        // The ray starts one unit behind the zombie, away from the target, at the middle probe
        // height.
        Vector3 pos = Tm.position + new Vector3(Other * -1, FrontRayList[1], 0);

        // Adding 100 to both sides cancels out; any target within 0.3 on x counts as in range
        // without a ray.
        if (Mathf.Abs((_currentX + 100) - (TargetX + 100)) < 0.3f)
        {
            return true;
        }

        // Otherwise a 5-unit ray toward the target must hit something, and the target must be
        // within AttackDist in the facing direction.
        if (Physics.Raycast(pos, new Vector3(Other, 0, 0), out RayHit, 5))
        {
            if (Dir == EnumList.DIR.Right) //오른쪽이라면
            {
                // For example, facing right at x 3 with AttackDist 1, a target from 3 up to but
                // not including 4 is in range.
                if (_targetX >= (_currentX) && _targetX < (_currentX + AttackDist)) //플레이어가 지금 좀비 공격 사거리 안에 들어왔는지
                {                    
                    return true;
                }
            }
            else if (Dir == EnumList.DIR.Left) //왼쪽이라면
            {
                if (_targetX <= (_currentX) && _targetX >= (_currentX - AttackDist)) //플레이어가 지금 좀비 공격 사거리 안에 들어왔는지
                {                    
                    return true;
                }
            }
        }
        return false;
    }

    public virtual void Damage(float _targetX, int _damage, float _stopDelay)
    {
        // Unstunnable zombies take damage without being halted.
        if(StunActive == false)
        {
            _stopDelay = 0;
        }

        // The weak-point bonus adds to the HP loss, while the damage number shown below uses only
        // _damage.
        base.Damage(_damage + WeakPoint_Damage, _stopDelay); //체력 깎기
        if (CurrentHp <= 0) //죽음
        {      
            Death();
        }
        else
        {
            Manager.Instance.OnCameraShake(0.01f, 0.3f, false);

            if (bFinishMode) //피니시모드 여부.
            {
                // The finish hint shows on each hit at or below the threshold until finish mode
                // has started.
                if (CurrentHp <= FinishModeStartHp && !isFinishMode())
                {
                    Manager.Instance.ShowFinishHintIcon(Tm, Size.y, 6f);                   
                }
            }
        }
        if (CurrentHp > 0) ui_HpUpdate(); //대미지 줬으니 체력 바를 갱신한다

        Manager.Instance.ShowIconDamage(new Vector3(Tm.position.x, Tm.position.y + (Size.y * 0.7f), Tm.position.z), _damage); //대미지 출력

        // Any hit makes the zombie chase.
        bMove = true;

        GameObject go;
        go = PoolManager.Instance.Show_ObjectPool_Go("fx_damage01", Tm.position);
        go.SetActive(true);
        go.transform.localScale = Vector3.one;

        // The effect is flipped when the attacker's x is left of the zombie.
        if (_targetX < UnitPos.x)
        {
            go.transform.localRotation = Info.GetRotationDir(EnumList.DIR.Left);
        }
    }

    public void OnElectricDamage(int _power, float _delay)
    {
        // Stopped zombies, including those in finish mode, ignore electric hits.
        if (MainState == EnumList.UNITACTION.stop) return;

        Vector3 CenterPos = Tm.position;
        CenterPos.y += Size.y * 0.5f;

        PoolManager.Instance.Show_ObjectPool_Go("fx_ElectricDamage_01", CenterPos);

        if(StunActive == false)
        {
            _delay = 0;
        }

        // Goes straight to the base damage, so the weak-point bonus and hit feedback of Damage are
        // skipped.
        base.Damage(_power, _delay); //체력 깎기
    }

    public void OnFireDamage(int _power, float _delay)
    {
        // A new burn replaces any running one rather than stacking.
        if (co_FIreDamage != null)
        {
            MJ_StopCoroutine(co_FIreDamage);
        }
        co_FIreDamage = IE_FireDamage(_power, _delay);
        MJ_StartCoroutine(co_FIreDamage);
    }

    IEnumerator IE_FireDamage(int _power, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            Damage(Manager.Instance.GetPlayerPosX(), _power, 0); //체력 깎기

            GameObject go = PoolManager.Instance.Show_ObjectPool_Go("fx_FireDamage_01", Tm.position);

            go.SetActive(true);
            // The flame is parented, reset to the zombie's origin and recorded, so it follows the
            // zombie and is cleaned on the next enable.
            go.transform.parent = Tm;
            AddLinkFx(go);
            Info.TransformLocalReset(go.transform);

            // The burn re-arms every _delay seconds until HP reaches 0 or the object is disabled.
            if (CurrentHp > 0)
            {
                OnFireDamage(_power, _delay); //체력이 있다면 다시 재연산 하세요
            }
        }
    }

    public void OnLightingDamage(int _damage, float _delay, float _stun)
    {
        // The tick counter resets only here; the internal re-arm keeps counting.
        LightingDamageNum = 0;
        LightingDamage(_damage, _delay, _stun);
    }

    void LightingDamage(int _damage, float _delay, float _stun)
    {
        if (co_LightingDamage != null)
        {
            MJ_StopCoroutine(co_LightingDamage);
        }
        co_LightingDamage = IE_LightingDamage(_damage, _delay, _stun);
        MJ_StartCoroutine(co_LightingDamage);
    }

    int LightingDamageNum = 0;

    IEnumerator IE_LightingDamage(int _power, float _delay, float _stun)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            LightingDamageNum++;

            GameObject go = PoolManager.Instance.Show_ObjectPool_Go("fx_ElectricDamage_02", Tm.position);
            go.transform.parent = Tm;
            AddLinkFx(go);
            Damage(Manager.Instance.GetPlayerPosX(), _power, _stun); //체력 깎기

            // The counter reaches 1 on the first tick and re-arms up to 5, giving six hits in
            // total.
            if (LightingDamageNum <= 5)
            {
                LightingDamage(_power, _delay, _stun); //체력이 있다면 다시 재연산 하세요            
            }
        }
    }

    public void DamageKill()
    {
        if (MainState == EnumList.UNITACTION.death) return;

        // Deals one more than the remaining HP through the two-argument base overload, then calls
        // Death explicitly.
        Damage(CurrentHp + 1, 0);  //즉사
        Death();
    }

    public void DamageKill(float _deley)
    {
        if (MainState == EnumList.UNITACTION.death) return;
        // Deferred kill; it is dropped if the zombie is disabled before the delay ends.
        MJ_StartCoroutine(IE_DamageKill(_deley));
    }

    IEnumerator IE_DamageKill(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf)
        {
            DamageKill();
        }
    }

    void Death()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Death_Zombie_0);

        // Callbacks fire before deactivation and are then cleared, so each runs at most once per
        // life.
        for (int i = 0; i < Event_Death.Count; i++)
        {
            if(Event_Death[i] != null)
            {
                Event_Death[i]();
            }
        }

        Event_Death.Clear();

        // The death effect faces away from the zombie's facing.
        EnumList.DIR FxDir = (Dir == EnumList.DIR.Left) ? EnumList.DIR.Right : EnumList.DIR.Left;

        int Money = 1;

        // A zombie that had finish mode started pays 5 instead of 1, and the started flag is
        // cleared here.
        if (isFinishMode()) //피니시 모드 였다면 돈 많이 준다
        {
            Money = 5;
            bFinishMode_Start = false; //피니시 모드 백으로 돌려놓을까요?            
        }

        Manager.Instance.ShowIconMoney(new Vector3(Tm.position.x, Tm.position.y + (Size.y * 0.7f), Tm.position.z), Money); //대미지 출력

        OnStopCoroutine(co_Death); //대미지 주는거 캔슬

        //피격시 사용
        string FxName = "fx_death01";

        if (isFinishMode())
        {
            Time.timeScale = 1f;
            FxName = "fx_death02";
        }

        GameObject go;
        go = PoolManager.Instance.Show_ObjectPool_Go(FxName, Tm.position);
        go.SetActive(true);
        go.transform.rotation = Info.GetRotationDir(FxDir);

        // SetActive(false) runs OnDisable immediately, so the bar is hidden and Manager drops this
        // zombie before base.Death.
        gameObject.SetActive(false);

        Manager.Instance.OnCameraShake(0.03f, 0.3f, true);

        base.Death(); //사망
    }

    void run_HeightDeath_Check()
    {
        if (MainState == EnumList.UNITACTION.death) return; //이미 죽음 프로세스가 돌고 계심

        // Falling below y -2 deactivates the zombie without Death, so no reward or callbacks.
        if (Tm.position.y < -2)
        {
            gameObject.SetActive(false); //일정 높이에서 떨어지면 게임에서의 시야에서 삭제함.
        }
    }

    public bool FinishMode_Check() //임결시 모드 진행중인지.. 체크
    {
        if (bFinishMode == false) return false; //피니시 모드 좀비가 아니면 리턴
        if (bFinishMode_Start) return false; //이미 실행중이면 이거 아니거든

        // True only for finish-mode zombies not yet started with HP at or below the threshold; for
        // example, Hp 300 with FinshMode_0 qualifies at 120 or less.
        if (CurrentHp <= FinishModeStartHp) return true;
        return false;
    }

    public bool isFinishMode()
    {
        return bFinishMode_Start;
    }

    public void OnFinishModeStart() //이벤트 실행
    {
        bFinishMode_Start = true;

        // A pending state change is cancelled so it cannot end the finish pose early.
        OnStopCoroutine(co_MainChange);

        MainStateChange(EnumList.UNITACTION.stop, EnumList.ANIMATIONLIST.finish01_start);
        Manager.Instance.ShowFinishIcon(Tm, Size.y, 5f);

        // After 5 s, matching the icon time, the zombie returns to idle; chasing again also clears
        // the started flag.
        co_MainChange = IE_MainStateChange(EnumList.UNITACTION.idle, 5f);
        MJ_StartCoroutine(co_MainChange);
    }

    public void NoStun_DamageMoveEvent()
    {
        // Used as the knockback end event for unstunnable zombies, sending them straight back to
        // idle.
        MainStateChange(EnumList.UNITACTION.idle, EnumList.ANIMATIONLIST.baseAni);
    }

    public void OnDamageMove(float _targetPosX, float _speed)
    {
        // Unstunnable zombies get an end callback that returns them to idle when the knockback
        // finishes.
        if(StunActive == false)
        {
            base.OnDamageMove(_targetPosX, _speed, new Delegate_Void(NoStun_DamageMoveEvent));
            return;
        }
        
        base.OnDamageMove(_targetPosX, _speed);
    }

    public void OnDamageMove(float _targetPosX, float _speed, Delegate_Void _endEvent)
    {
        base.OnDamageMove(_targetPosX, _speed, _endEvent);
    }    
}
