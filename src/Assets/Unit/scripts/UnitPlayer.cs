/*
 * Runs a player-style unit each frame while the game is playing: climbing, falling, floor checks,
 * knockback, position and armor timers, then refiring a held gun. The Set*Stat methods fill the
 * per-slot arrays, and Init rebuilds the runtime counters (HP, clips, magazines, item readiness)
 * from whatever stats are set at that moment. A gun shot spends a bullet from its slot. An empty
 * clip starts a timed reload that uses up one magazine, and both guns draw on the same magazine
 * count. Hammer hits and items run on coroutine timers and can heal or refill bullets. HUD and
 * sound calls are made only when this instance is the Manager's player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player (and the npcs and the upgrade scene's dummy): moving, jumping, ladders, guns with bullets and magazines,
// the hammer, items, armor. Weapon slots of Power_Min/Power_Max: 0,1 = guns, 2 = hammer, 3 = item.
public class UnitPlayer : UnitBase
{
    /// <summary>
    /// Shown while running on the ground. It is hidden on a jump, when grabbing a ladder, on
    /// MoveStop and in Init.
    /// </summary>
    public GameObject go_fx_Move;
    /// <summary>
    /// Muzzle effects spawn here, and its height sets the gun ray. If it sits at or below the
    /// unit's feet, OnGunHit uses FrontRayList[2] instead.
    /// </summary>
    public Transform tm_AimPoint;
    /// <summary>
    /// Becomes the upward FallSpeed at the start of a jump.
    /// </summary>
    public float JumpSpeed = 6f;
    public float ClimbSpeed = 1.5f;
    /// <summary>
    /// Magazines restored by Init and SetGunStat. Each reload spends one, and both guns share the
    /// count.
    /// </summary>
    public int MagazineCount = 3;
    public float GunLoadTime = 1.5f;

    /// <summary>
    /// Set from outside while a gun button is held. Update refires BtnAttackSlot whenever the unit
    /// is no longer attacking.
    /// </summary>
    [HideInInspector]
    public bool bBtnAttack;
    /// <summary>
    /// Subtracted from every hit in Damage, with the result floored at 0.
    /// </summary>
    [HideInInspector]
    public int Def;

    /// <summary>
    /// The new keyword hides the base fields, so code in this class reads these four-slot arrays.
    /// </summary>
    protected new int[] Power_Min = new int[4];
    protected new int[] Power_Max = new int[4];

    /// <summary>
    /// Gun arrays are indexed by slot 0 or 1. GunNum picks the effect name, the sound offset, the
    /// range and whether the shot hits every target in range.
    /// </summary>
    protected int[] GunNum = new int[2];
    /// <summary>
    /// These 0.3 s defaults apply until SetGunStat runs. The value is how long the attack state
    /// lasts after a shot, which paces refire.
    /// </summary>
    protected float[] GunDelay = new float[] { 0.3f, 0.3f };
    protected float[] GunStun = new float[2];
    protected int[] BulletCount = new int[2];
    protected int[] CurrentBulletCount = new int[2];
    protected int CurrentMagazine;
    /// <summary>
    /// While true, firing and a second reload are both refused.
    /// </summary>
    protected bool bGunLoad;
    /// <summary>
    /// Reset to -1 by OnHammer and OnItem, so pressing them ends the held-fire repeat.
    /// </summary>
    int BtnAttackSlot = -1; //누르고 있는 총 버튼

    protected EnumList.ARMORTYPE ArmorType = EnumList.ARMORTYPE.None;
    /// <summary>
    /// AutoHeal and AutoGunReloadValue both come from armor stat [2]. ArmorType decides which one
    /// is used.
    /// </summary>
    protected int AutoHeal;
    protected float AutoGunReloadValue;
    /// <summary>
    /// Seconds accumulated toward the next armor tick. Reset by Init, SetArmorStat and each tick.
    /// </summary>
    float ArmorTime;

    /// <summary>
    /// The minimum time between hammer swings, enforced through bHammering.
    /// </summary>
    protected float HammerDelay = 1f;
    float HammerReach = 1f;
    protected float HammerStun;
    protected int HammerEtcPower;
    protected int HammerDoorPower;
    protected EnumList.HAMMERTYPE HammerType = EnumList.HAMMERTYPE.None;
    protected bool bHammering; //망치 휘두르는 중
    /// <summary>
    /// Progress toward a bullet refill from Bullet-type hammer hits.
    /// </summary>
    int HammerGunLoad;

    /// <summary>
    /// A negative value means no item, which keeps bItemReady false.
    /// </summary>
    int ItemNum = -1;
    float ItemDelay;
    int ItemEtc;
    bool bItemReady;

    EnumList.NPCTYPE AttackTag = EnumList.NPCTYPE.Enemy;

    protected virtual void Update()
    {
        // Nothing moves or fires while the game is not playing.
        if (!Manager.Instance.isGamePlay()) return;

        run_Climb();
        run_ClimbEnd();
        run_Fall();
        run_Floor_Check();
        run_DamageMove();
        PositionUpdate();
        run_Armor();

        // the gun button held (bBtnAttack until Manager.AttackStop): it fires again when its delay is over
        if (bBtnAttack && BtnAttackSlot >= 0 && !isAttack()) Attack(BtnAttackSlot, Dir);
    }

    bool isPlayer()
    {
        // Gates every HUD and sound call, so npcs and dummies run the same logic silently.
        return Manager.instance_ != null && Manager.instance_.sc_Player == this;
    }

    //게임 시작
    public void Init()
    {
        // Stopping pending coroutines keeps an attack, state change or death left from the
        // previous round from landing after the restart.
        OnStopCoroutine(co_Attack);
        OnStopCoroutine(co_MainChange);
        OnStopCoroutine(co_Death);
        bAttacking = false;
        bHammering = false;
        bBtnAttack = false;
        bGunLoad = false;
        FallSpeed = 0;
        MainState = EnumList.UNITACTION.idle;
        CurrentHp = Hp;
        // Refills each clip to its full size. Magazines are restored on the next line.
        for (int i = 0; i < BulletCount.Length; i++) CurrentBulletCount[i] = BulletCount[i];
        CurrentMagazine = MagazineCount;
        HammerGunLoad = 0;
        ArmorTime = 0;
        bItemReady = ItemNum >= 0;
        SetDIr(EnumList.DIR.Right);
        PlayAni(EnumList.ANIMATIONLIST.idle);
        go_fx_Move.SetActive(false);
    }

    #region Stat
    /// <summary>
    /// _stat layout: [0] min power, [1] max power, [2] delay, [3] clip size, [4] stun. Powers are
    /// truncated to int. Because magazines are shared, this also resets them for the other gun.
    /// </summary>
    public void SetGunStat(int _slot, int _gunNum, float[] _stat)
    {
        GunNum[_slot] = _gunNum;
        Power_Min[_slot] = (int)_stat[0];
        Power_Max[_slot] = (int)_stat[1];
        GunDelay[_slot] = _stat[2];
        BulletCount[_slot] = (int)_stat[3];
        GunStun[_slot] = _stat[4];
        CurrentBulletCount[_slot] = BulletCount[_slot];
        CurrentMagazine = MagazineCount;
        bGunLoad = false;

        if (isPlayer())
        {
            Manager.Instance.Bullet_Init(_slot, BulletCount[_slot]);
            Manager.Instance.Magazine_Update(MagazineCount, CurrentMagazine);
        }
    }

    /// <summary>
    /// _stat layout: [0] min, [1] max, [2] extra power, [3] stun, [4] door power. Delay and reach
    /// come from Stat by hammer number, and hammers 3 and 4 add the heal or bullet effect.
    /// </summary>
    public void SetHammerStat(int _hammerNum, float[] _stat)
    {
        Power_Min[2] = (int)_stat[0];
        Power_Max[2] = (int)_stat[1];
        HammerEtcPower = (int)_stat[2];
        HammerStun = _stat[3];
        HammerDoorPower = (int)_stat[4];
        HammerDelay = Stat.GetHammerDelay(_hammerNum);
        HammerReach = Stat.GetHammerExtent(_hammerNum);
        HammerGunLoad = 0;

        switch (_hammerNum)
        {
            case 3: HammerType = EnumList.HAMMERTYPE.Heal; break;
            case 4: HammerType = EnumList.HAMMERTYPE.Bullet; break;
            default: HammerType = EnumList.HAMMERTYPE.None; break;
        }
    }

    /// <summary>
    /// _stat layout: [0] HP, [1] Def, [2] heal per tick or reload fraction. For example, 0.2
    /// becomes AddBullet(20), which refills 20%. Setting armor also restores full HP.
    /// </summary>
    public virtual void SetArmorStat(int _armorNum, float[] _stat)
    {
        Hp = (int)_stat[0];
        Def = (int)_stat[1];
        AutoHeal = (int)_stat[2];
        AutoGunReloadValue = _stat[2];
        CurrentHp = Hp;
        ArmorTime = 0;

        switch (_armorNum)
        {
            case 1: ArmorType = EnumList.ARMORTYPE.AutoHeal; break;
            case 4: ArmorType = EnumList.ARMORTYPE.AutoReload; break;
            default: ArmorType = EnumList.ARMORTYPE.None; break;
        }

        if (isPlayer()) Manager.Instance.Hp_Init(Hp);
    }

    /// <summary>
    /// _stat layout: [0] min, [1] max, [2] cooldown in seconds, [3] extra value used by the mine. A
    /// negative _itemNum leaves the item disabled.
    /// </summary>
    public void SetItemStat(int _itemNum, float[] _stat)
    {
        ItemNum = _itemNum;
        Power_Min[3] = (int)_stat[0];
        Power_Max[3] = (int)_stat[1];
        ItemDelay = _stat[2];
        ItemEtc = (int)_stat[3];
        bItemReady = _itemNum >= 0;
    }

    //공격 대상: Enemy = 좀비와 적 npc, All = 좀비와 사람
    protected void SetAttackTag(EnumList.NPCTYPE _type)
    {
        AttackTag = _type;
    }

    public void SetLayerWeight(int _weight)
    {
        sc_UnitAnimation.SetLayerWeight(_weight);
    }
    #endregion

    #region Move
    //움직인 거리를 돌려준다
    public float Move(EnumList.DIR _dir)
    {
        // Only horizontal input moves the unit. The returned distance is zero otherwise.
        if (_dir != EnumList.DIR.Left && _dir != EnumList.DIR.Right) return 0;
        if (!isMoveState()) return 0;

        SetDIr(_dir);
        bool ground = isGround();

        // When blocked, the code reads RayHit as left by Front_Check to look for a pushable
        // object.
        if (Front_Check(_dir) == EnumList.UNITACTION.stop)
        {
            PushObj push = RayHit.transform.GetComponent<PushObj>();
            if (ground && push != null)
            {
                // A positive speed means the object can move. The unit then walks at that speed:
                // pushSpeed 2 at deltaTime 0.02 returns 0.04.
                float pushSpeed = push.MoveCheck(_dir);
                if (pushSpeed > 0)
                {
                    MainStateChange(EnumList.UNITACTION.push, EnumList.ANIMATIONLIST.baseAni);
                    Move(_dir, pushSpeed);
                    return pushSpeed * Time.deltaTime;
                }
            }
            MoveStop();
            return 0;
        }

        // In the air the unit still moves at run speed, but the run state and dust effect are left
        // unchanged.
        if (ground)
        {
            MainStateChange(EnumList.UNITACTION.run, EnumList.ANIMATIONLIST.baseAni);
            go_fx_Move.SetActive(true);
        }
        Move(_dir, MoveSpeed_Run);
        return MoveSpeed_Run * Time.deltaTime;
    }

    /// <summary>
    /// This hides the base MoveStop (it is not an override), so callers holding a base reference
    /// skip the effect reset.
    /// </summary>
    public new void MoveStop()
    {
        base.MoveStop();
        go_fx_Move.SetActive(false);
    }

    bool isMoveState()
    {
        return isGround() || MainState == EnumList.UNITACTION.jump || MainState == EnumList.UNITACTION.fall;
    }

    //점프, 앞에 CLIMB 가 있으면 오르기
    public void OnJump(EnumList.DIR _dir)
    {
        // Jumping and grabbing a ladder both start only from the ground.
        if (!isGround()) return;

        SetDIr(_dir);
        int ray = Info.GetRaydirInt(Dir, false);
        // A short ray from front point 1 reaches a quarter of the width plus 0.2. A CLIMB-tagged
        // hit grabs the ladder instead of jumping.
        if (Physics.Raycast(GetFrontRayPos(Dir, 1), new Vector3(ray, 0, 0), out RayHit, Size.x * 0.25f + 0.2f, Info.CollType_Bg)
            && RayHit.transform.CompareTag("CLIMB"))
        {
            // Snaps onto the ladder's x and clears any fall speed, so the climb starts from rest.
            PosX_Attach(RayHit.point.x);
            FallSpeed = 0;
            LadderEnd = false;
            MoveStop();
            MainStateChange(EnumList.UNITACTION.climb_ing, EnumList.ANIMATIONLIST.climb_start01);
            return;
        }

        go_fx_Move.SetActive(false);
        FallSpeed = JumpSpeed;
        MainStateChange(EnumList.UNITACTION.jump, EnumList.ANIMATIONLIST.baseAni);
        if (isPlayer()) Sound.Instance.Play(Sound.SOUNDMENU.Jump);
    }

    //오르기 중이면 놓고 떨어진다
    public void OnDown()
    {
        if (MainState != EnumList.UNITACTION.climb_ing && MainState != EnumList.UNITACTION.dangle) return;
        // Once the unit is going over the top, letting go is ignored.
        if (LadderEnd) return; //위로 넘어가는 중

        FallSpeed = 0;
        MainStateChange(EnumList.UNITACTION.fall, EnumList.ANIMATIONLIST.baseAni);
    }

    //사다리 오르기: 무릎 높이에 사다리가 없어지면 위로 넘어간다
    void run_Climb()
    {
        if (MainState != EnumList.UNITACTION.climb_ing || LadderEnd) return;

        // Rises at ClimbSpeed per second; for example, 1.5 × 0.02 s = 0.03 per frame.
        UnitPos.y += ClimbSpeed * Time.deltaTime;

        int ray = Info.GetRaydirInt(Dir, false);
        // Any background hit keeps the climb going, not only a CLIMB tag. The tag matters only
        // when grabbing.
        if (Physics.Raycast(GetFrontRayPos(Dir, 1), new Vector3(ray, 0, 0), out RayHit, Size.x * 0.25f + 0.2f, Info.CollType_Bg))
        {
            return;
        }

        // With nothing left at knee height, LadderEnd stops further climbing and locks out OnDown.
        // OnClimbEnd gets the ledge y and a forward offset of half the width plus 0.15.
        LadderEnd = true;
        float y = GetClimbEndY(EnumList.AXISTYPE.Local, FrontRayList[1]);
        OnClimbEnd(y, y, 1, Size.x * 0.5f + 0.15f);
    }
    bool LadderEnd; //사다리 끝, 위로 넘어가는 중

    public bool GetPlayerEnter(float _x, float _y)
    {
        // The box is read as min x, min y, max x, max y. Points on the edges count as inside.
        Vector4 box = GetCollBoxSize();
        return _x >= box.x && _x <= box.z && _y >= box.y && _y <= box.w;
    }

    public void OnSpeech()
    {
        MoveStop();
    }

    //주변 좀비를 바라본다
    public void run_Zombie_PlayerPosCheck()
    {
        // Compares horizontal distance only, ignoring floors. With no active zombie, the facing
        // stays as it was.
        UnitZombie zombie = null;
        float best = float.MaxValue;
        for (int i = 0; i < Manager.Instance.ZombieList.Count; i++)
        {
            UnitZombie z = Manager.Instance.ZombieList[i];
            if (z == null || !z.gameObject.activeSelf) continue;

            float d = Mathf.Abs(z.Tm.position.x - Tm.position.x);
            if (d < best)
            {
                best = d;
                zombie = z;
            }
        }
        if (zombie != null)
        {
            SetDIr(zombie.Tm.position.x < Tm.position.x ? EnumList.DIR.Left : EnumList.DIR.Right);
        }
    }
    #endregion

    #region Gun
    /// <summary>
    /// _type is the animation layer weight: 0 for an idle shot, 1 while moving.
    /// </summary>
    protected void SetAttackState(bool _state, int _type)
    {
        bAttacking = _state;
        if (_state) SetLayerWeight(_type);
    }

    public void Attack(int _slot, EnumList.DIR _dir)
    {
        // The slot is recorded before the checks, so a blocked press still lets Update retry while
        // the button is held.
        BtnAttackSlot = _slot;
        // A clip size of 0 marks an empty gun slot, which never fires.
        if (!isMoveState() || isAttack() || bGunLoad || BulletCount[_slot] <= 0) return;
        if (_dir != EnumList.DIR.Left && _dir != EnumList.DIR.Right) _dir = Dir;

        // An empty clip starts a reload instead of firing.
        if (CurrentBulletCount[_slot] <= 0)
        {
            OnGunLoad(_slot);
            return;
        }

        CurrentBulletCount[_slot]--;
        OnStopCoroutine(co_Attack);

        // An idle unit turns toward the shot. A moving unit keeps its facing and plays the
        // backward shot if aiming the other way.
        if (MainState == EnumList.UNITACTION.idle)
        {
            SetDIr(_dir);
            SetAttackState(true, 0);
            sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle_attack01, 0, 0);
        }
        else
        {
            SetAttackState(true, 1);
            sc_UnitAnimation.PlayAttack(_dir == Dir ? "attack01" : "attackback01");
        }
        ShowAttackFx(_dir, GunNum[_slot].ToString());
        // The hit is resolved instantly; there is no projectile.
        OnGunHit(_slot, _dir);

        // Clears the attack state after GunDelay, which sets how soon Update can refire.
        co_Attack = IE_AttackState(false, 0f, GunDelay[_slot]);
        MJ_StartCoroutine(co_Attack);

        if (isPlayer())
        {
            Manager.Instance.Bullet_Update(_slot, CurrentBulletCount[_slot]);
            Manager.Instance.ShowIconBulletCount(Tm, Size.y, CurrentBulletCount[_slot], BulletCount[_slot]);
            Sound.Instance.Play(Sound.SOUNDMENU.Weapon0_Cast + GunNum[_slot]);
        }

        // Firing the last bullet starts the reload right away.
        if (CurrentBulletCount[_slot] <= 0) OnGunLoad(_slot);
    }

    //가장 가까운 적 하나 (2 샷건, 4 라인은 사거리 안 모두)
    void OnGunHit(int _slot, EnumList.DIR _dir)
    {
        int ray = Info.GetRaydirInt(_dir, false);
        float dist = Stat.GetGunDist(GunNum[_slot], _dir);
        Vector3 pos = UnitPos;
        pos.y = tm_AimPoint.position.y;
        if (pos.y <= UnitPos.y) pos.y = UnitPos.y + FrontRayList[2];
        if (Physics.Raycast(pos, new Vector3(ray, 0, 0), out RayHit, dist + Size.x * 0.5f, Info.CollType_Bg))
        {
            dist = Mathf.Abs(RayHit.point.x - UnitPos.x) - Size.x * 0.5f;
        }

        // Guns 2 and 4 damage every zombie in range. The others keep only the nearest one.
        bool all = GunNum[_slot] == 2 || GunNum[_slot] == 4;
        UnitZombie[] list = Manager.Instance.ZombieList.ToArray();
        UnitZombie target = null;
        float best = dist;
        for (int i = 0; i < list.Length; i++)
        {
            // Skips zombies that are missing, inactive, dead or on another floor.
            if (list[i] == null || !list[i].gameObject.activeSelf || !list[i].isLife() || list[i].FloorNum != FloorNum) continue;

            float d = GetReach(list[i].Tm.position.x, list[i].Size.x, ray);
            if (d < 0 || d > dist) continue;

            if (all) GunDamage(list[i], _slot);
            else if (d <= best)
            {
                best = d;
                target = list[i];
            }
        }

        // A person at the same or a closer distance replaces the zombie target. Only one person is
        // ever hit.
        UnitPlayer person = null;
        UnitPlayer[] people = GetTargetPeople();
        for (int i = 0; i < people.Length; i++)
        {
            if (people[i].FloorNum != FloorNum) continue;

            float d = GetReach(people[i].Tm.position.x, people[i].Size.x, ray);
            if (d >= 0 && d <= best)
            {
                best = d;
                person = people[i];
                target = null;
            }
        }

        if (target != null) GunDamage(target, _slot);
        if (person != null) person.Damage(GetPower(_slot), _dir);
    }

    //앞면에서 너비 _sizeX 인 상대의 가까운 면까지 (0 = 닿음), 뒤에 있으면 -1
    float GetReach(float _x, float _sizeX, int _ray)
    {
        // Example: self at x 0 with width 1, target at 2 with width 1, facing right gives 2 − 1 =
        // 1. Up to 0.1 behind counts as touching (0).
        float d = (_x - UnitPos.x) * _ray;
        return d < -0.1f ? -1 : Mathf.Max(0, d - (Size.x + _sizeX) * 0.5f);
    }

    //때릴 사람: Enemy 면 적 npc, All 이면 플레이어와 사람 npc
    UnitPlayer[] GetTargetPeople()
    {
        // Enemy selects enemy npcs, and any other tag selects Human npcs. All adds the player too.
        EnumList.NPCTYPE type = AttackTag == EnumList.NPCTYPE.Enemy ? EnumList.NPCTYPE.Enemy : EnumList.NPCTYPE.Human;
        List<UnitPlayer> list = new List<UnitPlayer>();
        for (int i = 0; i < Manager.Instance.GetNpcCount(type); i++) list.Add(Manager.Instance.GetNpc(type, i));
        if (AttackTag == EnumList.NPCTYPE.All) list.Add(Manager.Instance.sc_Player);
        return list.ToArray();
    }

    void GunDamage(UnitZombie _zombie, int _slot)
    {
        _zombie.Damage(UnitPos.x, GetPower(_slot), GunStun[_slot]);
    }

    int GetPower(int _slot)
    {
        // Random.Range on ints excludes the upper bound, so +1 makes max inclusive: 3..5 returns
        // 3, 4 or 5.
        return Random.Range(Power_Min[_slot], Power_Max[_slot] + 1);
    }

    //탄창 갈기
    void OnGunLoad(int _slot)
    {
        if (bGunLoad) return;

        // With no magazines left, only the empty icon is shown and the clip stays empty.
        if (CurrentMagazine <= 0)
        {
            if (isPlayer()) Manager.Instance.ShowIconBulletZero(Tm, Size.y);
            return;
        }

        bGunLoad = true;
        // The magazine is spent when the reload starts, not when it finishes.
        CurrentMagazine--;
        if (isPlayer())
        {
            Manager.Instance.Magazine_Update(MagazineCount, CurrentMagazine);
            Manager.Instance.ShowIconGunLoad(Tm, Size.y, 0, BulletCount[_slot], GunLoadTime);
        }
        MJ_StartCoroutine(IE_GunLoad(_slot));
    }

    IEnumerator IE_GunLoad(int _slot)
    {
        yield return new WaitForSeconds(GunLoadTime);
        bGunLoad = false;
        // Refills only this slot. The other gun's clip is unchanged.
        CurrentBulletCount[_slot] = BulletCount[_slot];
        if (isPlayer()) Manager.Instance.Bullet_Update(_slot, CurrentBulletCount[_slot]);
    }

    //총알 _percent % 채우기
    void AddBullet(float _percent)
    {
        for (int i = 0; i < BulletCount.Length; i++)
        {
            if (BulletCount[i] <= 0) continue;

            CurrentBulletCount[i] = Mathf.Min(BulletCount[i], CurrentBulletCount[i] + (int)Mathf.Ceil(BulletCount[i] * _percent * 0.01f));
            if (isPlayer()) Manager.Instance.Bullet_Update(i, CurrentBulletCount[i]);
        }
        if (isPlayer()) Sound.Instance.Play(Sound.SOUNDMENU.AddBullet);
    }

    protected void ShowAttackFx(EnumList.DIR _dir, string _name)
    {
        // The pooled effect name is "fx_gun" plus the gun number.
        GameObject go = PoolManager.Instance.Show_ObjectPool_Go("fx_gun" + _name, tm_AimPoint.position);
        go.transform.rotation = Info.GetRotationDir(_dir);
    }

    protected void ShowDamageFx(EnumList.DIR _dir)
    {
        GameObject go = PoolManager.Instance.Show_ObjectPool_Go("fx_damage01", Tm.position + new Vector3(0, Size.y * 0.5f, 0));
        go.transform.rotation = Info.GetRotationDir(_dir);
    }
    #endregion

    #region Hammer
    public void OnHammer()
    {
        BtnAttackSlot = -1;
        // Hammering needs the ground and a finished previous swing.
        if (!isGround() || bHammering) return;

        bHammering = true;
        MoveStop();
        OnStopCoroutine(co_Attack);
        bAttacking = true;
        // 0, 1 or 2 picks one of three swing animations.
        int num = Random.Range(0, 3);
        PlayAni(num == 0 ? EnumList.ANIMATIONLIST.hammer01 : (num == 1 ? EnumList.ANIMATIONLIST.hammer02 : EnumList.ANIMATIONLIST.hammer03));
        co_Attack = IE_AttackState(false, 0f, 0.3f);
        MJ_StartCoroutine(co_Attack);
        MJ_StartCoroutine(IE_Hammer());

        if (isPlayer())
        {
            Manager.Instance.ui_OnHammerTimer();
            Sound.Instance.Play(Sound.SOUNDMENU.HammerAttack);
        }
    }

    IEnumerator IE_Hammer()
    {
        // The hit lands 0.15 s into the swing, unless the unit died meanwhile. The rest of
        // HammerDelay follows; a delay of 1 means 0.85 s more, never below zero.
        yield return new WaitForSeconds(0.15f);
        if (MainState != EnumList.UNITACTION.death) HammerHit();
        yield return new WaitForSeconds(Mathf.Max(HammerDelay - 0.15f, 0));
        bHammering = false;
    }

    //앞 HammerReach 안의 좀비, 적 npc, 부술 수 있는 것
    void HammerHit()
    {
        // Hits every zombie and targeted person within HammerReach, not just the nearest one.
        int ray = Info.GetRaydirInt(Dir, false);
        UnitZombie[] list = Manager.Instance.ZombieList.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == null || !list[i].gameObject.activeSelf || !list[i].isLife() || list[i].FloorNum != FloorNum) continue;

            float d = GetReach(list[i].Tm.position.x, list[i].Size.x, ray);
            if (d < 0 || d > HammerReach) continue;

            HammerAttack(list[i], GetPower(2));
        }

        UnitPlayer[] people = GetTargetPeople();
        for (int i = 0; i < people.Length; i++)
        {
            float d = GetReach(people[i].Tm.position.x, people[i].Size.x, ray);
            if (people[i].FloorNum == FloorNum && d >= 0 && d <= HammerReach)
            {
                people[i].Damage(GetPower(2), Dir);
            }
        }

        // Scans the scene for LifeObj on every swing. Objects are measured from center x, without
        // widths, and with an extra 0.5 of reach.
        LifeObj[] objList = FindObjectsOfType<LifeObj>();
        for (int i = 0; i < objList.Length; i++)
        {
            float d = (objList[i].GetPosX() - UnitPos.x) * ray;
            if (objList[i].isOpen() || Info.GetFloorNum(objList[i].transform.position.y) != FloorNum) continue;
            if (d < -0.1f || d > HammerReach + 0.5f) continue;

            objList[i].Damage(HammerDoorPower);
        }
    }

    /// <summary>
    /// A zombie ready for finish mode is knocked back with OnFinishModeStart as a callback. One
    /// already in finish mode gets no knockback. Others are knocked back 3.
    /// </summary>
    public virtual void HammerAttack(UnitZombie _zombie, int _power)
    {
        _zombie.Damage(UnitPos.x, _power, HammerStun);
        if (_zombie.FinishMode_Check())
        {
            _zombie.OnDamageMove(UnitPos.x, 3, _zombie.OnFinishModeStart);
        }
        else if (!_zombie.isFinishMode())
        {
            _zombie.OnDamageMove(UnitPos.x, 3);
        }

        // Runs once per zombie hit, so one swing over several zombies heals or charges several
        // times.
        switch (HammerType)
        {
            case EnumList.HAMMERTYPE.Heal:
                Heal(HammerEtcPower);
                break;
            case EnumList.HAMMERTYPE.Bullet:
                // Adds 1 to 3 per hit. At Info.HammerGunLoadAmount it refills HammerEtcPower
                // percent (10 if zero) and resets, dropping any overshoot.
                HammerGunLoad += Random.Range(1, 4);
                if (HammerGunLoad >= Info.HammerGunLoadAmount)
                {
                    AddBullet(HammerEtcPower == 0 ? 10 : HammerEtcPower);
                    HammerGunLoad = 0;
                }
                if (isPlayer()) Manager.Instance.SetHammerGunLoad(HammerGunLoad);
                break;
        }
    }
    #endregion

    #region Item
    public void OnItem()
    {
        BtnAttackSlot = -1;
        if (!bItemReady || !isMoveState()) return;

        // The cooldown starts before the effect, even for item numbers with no case below.
        bItemReady = false;
        MJ_StartCoroutine(IE_ItemReady());
        if (isPlayer()) Manager.Instance.ui_OnItemTimer();

        Vector3 pos = UnitPos + new Vector3(0, Size.y * 0.5f, 0);
        switch ((EnumList.ITEM)ItemNum)
        {
            case EnumList.ITEM.LiFesteal:
                // Heals a percent of max HP; for example, Hp 100 with Power_Min 25 heals 25.
                Heal((int)Mathf.Ceil(Hp * Power_Min[3] * 0.01f));
                break;
            case EnumList.ITEM.Sniper:
                AddBullet(Power_Min[3]);
                break;
            case EnumList.ITEM.Bomb:
                // The bomb spawns at mid height and takes the facing and the power range.
                Item_Boom boom = PoolManager.Instance.Show_ObjectPool_Go("Item_Boom", pos).GetComponent<Item_Boom>();
                boom.ShowBoom(Dir, Power_Min[3], Power_Max[3], pos, true);
                break;
            case EnumList.ITEM.Die:
                Item_Mine mine = PoolManager.Instance.Show_ObjectPool_Go("Item_Mine", UnitPos).GetComponent<Item_Mine>();
                mine.ShowMine(Power_Min[3], Power_Max[3], ItemEtc, UnitPos);
                break;
        }
    }

    IEnumerator IE_ItemReady()
    {
        yield return new WaitForSeconds(ItemDelay);
        bItemReady = true;
    }

    //열쇠로 앞의 문 열기
    public void TriggerItemAction()
    {
        // Opens any closed door on this floor within HammerReach + 0.5 on either side, provided it
        // shows a trigger item and its key check passes.
        LifeObj[] objList = FindObjectsOfType<LifeObj>();
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].isOpen() || !objList[i].ShowTriggerItem) continue;
            if (Info.GetFloorNum(objList[i].transform.position.y) != FloorNum) continue;
            if (Mathf.Abs(objList[i].GetPosX() - UnitPos.x) > HammerReach + 0.5f) continue;

            if (objList[i].ItemKeyCheck()) objList[i].Open();
        }
    }
    #endregion

    #region Armor, Damage
    void run_Armor()
    {
        // Armor timers pause while dead or with no armor.
        if (MainState == EnumList.UNITACTION.death || ArmorType == EnumList.ARMORTYPE.None) return;

        ArmorTime += Time.deltaTime;
        // Only the branch matching ArmorType runs. Resetting to zero drops any time past the
        // threshold.
        if (ArmorType == EnumList.ARMORTYPE.AutoHeal && ArmorTime > Info.AutoHealTime)
        {
            ArmorTime = 0;
            Heal(AutoHeal);
        }
        else if (ArmorType == EnumList.ARMORTYPE.AutoReload && ArmorTime > Info.ArmorGunLoadTime)
        {
            ArmorTime = 0;
            // Converts the stat fraction to the percent AddBullet expects.
            AddBullet(AutoGunReloadValue * 100f);
        }
    }

    void Heal(int _n)
    {
        // Does nothing at full HP or for non-positive amounts. Otherwise it caps at Hp.
        if (MainState == EnumList.UNITACTION.death || _n <= 0 || CurrentHp >= Hp) return;

        CurrentHp = Mathf.Min(Hp, CurrentHp + _n);
        if (isPlayer())
        {
            Manager.Instance.Hp_Update(CurrentHp);
            Sound.Instance.Play(Sound.SOUNDMENU.Heal);
        }
    }

    //_targetDir: 밀려나는 방향
    public virtual void Damage(int _damage, EnumList.DIR _targetDir)
    {
        if (MainState == EnumList.UNITACTION.death) return;

        // For example, 12 damage with Def 5 removes 7. When Def is at least the damage, the hit
        // removes nothing but still triggers the player's HUD feedback.
        int result = _damage - Def;
        if (result < 0) result = 0;
        CurrentHp -= result;
        if (CurrentHp < 0) CurrentHp = 0;

        if (isPlayer())
        {
            Manager.Instance.Hp_Update(CurrentHp);
            Manager.Instance.ShowDamageBg();
            Manager.Instance.OnHpShake();
            Sound.Instance.Play(Sound.SOUNDMENU.Damage_Pc);
        }

        // Death skips the hit effect and the knockback.
        if (CurrentHp <= 0)
        {
            Death();
            return;
        }

        ShowDamageFx(_targetDir);
        // Knockback happens only on real damage, on the ground, with a horizontal direction. It
        // passes a point one unit on the side opposite _targetDir.
        if (result > 0 && isGround() && (_targetDir == EnumList.DIR.Left || _targetDir == EnumList.DIR.Right))
        {
            OnDamageMove(UnitPos.x - Info.GetRaydirInt(_targetDir, false), 1.5f);
        }
    }

    /// <summary>
    /// Bypasses Def and kills at once, unless already dead.
    /// </summary>
    public void DamageKill()
    {
        if (MainState == EnumList.UNITACTION.death) return;

        CurrentHp = 0;
        if (isPlayer()) Manager.Instance.Hp_Update(CurrentHp);
        Death();
    }

    protected override void Death()
    {
        base.Death();
        MoveStop();
        if (isPlayer()) Sound.Instance.Play(Sound.SOUNDMENU.Death_Pc);
        PlayAni(EnumList.ANIMATIONLIST.death01);
        co_Death = IE_Death();
        MJ_StartCoroutine(co_Death);
    }

    IEnumerator IE_Death()
    {
        // After 1.5 s, the player reports to the Manager, while any other unit is simply
        // deactivated.
        yield return new WaitForSeconds(1.5f);
        if (isPlayer())
        {
            Manager.Instance.YouDie();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
