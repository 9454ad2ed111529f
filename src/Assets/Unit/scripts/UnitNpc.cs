/*
 * Runs a computer-controlled unit each frame on top of the UnitPlayer base. Update first checks
 * the manager's NPC switch and the unit's distance from the player, which sets bUpdate. While the
 * unit is running or idle, it then probes ahead and below with raycasts to jump or stop, and scans
 * both sides for something to attack. Friendly units then follow the player or walk in MoveType;
 * enemies chase the nearest player or human on their floor. OnEnable and OnDisable keep the
 * manager's NPC lists in step with activation, and Damage refreshes a shared HP bar.
 */
using UnityEngine;
using System.Collections;

public class UnitNpc : UnitPlayer {
	private bool bUpdate;
	public bool bEnemy;
	public float Sight = 1.0f;													//	이동방향 체크하는 길이
	public EnumList.DIR MoveType = EnumList.DIR.Right;
	private bool bNpcInit;
	private bool bAttack = true;
	private bool bHammer = true;
	private bool bJump = true;
	private bool bClimb = true;
	private ui_HpBar sc_HpBar;
	public float StopDist = 5f;													//	이동멈추는범위 목표와 나 이기에 옆을따라가는것이 아닌.
	private float HpAmount = 0;
	private float RandomAttackDist = 1f;
	
	private float OldPosX = 0;

	private IEnumerator co_FIreDamage;

	//---------------------------------------------------------------------------
	protected override void Update() {
		if (!Manager.Instance.GetNpcActive()) 
			return;

		run_UpdateActive_Check();

		// bUpdate was just refreshed, so a unit that is too far ahead of the player skips
		// everything this frame, including base.Update.
		if (!bUpdate) 
			return;
			
		EnumList.UNITACTION npcFrontState = EnumList.UNITACTION.run;			//	앞에 벽이 있는지 체크 //	계단인지, 지형인지 구분후 계단이면 점프, 지형이면 멈추기

		// Front, footing and attack checks run only while running or idle; the climb check below
		// runs in every state.
		if (MainState == EnumList.UNITACTION.run || MainState == EnumList.UNITACTION.idle) {
			npcFrontState = run_NpcFront_Check();
	
			run_NpcJump_Check();			
	
			run_Attack();
		}
		run_NpcClimb_Check();
		
		// A blocked front skips movement entirely, but knockback and the base update still run.
		if (npcFrontState !=  EnumList.UNITACTION.stop) {
			if (!isAttack()) {
				if(bEnemy)
					EnemyMove();
				else
					NpcMove();
			} else {
				MoveStop();
			}
		}
		run_DamageMove();
		base.Update();		
	}
	/// <summary>
	/// Returns what Move reports, or 0 when stopped. In Follow mode the unit keeps moving while
	/// jumping or falling even when close, so it never halts mid-air.
	/// </summary>
	private float NpcMove() {
		float _moveDist = 0;

		if (MoveType == EnumList.DIR.Follow) {																	//	플레이어따라 이동 (NPC 이동타입) 
			float dist = Info.Distance(Manager.Instance.GetPlayerPosX(), Tm.position.x);
			if (dist > 1.0f || MainState == EnumList.UNITACTION.jump || MainState == EnumList.UNITACTION.fall ) {
				_moveDist = Move( Manager.Instance.GetPlayerPosX() > Tm.position.x ? EnumList.DIR.Right : EnumList.DIR.Left  );
			} else {
				MoveStop();
			}
		} else {
			_moveDist = Move(MoveType);
		}
		return _moveDist;
	}
	/// <summary>
	/// Prefers the player when they share a floor, then lets any same-floor Human NPC that is
	/// nearer take over. For example, with self at x=10, the player at x=14 and a human at x=8, the
	/// target is 8 and the unit moves Left.
	/// </summary>
	private float EnemyMove () {
		float _moveDist = 0;
		float _moveTarget = 0;
		bool _findTarget = false;
		
		if (Manager.Instance.GetPlayerFloorNum() == FloorNum) {													//	플레이어찾기
			_moveTarget = Manager.Instance.GetPlayerPosX();
			_findTarget = true;
		} else {
			// This value is only a placeholder; with _findTarget false, the first same-floor human
			// overwrites it.
			_moveTarget = 0;
		}
		EnumList.NPCTYPE _npcType = EnumList.NPCTYPE.Human;
		int _npcCount = Manager.Instance.GetNpcCount(_npcType);
		for (int i=0;i<_npcCount;i++) {
			if (Manager.Instance.GetNpcFloorNum(_npcType, i) == FloorNum) {
				if (!_findTarget) {
					_moveTarget = Manager.Instance.GetNpcPosX(_npcType,i);
					_findTarget = true;
				} else if (Mathf.Abs(Tm.position.x - Manager.Instance.GetNpcPosX(_npcType, i)) < Mathf.Abs(Tm.position.x - _moveTarget) ) {
					_moveTarget = Manager.Instance.GetNpcPosX(_npcType,i);
					_findTarget = true;
				}
			}
		}
		if (_findTarget) {
			// Within 0.5 of the target the unit stops instead of jittering across it.
			if (Info.Distance( _moveTarget, Tm.position.x) < 0.5) 
				MoveStop();
			else {
				if (_moveTarget > Tm.position.x) {															//	타겟이 오른쪽 
					_moveDist = Move(EnumList.DIR.Right);
				} else {																					//	타겟이 왼쪽
					_moveDist = Move(EnumList.DIR.Left);
				}
			}
		} else {
			// With no target on this floor, DIR.None stands still; any other MoveType patrols in
			// that direction.
			if (MoveType == EnumList.DIR.None) 
				MoveStop();
			else 
				_moveDist = Move(MoveType);
		}
		return _moveDist;
	}
	//===========================================================================
	private void OnEnable() {															//	오브젝트 활성화시 
		if (Manager.instance_ == null) return;
		
		// Enemies register as Enemy and may hit all types; humans register as Human and hit only
		// enemies.
		if (bEnemy) {
			Manager.Instance.AddNpc(EnumList.NPCTYPE.Enemy, this);
			SetAttackTag(EnumList.NPCTYPE.All);
		} else {
			Manager.Instance.AddNpc(EnumList.NPCTYPE.Human, this);
			SetAttackTag(EnumList.NPCTYPE.Enemy);
		}
		// Rerolled on every enable, so the ranged trigger distance in run_Attack falls between 1.6
		// and 2.5.
		RandomAttackDist = Random.Range(0.1f, 1f);															//	약간 떨어진곳에서 사용하도록 함.
		
		if (!bNpcInit) {																					//	처음 인스턴트 생성후에만 조정가능하도록
			bNpcInit = true;																				//	> 복사가 되어도 초기값을 그대로 유지하도록
			
			ItemAttach _itemAttach = GetComponent<ItemAttach>();
			_itemAttach.Init(0, 2, 1, 1);
			_itemAttach.SetDummyGunEquip(EnumList.EQUIPWEAPON.Gun_0, 2);
		}
		// Stops any fire-damage chain stored from an earlier activation before the unit is reset.
		OnStopCoroutine(co_FIreDamage);
	
		SetUnitPos(Tm.position);
		Init();																//	기본 능력치 초기화 >
	}
	private void OnDisable() {															//	npc 사망이 아닌 ai끄기 용
		// Deactivation by run_UpdateActive_Check lands here, removing the unit from the manager's
		// lists.
		if (Manager.instance_ != null) {
			if(bEnemy)
				Manager.Instance.DelNpc(EnumList.NPCTYPE.Enemy, this);
			else
				Manager.Instance.DelNpc(EnumList.NPCTYPE.Human, this);
		}
	}
	public override void Damage(int _damage, EnumList.DIR _targetDir) {
		if (!bUpdate) 														//	npc의 Nav, 이동 등이 꺼져있는분들은 공격못하도록
			return;
		if (MainState ==EnumList.UNITACTION.death)
			return;

		// Armour is subtracted flat and clamped at zero, so 12 damage against Def 5 costs 7 HP. A
		// hit not above Def still refreshes the bar and plays the hit effect.
		int _damageResult = _damage - Def;
		if (_damageResult < 0)
			_damageResult = 0;

		CurrentHp -= _damageResult;
		ui_HpUpdate();
		if (CurrentHp <= 0) {	
			Death();
		} else {
			ShowDamageFx(_targetDir);
		}
	}
	//---------------------------------------------------------------------------
	private EnumList.UNITACTION run_NpcFront_Check() {
		// Casts two 0.4-long rays along the facing direction against background layers. A
		// non-CLIMB hit on the first ray stops the unit and returns stop, which makes Update skip
		// movement.
		int _dir = Info.GetRaydirInt(Dir, false);											//	이동 방향
		float _distance = 0.4f;
		Vector3 _pos = GetFrontRayPos(Dir, 4);		//	뒤가 지형이라서 점프후 앞으로 가며 다시 점프하므로 기준 조절 필요
		if (Physics.Raycast(_pos, new Vector3(_dir, 0, 0), out RayHit, _distance, Info.CollType_Bg)) {		//	이동하는 경로 		 
			if (bClimb && RayHit.transform.CompareTag("CLIMB")) {														//	계단이나 사다리일경우 점프하기
				OnJump(Dir);
			} else {																						//	계단이 아닌 지형벽등일경우 멈추기
				MoveStop();						//	가려는 방향이 막혀 있음 > 멈춤 > return EnumList.NPCSTATE.stop
				return EnumList.UNITACTION.stop;
			}
		}

		// A wall at this height triggers a jump whatever bJump or bClimb say; it is still checked
		// after a CLIMB jump above.
		_pos = GetFrontRayPos(Dir, 1);			//	몸통 높이
		if (Physics.Raycast(_pos, new Vector3(_dir, 0, 0), out RayHit, _distance, Info.CollType_Bg)) {		//	이동하는 경로 	
			OnJump(Dir);
		}

		return EnumList.UNITACTION.run;
	}
	private void run_NpcClimb_Check() {
		if ( MainState != EnumList.UNITACTION.climb_ing)																//	계단타고 올라가는 상태중일때만
			return;

		// Re-jumps every frame while climbing to keep the unit moving up.
		OnJump(Dir);
	}
	private void run_NpcJump_Check() {
		// The footing probe runs only on frames where x changed, so a standing unit casts nothing.
		if (OldPosX == Tm.position.x)																		//	이전프레임 발 아래 지형과 현재 발밑 지형이 다르다면
			return;

		OldPosX = Tm.position.x;
			

		int _dir = Info.GetRaydirInt(Dir, false);											//	이동 방향
		float _distance = 0.3f;
		Vector3 _pos = Tm.position;
		_pos.x += 0.2f * Info.GetRaydirInt(Dir, false);		
		_pos.y += 0.1f;

	
		// The ray starts 0.2 ahead and 0.1 up and reaches 0.3 down. From feet at y=1 it ends at
		// y=0.8, so ground more than 0.2 below counts as a drop.
		if (Physics.Raycast(_pos, new Vector3(0,-1,0), out RayHit, _distance, Info.CollType_Bg)) {			
		} else {
			if (bJump) {
				OnJump(Dir);																	//			어차피 떨어질(발밑에 바닥이 없는경우) 미리 점프시켜서 지형 내려가는것과 상관 없도록
			} else {
				MoveStop();
			}
		}
	}
	//---------------------------------------------------------------------------
	private void run_Attack() {
		int[] _dirArr = new int[2] {-1,1};
		// Gun slot 0 is forced to gun 2 on every scan, so the ray length and NpcAttack both use
		// that gun.
		GunNum[0] = 2;
		float _rayDist =Stat.GetGunDist(GunNum[0], EnumList.DIR.Right);			//	임시 방편 contain때문에
	
		float _minDistance = 10;
		EnumList.UNITTYPE _unitType = EnumList.UNITTYPE.Zombie;
		EnumList.DIR _targetDir = EnumList.DIR.Left;

		Vector3 _pos = GetFrontRayPos(Dir, 2);			//	몸통 높이
		for (int i=0;i<_dirArr.Length;i++) {
			// Without a layer mask, the first collider in the way is what gets tested; any
			// untagged object hides an Enemy behind it.
			if (Physics.Raycast(_pos, new Vector3(_dirArr[i], 0, 0), out RayHit, _rayDist)) {		//	이동하는 경로 
				if (RayHit.transform.CompareTag("Enemy")) {
					float _dist = Mathf.Abs(RayHit.transform.position.x - Tm.position.x);
					if (_dist < _minDistance) {
						if (RayHit.transform.position.x > Tm.position.x) {
							_targetDir =  EnumList.DIR.Right;
						} else {
							_targetDir =  EnumList.DIR.Left;
						}
						
						_minDistance = _dist;
						_unitType = EnumList.UNITTYPE.Zombie;
					}
				}
			}
			// Only enemy units look for Human targets, on the IgnoreRay layer set; a nearer human
			// overrides a zombie target.
			if (bEnemy && Physics.Raycast(_pos, new Vector3(_dirArr[i], 0, 0), out RayHit, _rayDist, Info.CollType_IgnoreRay)) {		//	이동하는 경로 
				if (RayHit.transform.CompareTag("Human")) {
					float _dist = Mathf.Abs(RayHit.transform.position.x - Tm.position.x);
					if (_dist < _minDistance) {
						if (RayHit.transform.position.x > Tm.position.x) {
							_targetDir =  EnumList.DIR.Right;
						} else {
							_targetDir =  EnumList.DIR.Left;
						}
						_minDistance = _dist;
						_unitType = EnumList.UNITTYPE.Player;
					}
				}
			}
		}
		// _minDistance starts at 10, so without a hit nothing fires. Melee wins under 0.4;
		// otherwise zombie targets use the base Attack and humans use NpcAttack facing the target.
		if (bHammer && _minDistance < 0.4f) {												//	근접 공격
			OnHammer();
		} else if (bAttack && _minDistance <1.5f + RandomAttackDist) {									//	공격중이 아닐때 	//	Npc 무기에 사거리 보정치 추가
			if (_unitType == EnumList.UNITTYPE.Zombie) {
				Attack(0, EnumList.DIR.None);
			} else {
				NpcAttack( _targetDir );
			}
		}		
	}
	public void NpcAttack(EnumList.DIR _dir) {	//	field id 등을 고려하여	//	player, unitplayer, npc 등에서 각각 처리
		// Attacks start only from ground movement states and not while an attack is already
		// running. Any earlier attack coroutine is cancelled first.
		if (MainState == EnumList.UNITACTION.none || 
			MainState == EnumList.UNITACTION.idle ||
			MainState == EnumList.UNITACTION.run ||
			MainState == EnumList.UNITACTION.walk)
		{																							//	공격 할수있는 상태일때만
			if (isAttack()) return;
			if (co_Attack != null) OnStopCoroutine(co_Attack);										//	>
			bool _aim = false;
			EnumList.DIR _dirTemp = _dir;
			// When idle, the fire effect always uses Right and the body is rotated toward the
			// target instead of playing the back-attack animation.
			if (MainState == EnumList.UNITACTION.idle) {
				SetAttackState(true, 0);
				ShowAttackFx(EnumList.DIR.Right, GunNum[0] + "_idle");	//	>각 무기별 발사 이펙트
				sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle_attack01 , 0, 0);
				Tm.rotation = Info.GetRotationDir(_dirTemp);
			} else {
				SetAttackState(true, 1);
				ShowAttackFx(_dirTemp, GunNum[0].ToString() );	//	>각 무기별 발사 이펙트
		
				if (_dirTemp == EnumList.DIR.Right) {
					sc_UnitAnimation.PlayAttack("attack01");
				} else {
					sc_UnitAnimation.PlayAttack("attackback01");
				}
			}
			// Only guns 0 and 2 deal hitscan damage here.
			switch(GunNum[0]) {
			case 0:
			case 2:	
				OneHit(true, 1, _dirTemp, 0, GunNum[0]);
				break;
			}
			// The handle is kept in co_Attack so the next attack can stop it first.
			co_Attack = IE_AttackState(false, 0f, GunDelay[0]);
			MJ_StartCoroutine(co_Attack);
		}
	}
	/// <summary>
	/// Only the first collider the ray meets counts, and only a Human tag deals damage: a UnitNpc
	/// is damaged directly, anything else through the manager. The hit direction passed on is the
	/// unit's own Dir, not _dir.
	/// </summary>
	public void OneHit(bool _findEnemy, int _zombieCount, EnumList.DIR _dir, int _weaponBtnNum, int _gunNum) {
		int _dirInt = Info.GetRaydirInt(_dir, false);
		Vector3 _posTemp = Tm.position;
		_posTemp.y = tm_AimPoint.position.y;
		float _distance = Stat.GetGunDist(_gunNum, _dir);
		if (_findEnemy && gameObject.activeSelf && Physics.Raycast(_posTemp, new Vector3(_dirInt, 0, 0), out RayHit, _distance, Info.CollType_IgnoreRay)) {
			// Random.Range with ints excludes the max, hence the +1; a min of 3 and max of 5 gives
			// 3, 4 or 5.
			int _power = Random.Range(Power_Min[0], Power_Max[0] + 1);  	
			if (RayHit.transform.CompareTag("Human")) {
				if (RayHit.transform.GetComponent<UnitNpc>() != null) {
					RayHit.transform.GetComponent<UnitNpc>().Damage(_power, Dir);
				} else {
					Manager.Instance.Damage(_power, Dir);
				}
			}
		}
		if (Physics.Raycast(_posTemp, new Vector3(_dirInt, 0, 0), out RayHit, 2.5f)) {				//	총기류 공격길 이
		};
	}
	//---------------------------------------------------------------------------
	private void run_UpdateActive_Check() {
		float _playerPosX = Manager.Instance.GetPlayerPosX();			
		// With the player at x=10 and StopDist 5, units left of x=15 run and those further right
		// freeze.
		if (_playerPosX + StopDist > Tm.position.x) {								//	플레이어가 타겟보다 뒤에 서있을경우 (스테이지 클리어후에만)
			bUpdate = true;
			// Falling more than ZombieHideDist behind the player deactivates the unit, which fires
			// OnDisable.
			if (Tm.position.x + Info.ZombieHideDist < _playerPosX) {						//	플레이어와 거리차이가 클경우 꺼서 좀비 처치시 화면 
				gameObject.SetActive(false);
			}
		} else {
			bUpdate = false;															//	npc들 멈추기
		}
	}
	//---------------------------------------------------------------------------
	public void SetNpcState(bool _attack, bool _hammer, bool _jump, bool _climb) {
		// These flags gate the hammer, ranged attack, footing jump and CLIMB jump checks.
		bAttack = _attack;
		bHammer = _hammer;
		bJump = _jump;
		bClimb = _climb;
	}
	//---------------------------------------------------------------------------
	public override void SetArmorStat(int _armorNum, float[] _stat) {
		Hp = (int)_stat[0];
		Def = (int)_stat[1];
		AutoHeal = (int)_stat[2];
		// Setting armour also refills HP to the new maximum.
		CurrentHp = Hp;
		// HpAmount is the reciprocal of max HP, so HpAmount * CurrentHp is the bar fraction: with
		// Hp 200 at 150 HP, that gives 0.005 * 150 = 0.75.
		HpAmount = 1f / ((int)_stat[0]);	//	(float)
	}
	protected void ui_HpUpdate() {												//	hp 업데이트
		// Units more than 3 away from the player don't update or claim a bar.
		if (Info.Distance(Manager.Instance.GetPlayerPosX(), Tm.position.x) > 3f)
			return;

		if (sc_HpBar == null) {	
			// The bar is claimed lazily on the first nearby hit; a negative index means none is
			// free, and the claim is retried on the next hit.
			int _num = HpList.Instance.NpcHpInit(Tm, Size.y + 0.1f);
			if (_num >= 0) {
				sc_HpBar = HpList.Instance.GetNpcHpBar(_num);
			}
		}
		if (sc_HpBar != null) {
			sc_HpBar.HpUpdate(Tm, Size.y + 0.1f, HpAmount * CurrentHp);
		}
	}
	public void OnFireDamage(int _power, float _delay) {
		// Each link overwrites the stored handle, so OnEnable can always stop the latest one.
		co_FIreDamage = IE_FireDamage(_power, _delay);
		MJ_StartCoroutine(co_FIreDamage);
	}
	private IEnumerator IE_FireDamage(int _power, float _delay) {
		yield return new WaitForSeconds(_delay);
		if (gameObject.activeSelf) {
			Damage(_power, Dir);
			GameObject go = PoolManager.Instance.Show_ObjectPool_Go("fx_FireDamage_01", Tm.position);
			go.SetActive(true);
			go.transform.parent = Tm;
			Info.TransformLocalReset(go.transform);
			// The burn re-arms itself every _delay until HP reaches zero or the object is
			// inactive; Damage ignores hits while bUpdate is false, but the chain continues.
			if (CurrentHp > 0) {
				OnFireDamage(_power, _delay);	
			}
		}
	}
}
