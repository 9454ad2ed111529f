public class EnumList
{
	// names are the animation state names (UnitAnimation plays _ani.ToString())
	public enum ANIMATIONLIST
	{
		baseAni,
		idle,
		runLoop,
		damage,
		death01,
		event0,
		idle_attack01,
		idle_hammer01,
		hammer01,
		hammer02,
		hammer03,
		climb_start01,
		climb_ing01,
		climb_up01,
		finish01_start,
	}

	public enum ARMORTYPE
	{
		None,
		AutoHeal,
		AutoReload,
	}

	// upgrade slot: ItemData[type + 2] (inventory "lv/exp/add0/add1/..")
	public enum ARMORUPGREAD
	{
		HP,
		Def,
	}

	// index into Vector3 (BoxCollider.size[(int)X])
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	public enum AXISTYPE
	{
		World,
		Local,
	}

	// index into InGameInfo.BaseInfo[10], saved as "a/b/c/..." in BaseInfo.dat
	public enum BASEINFOTYPE
	{
		Current_0_Stage,
		Max_0_Stage,
		Current_1_Stage,
		Max_1_Stage,
		Money_0,
		Money_1,
		CashCount,
		StageLv_0,
		CtNum_0,
		AllStageLv,
	}

	public enum BTNLIST
	{
		btn_MoveLeft,
		btn_MoveRight,
		btn_Jump,
		btn_Attack,
		btn_Hammer,
		btn_Push,
		TriggetItem_Key,
	}

	public enum CAMERACTL
	{
		Start,
		Stop,
	}

	public enum CAMERASHAKE
	{
		weak,
		middle,
		strong,
		verystrong,
	}

	public enum DIR
	{
		None,
		Left,
		Right,
		Up,
		Down,
		Follow,
	}

	// index of the 5 equip slots (ChrN_itemEquipInfo[5]); slot = inventory type
	public enum EQUIPWEAPON
	{
		Gun_0,
		Gun_1,
		Armor,
		Hammer,
		Item,
		None,
	}

	public enum EVENTLIST
	{
		None,
		StageComplete,
		ItemKey_Heal,
		ItemKey_Electric,
		ItemKey_Key,
		CashBox,
		NpcOn,
		NpcOff,
	}

	// Ready first: Trigger_Tuto's State keeps its default and waits in Ready
	public enum EVENTSTATE
	{
		Ready,
		Start,
		Play,
		Hit,
		End,
	}

	public enum EVENTTRIGGER
	{
		Start,
		Relative,
	}

	public enum FOLLOWTYPE
	{
		Pos,
		Target,
		UiPos,
	}

	public enum GUNUPGREAD
	{
		Power,
		BulletMax,
	}

	public enum HAMMERTYPE
	{
		None,
		Heal,
		Bullet,
	}

	public enum HAMMERUPGREAD
	{
		Power,
		DoorDamage,
	}

	// item number (Stat.GetItemPower: 0,1 percent, 2 min~max)
	public enum ITEM
	{
		LiFesteal,
		Sniper,
		Bomb,
		Die,
	}

	public enum ITEMLIST
	{
		BigSiren,
	}

	public enum ITEMUPGREAD
	{
		Power,
		Pass,
	}

	// set in the inspector; no value is read by the code
	public enum LIFEOBJTYPE
	{
	}

	public enum MAPSELECTSTATE
	{
		Idle,
		Start,
		End,
	}

	public enum MENU
	{
		Loading,
		Map,
		Cutscene,
		Gacha,
		Upgread,
		GamePlay,
		StageComplete,
		YouDie,
	}

	// loops "for a < 2" walk Human and Enemy
	public enum NPCTYPE
	{
		Human,
		Enemy,
		All,
	}

	public enum SPEECHBUBBLETYPE
	{
		Think,
		Talk,
		Angry,
	}

	// index of the bubble image (SpeechBubble.go_Img)
	public enum TALK
	{
		Help,
		Smile,
		Arrow_Left,
	}

	// index into the item key counts (InGameInfo.ItemKeyList[5]) and key icons
	public enum TRIGGERITEMKEY
	{
		Heal,
		Electric,
		Key,
	}

	// index of the flag in TutoInfo0 ("0/1/0/..", indexes 10+ go to TutoInfo1)
	public enum TUTOLIST
	{
		StageSelect0,
		StageSelect1,
		Upgread_Start,
		Upgread_End,
		Unlock,
		CashBox,
		Reset,
		Review,
	}

	public enum UNITACTION
	{
		none,
		idle,
		walk,
		run,
		jump,
		fall,
		climb_ing,
		dangle,
		push,
		stop,
		damageMove,
		damageMoveFall,
		death,
		OrderMove,
	}

	public enum UNITTYPE
	{
		Player,
		Zombie,
		Npc,
	}

	public enum WEAPON
	{
		Nothing,
	}

	public enum ZOMBIEATTACK
	{
		Hand,
		Boom,
		Jump,
		JumpCutter,
	}

	public enum ZOMBIETYPE
	{
		Hp_0_1,
		Hp_1_0,
		Hp_1_5,
		Hp_2_0,
		Hp_3_0,
		Power_0_5,
		Power_1_0,
		Power_1_5,
		Power_2_0,
		Power_3_0,
		Speed_1_0,
		Speed_2_0,
		Speed_3_0,
		Sight_1_0,
		Sight_2_0,
		Sight_3_0,
		Sight_4_0,
		WeakPoint_Hammer_0,
		WeakPoint_Hammer_1,
		FinshMode_0,
		FinshMode_1,
	}
}
