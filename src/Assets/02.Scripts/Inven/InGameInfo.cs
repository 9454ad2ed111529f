/*
 * Holds per-character game data in memory and converts it to and from the slash-separated strings
 * that FileSaveLoad stores. The stage star table is indexed by character, level and stage, and is
 * saved in blocks of 10 stages. The inventory table has five integer fields per item; fields 0, 2
 * and 3 feed the stat builders. Equipping items through SetItemEquipInfo recomputes character 0's
 * cached weapon, hammer, armor and item stats. Star flags for the stage in play live in
 * StageTmpStar and StageObtainStar between CurrentStar_Init and the save.
 */
using UnityEngine;

public class InGameInfo : MonoBehaviour
{
    private const int ItemInfoCount = 5;

    /// <summary>
    /// Stage numbers go up to StageBlockCount * 10, because stages are stored in blocks of ten.
    /// </summary>
    private int[, ,] Stage_Chr = 
        new int[ Info.ChrCount, Info.StageLvCount, Info.StageBlockCount * 10 ];
    public int Current_0_Stage;
    public int Max_0_Stage;
    public int Current_1_Stage;
    public int Max_1_Stage;

    public int Money_0;
    public int Star_0;
    public int Money_1;
    public int Star_1;

    public int[, , ,] Inventory;

    //******* Stat
    private int[] Chr0_itemEquipInfo = new int[5];
    private int[] Chr1_itemEquipInfo = new int[5];

    private float[] Chr0_Gun0Stat          = new float[6];
    private float[] Chr0_Gun1Stat          = new float[6];
    private float[] Chr0_HammerStat        = new float[6];
    private float[] Chr0_ArmorStat         = new float[6];
    private float[] Chr0_ItemStat          = new float[6];
    //*** stat end

    //******* Character 
    public int[] BaseInfo = new int[10];

    //*******

    //별 체크 상태.
    private bool[] StageTmpStar               = new bool[3];
    /// <summary>
    /// Marks which stars were earned for the first time in the current run, as opposed to stars
    /// already on record.
    /// </summary>
    private bool[] StageObtainStar            = new bool[3];
    private bool bGetObtainStar;

    /// <summary>
    /// A single builder shared by every save method. Each one clears it with Length = 0 before use.
    /// </summary>
    private System.Text.StringBuilder data_ = new System.Text.StringBuilder();

    /// <summary>
    /// Seeds the run's star flags from the stored value, so stars earned earlier count as already
    /// collected. It also clears the first-time flags and raises the obtain flag.
    /// </summary>
    public void CurrentStar_Init(int _chrNum, int _lv, int _stage)
    {
        csKey.SetInt("STARNUM", 0);
        StageTmpStar = 
            Info.GetStar_bool( Stage_Chr[ _chrNum, _lv, _stage ]);

        for(int i=0; i<StageObtainStar.Length;i++)
        {
            StageObtainStar[i] = false;
        }

        SetObtainStar(true);
    }

    public void ObtainStar_Init()
    {
        for (int i = 0; i < StageObtainStar.Length; i++)
        {
            StageObtainStar[i] = false;
        }

        SetObtainStar(false);
    }

    public bool GetObtainStar()
    {
        return bGetObtainStar;
    }

    public void SetObtainStar(bool _state)
    {
        bGetObtainStar = _state;
    }

    public bool[] GetObtainStarInfo()
    {
        // Returns the live array, so callers see any later AddStar changes.
        return StageObtainStar;
    }

    void Stat_Update(int _chrNum)
    {
        switch (_chrNum)
        {
            case 0:
                Chr0_GunStat_Update();
                Chr0_HammerStat_Update();
                Chr0_ArmorStat_Update();
                Chr0_ItemStat_Update();
                break;
            // Character 1 has no cached stats to recompute.
            case 1:
                break;
        }
    }

    //MakeStatInfo...
    public static float[] GetChr0_GunStat(EnumList.EQUIPWEAPON _gunType, int _gunNum)
    {
        //0 / 1 /      2       / 3        / 4
        //LV /EXP / LVAdd / Add LvCount / 남은 레벨 확인.

        int chrNum = 0;
        int invenType = 0;

        int[] info = Manager.Instance.GetInventory(chrNum, invenType, _gunNum);
        int[] item_Info = new int[6]{ info[2] + info[0], 0, info[3] + info[0], 0, 0, 0 };
        float[] stat = new float[5];

        // Negative sums are raised to 0 before they reach the Stat lookups.
        for (int i = 0; i < item_Info.Length; i++)
        {
            if (item_Info[i] < 0)
            {
                item_Info[i] = 0;
            }
        }

        Vector2 power = Stat.GetGunPower(_gunNum, item_Info[0]);
        stat[0] = power.x;
        stat[1] = power.y;
        stat[2] = Stat.GetGunSpeed(_gunNum);
        stat[3] = Stat.GetGunBulletCount(_gunNum, item_Info[2]);
        stat[4] = Stat.GetGunStun(_gunNum);

        // The level-based adjustment gets the raw level info[0], not the summed values. The array
        // it returns replaces stat.
        stat = up_ItemLvInfo.GetBaseStatToItemLvStat(0, _gunNum, info[0], stat);

        return stat;
    }

    void Chr0_GunStat_Update()
    {
        Chr0_Gun0Stat = GetChr0_GunStat(EnumList.EQUIPWEAPON.Gun_0, Chr0_itemEquipInfo[0]);

        // A second slot value of -1 means no second gun. In that case Chr0_Gun1Stat keeps whatever
        // it held before.
        if (Chr0_itemEquipInfo[1] != -1)
        {
            Chr0_Gun1Stat = GetChr0_GunStat(EnumList.EQUIPWEAPON.Gun_1, Chr0_itemEquipInfo[1]);
        }
    }

    public float[] GetChr0_GunStat(int _gunSlotNum)
    {
        if (_gunSlotNum == 0)
        {
            return Chr0_Gun0Stat;
        }
        else
        {
            return Chr0_Gun1Stat;
        }
    }

    public static float[] GetChr0_HammerStat( int _hammerNum )
    {
        int chrNum = 0;

        int[] info = Manager.Instance.GetInventory(chrNum, 3, _hammerNum);

        // For the hammer, field 2 + level feeds power, and field 3 + level feeds both the etc and
        // door values.
        int[] item_Info = new int[6]{ info[2] + info[0], 0, 0, info[3] + info[0], 0, 0 };
        float[] stat = new float[5];

        Vector2 power = Stat.GetHammerPower(_hammerNum, item_Info[0]);
        stat[0] = power.x;//물어 뜯기.
        stat[1] = power.y;//생성하기
        stat[2] = Stat.GetHammerEtcPower(_hammerNum, item_Info[3]);
                //작동 시간. 
                //혹은 수리, 생성 시간.
        stat[3] = Stat.GetHammerStun( _hammerNum );//기절 확률.
        stat[4] = Stat.GetHammerDoorPower( _hammerNum, item_Info[3] );//문 파괴력.

        stat = up_ItemLvInfo.GetBaseStatToItemLvStat(3, _hammerNum, info[0], stat);

        return stat;
    }

    void Chr0_HammerStat_Update()
    {
        int hammerNum = Chr0_itemEquipInfo[3];
        Chr0_HammerStat = GetChr0_HammerStat(hammerNum);
    }

    public float[] GetChr0_HammerStat()
    {
        return Chr0_HammerStat;
    }


    //방어구.
    public static float[] GetChr0_ArmorStat( int _armorNum )
    {
        int chrNum = 0;
        int invenType = 2;

        int[] info = Manager.Instance.GetInventory(chrNum, invenType, _armorNum);

        int level = info[0];
        // For armor, field 2 + level drives Hp and field 3 + level drives defense, while the etc
        // value uses the bare level.
        int[] item_Info = new int[6]{ info[2] + info[0], info[3] + info[0], info[0], 0, 0, 0 };
        //Hp, 방어력, 나머지 회복 or 나머지 수리시간 or

        float[] stat = new float[5];

        stat[0] = Stat.GetArmorHp( _armorNum, item_Info[0] );
        stat[1] = Stat.GetArmorDef( _armorNum, item_Info[1] );
        stat[2] = Stat.GetArmorEtcPower(_armorNum, level );//etc 정보.

        stat = up_ItemLvInfo.GetBaseStatToItemLvStat(2, _armorNum, info[0], stat);

        return stat;
    }

    void Chr0_ArmorStat_Update()
    {
        int armorNum = Chr0_itemEquipInfo[2];
        Chr0_ArmorStat = GetChr0_ArmorStat(armorNum);
    }

    public float[] GetChr0_ArmorStat()
    {
        return Chr0_ArmorStat;
    }

    public static float[] GetChr0_ItemStat( int _itemNum )
    {
        int chrNum = 0;
        int invenType = 4;

        int[] info = Manager.Instance.GetInventory(chrNum, invenType, _itemNum);

        int level = info[0];
        int[] item_Info = new int[6] { info[2] + info[0], info[3] + info[0], info[0], 0, 0, 0 };

        float[] stat = new float[5];

        // GetItemPower is called twice with the same arguments, and each call supplies one
        // component.
        stat[0] = Stat.GetItemPower( _itemNum, item_Info[0]).x;
        stat[1] = Stat.GetItemPower(_itemNum, item_Info[0]).y;
        stat[2] = Stat.GetItemTime( _itemNum, item_Info[1]);
        stat[3] = Stat.GetItemEtc( _itemNum, level);

        stat = up_ItemLvInfo.GetBaseStatToItemLvStat(4, _itemNum, info[0], stat);

        return stat;
    }

    void Chr0_ItemStat_Update()
    {
        int itemNum = Chr0_itemEquipInfo[4];
        Chr0_ItemStat = GetChr0_ItemStat(itemNum);
    }

    public float[] GetChr0_ItemStat()
    {
        return Chr0_ItemStat;
    }

    public int[] GetItemEquipInfo(int _chrNum)
    {
        if (_chrNum == 0)
        {
            return Chr0_itemEquipInfo;
        }
        else
        {
            return Chr1_itemEquipInfo;
        }
    }

    public int GetItemEquipInfo(int _chrNum, EnumList.EQUIPWEAPON _equip)
    {
        if (_chrNum == 0)
        {
            return Chr0_itemEquipInfo[(int)_equip];
        }
        else
        {
            return Chr1_itemEquipInfo[(int)_equip];
        }
    }

    public void SetItemEquipInfo(int _chrNum, int[] _info)
    {
        switch (_chrNum)
        {
            case 0:
                // The caller's array is stored by reference, so editing it later changes the equip
                // info without a stat update.
                Chr0_itemEquipInfo = _info;
                break;
            case 1:
                Chr1_itemEquipInfo = _info;
                break;
        }

        Stat_Update(_chrNum);
    }

    /// <summary>
    /// Adds up every item's spent cost for one character. Type 1 is skipped, because
    /// GetUseStarCount maps that type onto type 0.
    /// </summary>
    public int GetUseStarCount_Total(int _chrNum)
    {
        int result = 0;

        for (int i = 0; i < Info.InvenTypeCount; i++)
        {
            if (i == 1)
            {
                continue;
            }

            for (int j = 0; j < Info.GetInvenItemCount(i); j++)
            {
                result = result + GetUseStarCount(_chrNum, i, j);
            }            
        }

        return result;
    }

    public int GetUseStarCount(int _chrNum, int _invenType, int _itemNum)
    {
        int _result = 0;

        if( _invenType == 1 )
        {
            _invenType = 0;
        }

        ItemInfo info = Info.GetItemInfo( _chrNum, _invenType, _itemNum);
        // The cost is based on the saved string, not the in-memory Inventory. Fields 2 and 3 give
        // the level and added-level counts; int.Parse throws if either is not a number.
        string[] dataString = FileSaveLoad.Load_Inventory(_chrNum, _invenType, _itemNum).Split('/');
        
        int _lv = int.Parse( dataString[ 2 ] );
        int _addLv = int.Parse( dataString[3]);

        switch ( _invenType )
        {
            case 0:
            case 1:
                // Every level step is priced once by its index. For example, _lv = 2 and _addLv =
                // 1 sums GetPrice(t, n, 0, 0) + GetPrice(t, n, 0, 1) + GetPrice(t, n, 1, 0).
                for (int i = 0; i < _lv; i++)
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 0, i );
                }

                for (int i = 0; i < _addLv; i++)
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 1, i );
                }
                break;
            case 2:
                for (int i = 0; i < _lv; i++)
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 0, i);
                }

                for (int i = 0; i < _addLv; i++)
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 1, i);
                }
                break;
            case 3:
                for( int i = 0; i < _lv; i++ )
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 0, i);
                }

                for( int i = 0; i < _addLv; i++ )
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 1, i);
                }
                break;
            case 4:
                for( int i = 0; i < _lv; i++ )
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 0, i);
                }

                for( int i = 0; i < _addLv; i++ )
                {
                    _result = _result + Stat.GetPrice( _invenType, _itemNum, 1, i);
                }
                break;
        }
        
        return _result;
    }

    public int GetStageStar_Total(int _chrNum)
    {
        int _star = 0;
        int maxStage = Manager.Instance.GetMaxStageNum();

        // Only stages up to the reached maximum are counted, capped at StageMaxCount. The stars of
        // every level within them are added.
        if(maxStage > Info.StageMaxCount )
        {
            maxStage = Info.StageMaxCount;
        }
        for (int i = 0; i < maxStage; i++)
        {
            for (int j = 0; j < Info.StageLvCount; j++)
            {
                _star = _star + Info.GetStar_int_Count( Stage_Chr[_chrNum, j, i] );
            }
        }
        // An extra 10 is added when Manager reports all stage levels done.
        if (Manager.Instance.GetAllStageLv())
        {
            _star = _star + 10;
        }
        return _star;
    }

    public void SetStageBlockStar(int _chrNum, int _lv, int _blockNum, int[] _data)
    {
        // Block b fills stages b*10 to b*10 + 9. _data must hold at least 10 values.
        int _blockStage = (_blockNum) * 10;

        for (int i = 0; i < 10; i++)
        {
            Stage_Chr[_chrNum, _lv, i + _blockStage] = _data[i];
        }
    }

    public void Load_StageStar()
    {
        for (int i = 0; i < Info.ChrCount; i++)
        {
            for (int j = 0; j < Info.StageBlockCount; j++)
            {
                for (int k = 0; k < Info.StageLvCount; k++)
                {
                    string passStar = FileSaveLoad.Load_StageStar(i, k, j);
                    int[] arrPassStar = Info.GetStringToArray( passStar );
                    SetStageBlockStar(i, k, j, arrPassStar);
                }
            }
        }
    }

    //stage save/
    public void Save_StageStar(int _chrNum, int _lv, int _stage)
    {
        // A stored value of exactly 8 is left as it is, and no save is made.
        if (GetStageStar(_chrNum, _lv, _stage) == 8 )
        {
            return;
        }

        Save_StageStar(_chrNum, _lv, _stage, Info.GetStar_Int(StageTmpStar) );
    }

    public void Save_StageStar(int _chrNum, int _lv, int _stage, int _starValue)
    {
        // The block comes from stage / 10 rounded down. For example, stage 23 gives 2.3, which
        // becomes 2, so stages 20 to 29 are rewritten together as ten values joined by '/'.
        int _blockNum = (int)(_stage * 0.1f);

        data_.Length = 0;

        Stage_Chr[ _chrNum, _lv, _stage] = _starValue;

        for (int i = 0; i < 10; i++)
        {
            data_.Append( Stage_Chr[ _chrNum, _lv, i + _blockNum * 10 ].ToString());
            if (i < 9)
            {
                data_.Append("/");
            }
        }
        FileSaveLoad.Save_StageStar(_chrNum, _lv, _blockNum,  data_.ToString());
    }

    public int GetStageStar(int _chrNum, int _lv, int _stage)
    {
        // Negative stage numbers read stage 0.
        if (_stage < 0)
        {
            _stage = 0;
        }
        return Stage_Chr[_chrNum, _lv, _stage ];
    }

    public bool GetStageTmpStar(int _num)
    {
        return StageTmpStar[_num];
    }

    public int AddStar(int _chrNum, int _lv, int _stage, int _starNum)
    {
        bool[] _star = Info.GetStar_bool( Stage_Chr[ _chrNum, _lv, _stage ]);

        // Only three star indices exist, so any higher _starNum is logged.
        if (StageTmpStar.Length <= _starNum)
        {
            Debug.LogError("Error AddStar Count : "+ _starNum );
        }

        StageTmpStar[_starNum] = true;

        // A star counts as newly obtained only if the stored record for this stage lacked it.
        if (_star[_starNum] == false)
        {
            StageObtainStar[_starNum] = true;
        }

        return Info.GetStar_Int( StageTmpStar );
    }
    //***stage end.

    //Inventory, All----------------------------------------
    public void Load_Inventory()
    {
        // Each type holds up to 10 items with 5 fields each. Only GetInvenItemCount(j) items are
        // read from save data, and the rest stay 0.
        Inventory = new int[ Info.ChrCount, Info.InvenTypeCount, 10, 5];

        for ( int i = 0; i < Info.ChrCount; i++ )
        {
            for ( int j = 0; j < Info.InvenTypeCount; j++ )
            {
                for ( int k = 0; k < Info.GetInvenItemCount( j ); k++ )
                {
                    string[] dataString = FileSaveLoad.Load_Inventory( i, j, k).Split('/');

                    for ( int l = 0; l < 5; l++ )
                    {
                        Inventory[ i, j, k, l] = int.Parse(dataString[l]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a new copy of the five fields, so changing the result does not touch Inventory. A
    /// negative item number reads item 0.
    /// </summary>
    public int[] GetInventory(int _chrNum, int _invenType, int _itemNum)
    {
        int[] arrData = new int[5];
        if( _itemNum < 0 )
        {
            _itemNum = 0;
        }

        for( int i = 0; i < 5; i++ )
        {
            arrData[ i ] = Inventory[ _chrNum, _invenType, _itemNum, i];
        }

        return arrData;
    }

    /// <summary>
    /// Writes one item as "f0/f1/f2/f3/f4". Save_Inventory_All repeats this for every stored item.
    /// </summary>
    public void Save_Inventory(int _chrNum, int _invenType, int _itemNum)
    {
        data_.Length = 0;

        for ( int i = 0; i < 5; i++ )
        {
            data_.Append( Inventory[ _chrNum, _invenType, _itemNum, i].ToString() );
            if( i < 4)
            {
                data_.Append("/");
            }
        }
        FileSaveLoad.Save_Inventory( _chrNum, _invenType, _itemNum, data_.ToString());
    }

    public void Save_Inventory_All()
    {
        for (int i = 0; i < Info.ChrCount; i++)
        {
            for (int j = 0; j < Info.InvenTypeCount; j++)
            {
                for (int k = 0; k < Info.GetInvenItemCount(j); k++)
                {
                    data_.Length = 0;

                    for (int l = 0; l < 5; l++)
                    {
                        data_.Append(Inventory[i, j, k, l].ToString());
                        if (l < 4)
                        {
                            data_.Append("/");
                        }
                    }

                    FileSaveLoad.Save_Inventory(i, j, k, data_.ToString() );
                }
            }
        }
    }

    /// <summary>
    /// Type 1 shares type 0's storage. Fields 0 and 1 are replaced with the new level and exp,
    /// fields 2 to 4 are kept, and the record is saved at once.
    /// </summary>
    public void SetExpInventoryItem(int _chrNum, int _invenType, int _itemNum, int _lv, int _exp)
    {
        data_.Length = 0;

        if( _invenType == 1 )
        {
            _invenType = 0;
        }

        for (int l = 0; l < 5; l++)
        {
            if (l == 0)
            {
                data_.Append(_lv);
                Inventory[_chrNum, _invenType, _itemNum, l] = _lv;
            }
            else if (l == 1)
            {
                data_.Append(_exp);
                Inventory[_chrNum, _invenType, _itemNum, l] = _exp;
            }
            else
            {
                data_.Append( Inventory[_chrNum, _invenType, _itemNum, l].ToString() );
            }

            if (l < 4)
            {
                data_.Append("/");
            }
        }

        FileSaveLoad.Save_Inventory(_chrNum, _invenType, _itemNum, data_.ToString());
    }

    //***Inventory , All - end
    //------------------------------------
    //Chr

    public void Load_BaseInfo()
    {
        string[] _data = FileSaveLoad.Load_ChrBaseInfo().Split('/');
        // The array is resized to however many values were saved, which replaces the default
        // length of 10.
        BaseInfo = new int[_data.Length];

        for (int i = 0; i < _data.Length; i++)
        {
            BaseInfo[i] = int.Parse( _data[i]);
        }
    }
    public void Save_BaseInfo()
    {
        data_.Length = 0;

        for (int i = 0; i < BaseInfo.Length; i++)
        {
            data_.Append( BaseInfo[i].ToString());
            if (i < BaseInfo.Length - 1)
            {
                data_.Append("/");
            }
        }

        FileSaveLoad.Save_ChrBaseInfo( data_.ToString() );
    }

    public int GetBaseInfo(EnumList.BASEINFOTYPE _type )
    {
        return BaseInfo[(int)_type];
    }

    /// <summary>
    /// With _add set, _value is added to the current entry. Otherwise it overwrites the entry.
    /// </summary>
    public void SetBaseInfo(EnumList.BASEINFOTYPE _type, int _value, bool _add = false)
    {
        if (_add == true)
        {
            BaseInfo[(int)_type] += _value;
        }
        else
        {
            BaseInfo[(int)_type] = _value;
        }
    }

    /// <summary>
    /// Per-run counts for each trigger item key. ItemKey_Init sets them all back to zero.
    /// </summary>
    private int[] ItemKeyList = new int[5];

    public void AddItemKey(EnumList.TRIGGERITEMKEY _key, int _n)
    {
        ItemKeyList[ ( int )_key ] = ItemKeyList[((int)_key)] + _n;
    }

    public int GetItemKey(EnumList.TRIGGERITEMKEY _key)
    {
        return ItemKeyList[((int)_key)];
    }

    public void ItemKey_Init()
    {
        for (int i = 0; i < ItemKeyList.Length; i++)
        {
            ItemKeyList[i] = 0;
        }
    }
}
