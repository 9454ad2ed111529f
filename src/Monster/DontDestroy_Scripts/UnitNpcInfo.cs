/*
 * Pushes stats into the UnitNpc on the same object each time it is enabled. SetInfo loads a
 * UnitInfo asset and scales its power by stage level, applies each StrongList modifier in order,
 * and SetStat then passes the toggles and stat arrays to UnitNpc.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitNpcInfo : MonoBehaviour {
	private UnitNpc sc_UnitNpc;
#region public
	public bool Attack;
	public bool Hammer;
	public bool Jump;
	public bool Climb;
	public int[] EquipItem;
	public List<EnumList.ZOMBIETYPE> StrongList = new List<EnumList.ZOMBIETYPE>();					//	생성시 추가됨.
#endregion
	
#region private
	float[] GunStat = new float[5];
	float[] HammerStat = new float[5];
	/// <summary>
	/// Index 0 becomes Hp, 1 Def and 2 AutoHeal in UnitNpc.SetArmorStat; index 2 is never written,
	/// so it stays 0.
	/// </summary>
	float[] ArmorStat = new float[5];
#endregion

#region Update() and Init()
	private void OnEnable() {
		if (sc_UnitNpc == null)
			sc_UnitNpc = GetComponent<UnitNpc>();
		SetStat();
	}
	private void Update () {

	}
	
	public void SetStat() {
		SetInfo();
		
		sc_UnitNpc.SetNpcState(Attack, Hammer, Jump, Climb);
		// EquipItem needs at least one element.
		sc_UnitNpc.SetGunStat(0, EquipItem[0], GunStat);
		sc_UnitNpc.SetHammerStat(0, HammerStat);
		sc_UnitNpc.SetArmorStat(0, ArmorStat);

	}
#endregion

#region Funciton

	private void SetInfo() {
		int _stageLv = Manager.Instance.GetStageLv();
		// Half the stage number, truncated: stage 5 reads row 2 of info.Power.
		int _stage = (int)(Manager.Instance.GetCurrentStageNum() * 0.5f);

		UnitInfo info = Resources.Load("Info/Zombie_Easy") as UnitInfo;
		// If the asset is missing, the arrays keep their previous values, and SetStat still pushes
		// them.
		if (info == null) return;		//	check
		
		GunStat[0] = Info.GetZombieLvPower(_stageLv, (int)info.Power[_stage].x);
		GunStat[1] = Info.GetZombieLvPower(_stageLv, (int)info.Power[_stage].y);
		GunStat[2] = 0.3f;
		GunStat[3] = 200;
		GunStat[4] = 0.1f;
		
		HammerStat[0] = Info.GetZombieLvPower(_stageLv, (int)info.Power[_stage].x);
		HammerStat[1] = Info.GetZombieLvPower(_stageLv, (int)info.Power[_stage].y);
		
		// Max HP is twenty times the scaled upper power value, and Def is 0.
		ArmorStat[0] = Info.GetZombieLvPower(_stageLv, (int)info.Power[_stage].y) * 20;
		ArmorStat[1] = 0;
	
		Strong_Init();

	}
	private void Strong_Init() {
		for (int i = 0; i < StrongList.Count; i++) {
			SetStrong(StrongList[i]);
		}
	}
	private void Power_Add(int _value) {
		GunStat[0] += _value;
		GunStat[1] += _value;
		HammerStat[0] += _value;
		HammerStat[1] += _value;
	}
	private void SetStrong(EnumList.ZOMBIETYPE _type) {
		
		switch(_type) {
		case EnumList.ZOMBIETYPE.Hp_0_1:
		case EnumList.ZOMBIETYPE.Hp_1_0:
			ArmorStat[0] = ArmorStat[0] * 1f;
			break;
		case EnumList.ZOMBIETYPE.Hp_1_5:
			ArmorStat[0] = (int)(ArmorStat[0] * 1.5f);
			break;
		case EnumList.ZOMBIETYPE.Hp_2_0:
			ArmorStat[0] = (int)(ArmorStat[0] * 2f);
			break;
		case EnumList.ZOMBIETYPE.Hp_3_0:	
			ArmorStat[0] = (int)(ArmorStat[0] * 3f);
			break;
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
		}
	}		
#endregion
}
