/*
 * Drives a preview player that repeats one equipment action against dummy zombies. ActionType
 * picks the mode, hides earlier icons and text, and makes sure the manager reference is found.
 * Update then sends each frame to the gun, armor or hammer routine. Each routine adds
 * Time.deltaTime to a timer and acts once its delay passes, showing icons and text through
 * up_Manager. Bullets refill when empty and the hammer gauge starts over, so the preview keeps
 * repeating.
 */
using UnityEngine;

public class DummyPlayer : UnitPlayer {
	/// <summary>
	/// Current mode; with Item or None, Update does nothing.
	/// </summary>
	EnumList.EQUIPWEAPON ActionNum = EnumList.EQUIPWEAPON.None;
	/// <summary>
	/// Timer shared by the gun and hammer loops; ActionType does not reset it, so the elapsed time
	/// carries over when the mode changes.
	/// </summary>
	float AttackLoop_Time = 0.0f;
	int WeaponNum = 0;

	/// <summary>
	/// Preview-only gauge for bullet-type hammers; it grows by 1 to 3 per swing and resets once it
	/// reaches Info.HammerGunLoadAmount.
	/// </summary>
	int DummyHammerGunLoadAmount = 0;
	float ArmorTime = 0.0f;

	up_Manager sc_up_Manager = null;

	void Start()
	{
		base.Start ();
		sc_UnitAnimation.Play(EnumList.ANIMATIONLIST.idle);
		run_Zombie_PlayerPosCheck();
	}

	void FindManager()
	{
		if(sc_up_Manager == null)
		{
			sc_up_Manager = FindObjectOfType<up_Manager>();
		}
	}

		// Update is called once per frame
	void Update() 
	{
		switch(ActionNum)
		{
		case EnumList.EQUIPWEAPON.Gun_0:
		case EnumList.EQUIPWEAPON.Gun_1:
			run_Attack();
			break;
		case EnumList.EQUIPWEAPON.Armor:
			run_ArmorEtc();
			break;
		case EnumList.EQUIPWEAPON.Hammer:
			run_Hammer();
			break;
		case EnumList.EQUIPWEAPON.Item:
			break;
		case EnumList.EQUIPWEAPON.None:
			break;
		}
	}

	public void ActionType(EnumList.EQUIPWEAPON _type)
	{
		// The run_ routines use sc_up_Manager without looking it up, so ActionType must set it
		// before Update reaches them.
		FindManager();
		sc_up_Manager.sc_IconList.HideIconGunLoad();
		sc_up_Manager.sc_up_DamagePlotter.HidePlotter();

		ActionNum = _type;
		if(_type == EnumList.EQUIPWEAPON.Gun_0 || _type == EnumList.EQUIPWEAPON.Gun_1)
		{
			sc_up_Manager.sc_IconList.SetHammerGunLoad_Init(false);
		}
		else if(_type == EnumList.EQUIPWEAPON.Hammer)
		{
			// Resets the inherited bHammering flag before the hammer loop starts calling OnHammer.
			bHammering = false;

			sc_up_Manager.sc_IconList.SetHammerGunLoad_Init(true);
		}
		else if(_type == EnumList.EQUIPWEAPON.Armor)
		{
			ArmorTime = 0.0f;
		}
	}

	public void SetWeaponNum(int _weaponNum)
	{
		WeaponNum = _weaponNum;
	}

	void run_Attack()
	{
		AttackLoop_Time += Time.deltaTime;
		sc_up_Manager.sc_IconList.ShowIconBulletCount(Tm, Size.y, CurrentBulletCount [0], BulletCount[0]);
		// Fires once per GunDelay[0] seconds: with a 0.5 delay at 60 fps the timer passes it after
		// about 31 frames, then restarts at zero and drops the overshoot.
		if (AttackLoop_Time > GunDelay[0]) {
			AttackLoop_Time = 0.0f;
			Attack(WeaponNum, EnumList.DIR.None);

			// Refills slot 0 once its count is zero or less, so the preview gun never stops
			// firing.
			if(CurrentBulletCount[0] <= 0)
			{
				CurrentBulletCount[0] = BulletCount[0];
			}				
		}
	}

	void run_ArmorEtc()
	{
		ArmorTime += Time.deltaTime;
		string ShowText = string.Empty;
		switch(ArmorType)
		{
		case EnumList.ARMORTYPE.AutoHeal:
			// Counts down to the next heal; N1 keeps one decimal, so 5 minus 1.23 shows 3.8.
			ShowText = (Info.AutoHealTime - ArmorTime).ToString("N1");
			sc_up_Manager.sc_up_DamagePlotter.ShowTime(ShowText, Tm, Size.y);

			if(ArmorTime > Info.AutoHealTime)
			{
				PoolManager.Instance.Show_ObjectPool("fx_Heal01", Tm.position);
				ArmorTime = 0.0f;

				sc_up_Manager.sc_up_DamagePlotter.ShowInfo(up_DamagePlotter.IMGTYPE.Heal, "+" + AutoHeal, Tm, Size.y);
			}
			break;
		case EnumList.ARMORTYPE.AutoReload:
			ShowText = (Info.ArmorGunLoadTime - ArmorTime).ToString("N1");
			sc_up_Manager.sc_up_DamagePlotter.ShowTime(ShowText, Tm, Size.y);

			if(ArmorTime > Info.ArmorGunLoadTime)
			{
				ArmorTime = 0.0f;
				// The reload fraction is shown as a percentage, so 0.25 shows +25%.
				sc_up_Manager.sc_up_DamagePlotter.ShowInfo(up_DamagePlotter.IMGTYPE.Bullet, "+" + AutoGunReloadValue * 100.0f + "%", Tm, Size.y);
			}
			break;
		}
	}

	void run_Hammer()
	{
		AttackLoop_Time += Time.deltaTime;
		// Adds 0.2 seconds to HammerDelay between swings, so a 1.0 delay swings about every 1.2
		// seconds.
		if (AttackLoop_Time > HammerDelay + 0.2f) {
			AttackLoop_Time = 0.0f;
			OnHammer();

			switch(HammerType)
			{
			case EnumList.HAMMERTYPE.Heal:
				sc_up_Manager.sc_up_DamagePlotter.ShowInfo(up_DamagePlotter.IMGTYPE.Heal, "+" + HammerEtcPower, Tm, Size.y);
				break;
			case EnumList.HAMMERTYPE.Bullet:
				// The integer form of Random.Range excludes its upper bound, so each swing adds 1,
				// 2 or 3.
				DummyHammerGunLoadAmount += Random.Range(1, 4);
				sc_up_Manager.sc_IconList.ShowIconBulletCount(Tm, Size.y, CurrentBulletCount[0], BulletCount[0]);
				sc_up_Manager.sc_IconList.SetHammerGunLoad(DummyHammerGunLoadAmount);
				Debug.Log(DummyHammerGunLoadAmount);
				if(DummyHammerGunLoadAmount >= Info.HammerGunLoadAmount)
				{
					// A HammerEtcPower of zero still shows 10%.
					sc_up_Manager.sc_up_DamagePlotter.ShowInfo(up_DamagePlotter.IMGTYPE.Bullet, HammerEtcPower == 0 ? "10%" : HammerEtcPower + "%", Tm, Size.y);
					DummyHammerGunLoadAmount = 0;
				}
				break;
			}
		}
	}

	public override void HammerAttack(UnitZombie _zombie, int _power)
	{
		// Applies damage and stun, then knocks the zombie back. The knockback starts finish mode
		// when the zombie qualifies and is skipped while finish mode is already running. Hit and
		// stun effects spawn only while the zombie is alive.
		if(_zombie != null)
		{
			_zombie.Damage(UnitPos.x, _power, HammerStun);
			if(_zombie.FinishMode_Check())
			{
				_zombie.OnDamageMove(UnitPos.x, 3, _zombie.OnFinishModeStart);
			}
			else if(!_zombie.isFinishMode())
			{
				_zombie.OnDamageMove(UnitPos.x, 3);
			}

			if(_zombie.isLife())
			{
				GameObject fx = PoolManager.Instance.Show_ObjectPool_Go("fx_damage01", _zombie.Tm.position);	
				// The damage effect turns to face left only when the zombie stands to the player's
				// right.
				if(Tm.position.x < _zombie.Tm.position.x)
				{
					fx.transform.localRotation = Info.GetRotationDir(EnumList.DIR.Left);
				}
			}

			if(_zombie.isLife() && _zombie.Tm_StunPos != null)
			{
				PoolManager.Instance.Show_ObjectPool_Link("fx_stun01", _zombie.Tm_StunPos);
			}
		}
	}
}
