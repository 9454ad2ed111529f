/*
 * Sets up the equipment preview stage. It takes a dummy player and five dummy zombies from the
 * pool, makes them Manager's zombie list, and equips the player's attachments from InGameInfo.
 * SetType moves the player to the point for the chosen pose, switches its action mode and lays out
 * zombies for gun or hammer poses. After each move it re-runs the player's zombie position check.
 * SetPlayerItem applies the chosen item's stats, and Update spawns a repeating effect for the one
 * item that has it.
 */
using UnityEngine;

public class up_Dummy : MonoBehaviour {
	public enum POSELIST { Idle, Gun, Armor, Hammer, Item }

	public DummyPlayer sc_DummyPlayer = null;
	public GameObject[] go_DummyZombie;
	public DummyZombie[] sc_DummyZombie;

	public Transform[] tm_PosList;
	public Transform[] tm_ZombiePosList;

	public ItemAttach sc_ItemAttach;

	public up_Manager sc_Up_Manager = null;

	bool bDummyEffect = false;
	float DummyEffectShowTime = 0.0f;
	string DummyEffectName = string.Empty;

	void Start()
	{
		SetPlayer();
		SetZombie();
		int gun0 = Manager.Instance.sc_InGameInfo.GetItemEquipInfo(0, EnumList.EQUIPWEAPON.Gun_0);
		int gun1 = Manager.Instance.sc_InGameInfo.GetItemEquipInfo(0, EnumList.EQUIPWEAPON.Gun_1);
		int hammer = Manager.Instance.sc_InGameInfo.GetItemEquipInfo(0, EnumList.EQUIPWEAPON.Hammer);
		int item = Manager.Instance.sc_InGameInfo.GetItemEquipInfo(0, EnumList.EQUIPWEAPON.Item);

		sc_ItemAttach.Init(0, gun0, gun1, hammer);
		sc_ItemAttach.SetWeaponEquip(EnumList.EQUIPWEAPON.Gun_1);
	}

	void Update()
	{
		run_DummyEffect();
	}

	void SetPlayer()
	{
		if(sc_DummyPlayer == null)
		{
			GameObject go = PoolManager.Instance.Show_ObjectPool_Go("Dummy_Chr01", Vector3.zero);
			sc_DummyPlayer = go.GetComponent<DummyPlayer>();
			sc_ItemAttach = sc_DummyPlayer.GetComponent<ItemAttach>();
			PlayerPos_Update(POSELIST.Idle);
		}	
	}

	void SetZombie()
	{
		// Fills only empty places among the first five, so repeated calls reuse existing zombies;
		// both zombie arrays must hold at least five entries.
		for(int i=0; i<5; i++)
		{
			if(go_DummyZombie[i] != null)
			{
				continue;
			}

			go_DummyZombie[i] = PoolManager.Instance.Show_ObjectPool_Go("Dummy_Zombie", Vector3.zero);
			sc_DummyZombie[i] = go_DummyZombie[i].GetComponent<DummyZombie>();
			sc_DummyZombie[i].sc_up_Manager = sc_Up_Manager;
		}
		// Rebuilds the list from scratch on each call, so it holds only the dummies and never
		// collects duplicates.
		Manager.Instance.ZombieList.Clear();
		for(int i=0; i<go_DummyZombie.Length; i++)
		{
			Manager.Instance.ZombieList.Add(sc_DummyZombie[i]);
		}
	}

	public void SetPlayerItem(int _invenType, int _itemNum)
	{
		SetPlayer();
		switch(_invenType)
		{
		// Both gun slots write their stats to weapon slot 0, which is the slot the preview gun
		// loop reads.
		case 0:
			sc_DummyPlayer.SetGunStat(0, _itemNum, InGameInfo.GetChr0_GunStat(EnumList.EQUIPWEAPON.Gun_0, _itemNum));
			break;
		case 1:
			sc_DummyPlayer.SetGunStat(0, _itemNum, InGameInfo.GetChr0_GunStat(EnumList.EQUIPWEAPON.Gun_1, _itemNum));
			break;
		case 2:
			sc_DummyPlayer.SetArmorStat(_itemNum, InGameInfo.GetChr0_ArmorStat(_itemNum));
			break;
		case 3:
			sc_DummyPlayer.SetHammerStat(_itemNum, InGameInfo.GetChr0_HammerStat(_itemNum));
			break;
		case 4:
			break;
		}

		SetDummyEffect(_invenType, _itemNum);
	}

	public void SetType(int _typeNum, int _itemNum)
	{
		switch(_typeNum)
		{
		case 0:
		case 1:
			// Both gun types are previewed under Gun_0 with the chosen item number.
			SetType(POSELIST.Gun);
			sc_ItemAttach.SetDummyGunEquip(EnumList.EQUIPWEAPON.Gun_0, _itemNum);
			break;
		case 2:
			SetType(POSELIST.Armor);
			sc_ItemAttach.SetDummyGunEquip(EnumList.EQUIPWEAPON.Gun_0, -1);
			break;
		case 3:
			SetType(POSELIST.Hammer);
			sc_ItemAttach.SetDummyGunEquip(EnumList.EQUIPWEAPON.Hammer, 0);
			break;
		case 4:
			SetType(POSELIST.Idle);
			sc_ItemAttach.SetDummyGunEquip(EnumList.EQUIPWEAPON.Gun_0, -1);
			break;
		}
	}

	public void SetType(POSELIST _type)
	{
		PlayerPos_Update(_type);
		ZombiePos_Update(_type);
	}

	void PlayerPos_Update(POSELIST _type)
	{
		switch(_type)
		{
		case POSELIST.Idle:
			sc_DummyPlayer.ActionType(EnumList.EQUIPWEAPON.None);
			break;
		case POSELIST.Item:
			sc_DummyPlayer.ActionType(EnumList.EQUIPWEAPON.Item);
			break;
		case POSELIST.Armor:
			sc_DummyPlayer.ActionType(EnumList.EQUIPWEAPON.Armor);
			break;
		case POSELIST.Gun:
			sc_DummyPlayer.ActionType(EnumList.EQUIPWEAPON.Gun_0);
			break;
		case POSELIST.Hammer:
			sc_DummyPlayer.ActionType(EnumList.EQUIPWEAPON.Hammer);
			break;
		}
		// tm_PosList is indexed in POSELIST order, so it needs one point per pose, from Idle at 0
		// to Item at 4.
		sc_DummyPlayer.transform.position = tm_PosList[(int)_type].position;

		// Re-registers zombies and stores the player's new position before the zombie check, so
		// targeting follows the move.
		PlayerZombie_Check();
	}

	void PlayerZombie_Check()
	{
		SetZombie();
		sc_DummyPlayer.SetUnitPos(sc_DummyPlayer.Tm.position);
		sc_DummyPlayer.run_Zombie_PlayerPosCheck();
	}

	void ZombiePos_Update(POSELIST _type)
	{
		// Hides every zombie first, so the Idle, Armor and Item poses show none.
		ZombieHide();
		switch(_type)
		{
		case POSELIST.Idle:
		case POSELIST.Armor:
		case POSELIST.Item:
			break;
		case POSELIST.Gun:
			// Places one zombie per child of the gun layout; the layout must have no more children
			// than there are zombie slots.
			for(int i=0; i<tm_ZombiePosList[0].childCount; i++)
			{
				go_DummyZombie[i].SetActive(true);
				go_DummyZombie[i].transform.position = tm_ZombiePosList[0].GetChild(i).position;
				sc_DummyZombie[i].SetUnitPos(tm_ZombiePosList[0].GetChild(i).position);
			}
			break;
		case POSELIST.Hammer:
			for(int i=0; i<tm_ZombiePosList[1].childCount; i++)
			{
				go_DummyZombie[i].SetActive(true);
				go_DummyZombie[i].transform.position = tm_ZombiePosList[1].GetChild(i).position;
				sc_DummyZombie[i].SetUnitPos(tm_ZombiePosList[1].GetChild(i).position);
			}
			break;
		}
		// Runs again after the zombies move, because the check in PlayerPos_Update still saw the
		// old layout.
		PlayerZombie_Check();
	}

	void ZombieHide()
	{
		for(int i=0; i<go_DummyZombie.Length; i++)
		{
			go_DummyZombie[i].SetActive(false);
		}
	}

	void SetDummyEffect(int _invenType, int _itemNum)
	{
		// Only item 0 in the item slot (type 4) turns the repeating effect on; every other choice
		// turns it off.
		bDummyEffect = false;
		switch(_invenType)
		{
		case 0:
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			if(_itemNum == 0)
			{
				bDummyEffect = true;
				DummyEffectName = "fx_Heal01";
			}
			break;
		}
	}

	void run_DummyEffect()
	{
		if(!bDummyEffect)
		{
			return;
		}

		DummyEffectShowTime += Time.deltaTime;
		// Spawns the effect at the player every 1.5 seconds; the timer is not reset when the
		// effect is switched, so the first spawn can come sooner.
		if(DummyEffectShowTime > 1.5f)
		{
			DummyEffectShowTime = 0.0f;
			PoolManager.Instance.Show_ObjectPool(DummyEffectName, sc_DummyPlayer.Tm.position);
		}
	}
}
