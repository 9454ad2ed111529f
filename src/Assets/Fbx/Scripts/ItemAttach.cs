/*
 * Spawns weapon prefabs from Resources and parents them either to per-slot attach points or to the
 * right-hand bone, then switches which one is held. Init must run first: it finds the hand bone
 * and attach points, destroys weapons from an earlier call, and then fills slots by TYPE. For Chr,
 * guns and a hammer are parked on their attach points; for Dummy, a hidden gun per inventory item
 * and a hidden hammer sit under the hand. SetWeaponEquip reparents slots to move the chosen weapon
 * into the hand. SetDummyGunEquip toggles visibility instead, and does nothing while Equip is
 * None.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemAttach : MonoBehaviour {
	public enum TYPE{
		Chr		,
		Dummy			,
	};

	public TYPE Type;
	public Transform tm_Hand;
	public EnumList.EQUIPWEAPON Equip = EnumList.EQUIPWEAPON.None;
	
	/// <summary>
	/// Slot index matches tm_WeaponAttackList: 0 and 1 are guns and 2 is the hammer; Init fills
	/// slots 0 to 2 at most.
	/// </summary>
	public GameObject[] go_WeaponList = new GameObject[4];
	public List<Transform> tm_WeaponAttackList = new List<Transform>();//무기 위치 리스트
    public List<GameObject> go_DummyItemGunList = new List<GameObject>();//더미 보유 무기 리스트
	/// <summary>
	/// Looks up three transforms by name under this object; slots 0 and 1 resolve the same gun
	/// attach name, so both guns share one attach point.
	/// </summary>
	Transform[] GetAttachList( int _playerNum ){
		string[] nameList = new string[]{
			"tm_GunAttach",
			"tm_GunAttach",
			"tm_HammerAttach",
		};
		
		Transform[] tmList = new Transform[nameList.Length];
		for( int i = 0 ; i < tmList.Length ; i++ ){
			tmList[i] = Info.GetFindTm( nameList[i], transform );
		}
		
		return tmList;
	}
	public void Init( int _playerNum, int _weapon0Num, int _weapon1Num, int _weapon2Num ){
		Debug.Log( "ItemAttach Init" );
		
		tm_Hand = Info.GetFindTm( "Bip001 R Hand", transform );
		Transform[] tmList = GetAttachList( _playerNum );
		
		// Clears weapons from an earlier Init so that calling it again does not stack copies.
		for( int i = 0 ; i < go_WeaponList.Length ; i++ ){
			if( go_WeaponList[i] != null ){
				DestroyImmediate( go_WeaponList[i] );
			}
		}
		
		tm_WeaponAttackList.Clear ();
		for( int i = 0 ; i < tmList.Length ; i++ ){
			tm_WeaponAttackList.Add( tmList[i] );
		}
		
		if( Type == TYPE.Chr ){
			_weapon2Num = 0;
            
	        // The prefab path is built by appending the number, so _weapon0Num 3 loads
	        // "Prefab/Item/item_gun3"; the copy is spawned far off at x -100.
	        GameObject go = Instantiate( Resources.Load( "Prefab/Item/item_gun"+_weapon0Num ), new Vector3(-100,0,0), Quaternion.identity) as GameObject;
	        go_WeaponList[0] = go;
            // A value of -1 means no second gun, and slot 1 is left unfilled.
            if (_weapon1Num != -1)
            {
                GameObject go1 = Instantiate(Resources.Load("Prefab/Item/item_gun" + _weapon1Num), new Vector3(-100, 0, 0), Quaternion.identity) as GameObject;
                go_WeaponList[1] = go1;
            }
            
	        GameObject go2 = Instantiate( Resources.Load( "Prefab/Item/item_hammer0"), new Vector3(-100,0,0), Quaternion.identity) as GameObject;
	        go_WeaponList[2] = go2;
            
			// Setting parent keeps the world position, so these weapons stay at x -100 until
			// SetWeaponEquip resets their local transforms.
			for( int i = 0 ; i < tm_WeaponAttackList.Count ; i++ ){
				if( go_WeaponList[i] != null ){
					go_WeaponList[i].transform.parent = tm_WeaponAttackList[i];
				}
			}
		}else if( Type == TYPE.Dummy ){
            // The gun list is built only once, so a repeated Init keeps the existing dummy guns
            // but still recreates the hammer.
            if( go_DummyItemGunList.Count == 0 )
            {
                for (int i = 0; i < Info.GetInvenItemCount(0); i++ )
                {
                    // Gun i loads item_gun i, so inventory positions 0..n-1 map to
                    // item_gun0..item_gun(n-1).
                    GameObject go_gun = Instantiate(Resources.Load("Prefab/Item/item_gun" + i), new Vector3(-100, 0, 0), Quaternion.identity) as GameObject;
                    go_DummyItemGunList.Add(go_gun);
                    go_gun.transform.parent = tm_Hand;
                    Info.TransformLocalReset(go_gun.transform);
                    go_gun.SetActive(false);
                }
            }
	        GameObject go2 = Instantiate( Resources.Load( "Prefab/Item/item_hammer0"), new Vector3(-100,0,0), Quaternion.identity) as GameObject;
	        go_WeaponList[2] = go2;
	        go2.transform.parent = tm_Hand;
	        Info.TransformLocalReset( go2.transform );
	        go2.SetActive( false );
		}
	}
    /// <summary>
    /// Shows only the gun at _gunNum, or only the hammer. Only Gun_0 and Hammer are handled, and
    /// Equip is read but never set here, so SetWeaponEquip must run first. The loops expect
    /// go_DummyItemGunList to hold at least GetInvenItemCount(0) guns.
    /// </summary>
    public void SetDummyGunEquip(EnumList.EQUIPWEAPON _weapon, int _gunNum)
    {
        if (Equip == EnumList.EQUIPWEAPON.None)
        {
            return;
        }
        switch (_weapon)
        {
            case EnumList.EQUIPWEAPON.Gun_0:	//권총
                
                for (int i = 0; i < Info.GetInvenItemCount(0); i++)
                {
                    if (i == _gunNum)
                    {
                        go_DummyItemGunList[i].SetActive(true);
                    }
                    else
                    {
                        go_DummyItemGunList[i].SetActive(false);
                    }
                }
                go_WeaponList[2].SetActive(false);
                break;
            case EnumList.EQUIPWEAPON.Hammer:
                go_WeaponList[2].transform.parent = tm_Hand;
                Info.TransformLocalReset( go_WeaponList[2].transform );
                go_WeaponList[2].SetActive(true);
                for (int i = 0; i < Info.GetInvenItemCount(0); i++)
                {
                    go_DummyItemGunList[i].SetActive(false);
                }
                break;
        }
    }
	/// <summary>
	/// Resetting Equip to None lets the next SetWeaponEquip call pass its equality check, even for
	/// the same weapon.
	/// </summary>
	public void OnWeaponEquip_Init(){
		Equip = EnumList.EQUIPWEAPON.None;
	}
	public void SetWeaponEquip( EnumList.EQUIPWEAPON _weapon ){
		if( Equip == _weapon ) return;
		Equip = _weapon;
		
		// Unlisted values such as None keep slot 0. For example, Hammer gives 2: the hammer goes
		// to the hand and guns 0 and 1 go back to their attach points.
		int weaponNum = 0;
		switch( _weapon ){
			case EnumList.EQUIPWEAPON.Gun_0:	//권총
				weaponNum = 0;
				break;
            case EnumList.EQUIPWEAPON.Gun_1:	//권총
				weaponNum = 1;
				break;
			case EnumList.EQUIPWEAPON.Hammer:
				weaponNum = 2;
				break;
		}
		
		for( int i = 0 ; i < go_WeaponList.Length ; i++ ){
			if( go_WeaponList[i] == null ) continue;
			if( weaponNum == i ){
				go_WeaponList[i].transform.parent = tm_Hand;
			}else{
				go_WeaponList[i].transform.parent = tm_WeaponAttackList[i];
			}
			// The local reset is what snaps each weapon onto its new parent, because the parent
			// change alone keeps the world position.
			Info.TransformLocalReset( go_WeaponList[i].transform );
		}
	}
}
