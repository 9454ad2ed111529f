/*
 * One row of an item upgrade screen, covering a single stat of one inventory item. It shows the
 * current and next values, the level labels and the star price, and lets the player raise or lower
 * that stat. Init loads the item's saved integer array: index 0 is read as the level, and upgrade
 * type n stores its level at index n + 2. btn_Up and btn_Down change that entry and save the whole
 * array as a slash-separated string. ReUpdate then reloads the inventory and has the shared
 * up_Manager refresh the stars, the bar, the spent stars and the preview dummy.
 */
using UnityEngine;

public class up_UpgreadBar : MonoBehaviour
{
    public up_Manager sc_up_Manager;

    public int UpgreadTypeNum;
    public GameObject go_Fx;
    public UILabel Label_CurrentLv;
    public UILabel Label_CurrentValue;
    public UILabel Label_NextLv;
    public UILabel Label_NextValue;
    public UILabel Label_Price;
    public GameObject[] go_btn_Upgread;
    public UILabel Label_UpgreadName;
    public UISprite img_UpgreadIcon;

    int ChrNum;
    int InvenType;
    int ItemNum;
    int Lv;
    int Price;

    int[] ItemData;

    public void Init(int _chrNum, int _invenType, int _itemNum, int _itemLv, int _upgreadNum)
    {
        ChrNum = _chrNum;
        InvenType = _invenType;
        ItemNum = _itemNum;
        UpgreadTypeNum = _upgreadNum;

        // 아이템 데이터 가져오기
        ItemData = Manager.Instance.GetInventory(_chrNum, _invenType, _itemNum);
        Lv = ItemData[0];


        // The displayed stat level adds _itemLv to the stored upgrade level. The price and the
        // level labels use only the stored level.
        int upLv = ItemData[UpgreadTypeNum + 2] + _itemLv;

        // 현재 업그레이드 수치
        Label_CurrentValue.text = GetStatText(_invenType, UpgreadTypeNum, _itemNum, _itemLv, upLv);
        // 다음 업그레이드 수치
        Label_NextValue.text = GetStatText(_invenType, UpgreadTypeNum, _itemNum, _itemLv, upLv + 1);

        // 가격 정보 가져오기
        Price = Stat.GetPrice(_invenType, _itemNum, UpgreadTypeNum, ItemData[UpgreadTypeNum + 2]);
        Label_Price.text = Price.ToString("#,##0");

        // The labels are one-based, so a stored level of 0 shows "1 : " now and "2 : " next.
        Label_CurrentLv.text = (ItemData[UpgreadTypeNum + 2] + 1) + " : ";
		Label_NextLv.text = (ItemData[UpgreadTypeNum + 2] + 2) + " : ";

        Label_UpgreadName.text = Info.GetItemTypeName((EnumList.EQUIPWEAPON)_invenType, UpgreadTypeNum, _itemNum);
        img_UpgreadIcon.spriteName = Info.GetItemTypeImgName((EnumList.EQUIPWEAPON)_invenType, UpgreadTypeNum, _itemNum);

        // Both upgrade buttons start hidden here.
        UpgreadBtnHide();
    }

    /// <summary>
    /// Returns the formatted value for an inventory type, upgrade type, item and level. Types 0 and
    /// 1 share gun stats, 2 is armor, 3 is hammer and 4 is items. Ranges show as "min ~ max", and
    /// combinations with no display case return an empty string.
    /// </summary>
    public static string GetStatText(int _invenType, int _upgreadType, int _itemNum, int _itemLv, int _statUpLv)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        
        Vector2 v2;

        // 아템 기본스텟 가져오기
        float[] baseValue = new float[5];

        // The five item-level bonuses are used by slot: 0 and 1 go with power or HP and defense, 3
        // with bullet count, and 4 with door damage.
        baseValue = up_ItemLvInfo.GetBaseStatToItemLvStat(_invenType, _itemNum, _itemLv, baseValue);

        switch (_invenType)
        {
            case 0:
            case 1:
                switch ((EnumList.GUNUPGREAD)_upgreadType)
                {
                    case EnumList.GUNUPGREAD.Power:
                        v2 = Stat.GetGunPower(_itemNum, _statUpLv);
                        sb.Append((v2.x + baseValue[0]).ToString("#,##0"));
                        sb.Append(" ~ ");
                        sb.Append((v2.y + baseValue[1]).ToString("#,##0"));
                        return sb.ToString();
                    case EnumList.GUNUPGREAD.BulletMax:
                        return (Stat.GetGunBulletCount(_itemNum, _statUpLv) + baseValue[3]).ToString("#,##0");
                    default:
                        break;
                }
                break;
            case 2:
                switch ((EnumList.ARMORUPGREAD)_upgreadType)
                {
                    case EnumList.ARMORUPGREAD.HP:
                        return (Stat.GetArmorHp(_itemNum, _statUpLv) + baseValue[0]).ToString("#,##0");
                    case EnumList.ARMORUPGREAD.Def:
                        return (Stat.GetArmorDef(_itemNum, _statUpLv) + baseValue[1]).ToString("#,##0");
                    default:
                        break;
                }
                break;
            case 3:
                switch ((EnumList.HAMMERUPGREAD)_upgreadType)
                {
                    case EnumList.HAMMERUPGREAD.Power:
                        v2 = Stat.GetHammerPower(_itemNum, _statUpLv);
                        sb.Append((v2.x + baseValue[0]).ToString("#,##0"));
                        sb.Append(" ~ ");
                        sb.Append((v2.y + baseValue[1]).ToString("#,##0"));
                        return sb.ToString();
                    case EnumList.HAMMERUPGREAD.DoorDamage:
                        return (Stat.GetHammerDoorPower(_itemNum, _statUpLv) + baseValue[4]).ToString("#,##0");
                    default:
                        break;
                }
                break;
            case 4:
                switch ((EnumList.ITEMUPGREAD)_upgreadType)
                {
                    case EnumList.ITEMUPGREAD.Power:
                        switch ((EnumList.ITEM)_itemNum)
                        {
                            // LiFesteal and Sniper show only the low power value as a percentage.
                            // Item stats add no baseValue.
                            case EnumList.ITEM.LiFesteal:
                            case EnumList.ITEM.Sniper:
                                v2 = Stat.GetItemPower(_itemNum, _statUpLv);
                                
                                sb.Append(v2.x.ToString("#,##0"));
                                sb.Append(" %");
                                return sb.ToString();
                            case EnumList.ITEM.Bomb:
                                v2 = Stat.GetItemPower(_itemNum, _statUpLv);

                                sb.Append(v2.x.ToString("#,##0"));
                                sb.Append(" ~ ");
                                sb.Append(v2.y.ToString("#,##0"));
                                return sb.ToString();
                            case EnumList.ITEM.Die:
                                break;
                            default:
                                break;
                        }
                        break;
                    case EnumList.ITEMUPGREAD.Pass:
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        return string.Empty;
    }

    void UpgreadBtnActive(int _lv, bool _max)
    {
        if (_max == true)
            go_btn_Upgread[0].SetActive(false);
        else
            go_btn_Upgread[0].SetActive(true);

        if (_lv == 0)
            go_btn_Upgread[1].SetActive(false);
        else
            go_btn_Upgread[1].SetActive(true);
    }
    void UpgreadBtnHide()
    {
        for (int i = 0; i < go_btn_Upgread.Length; i++)
        {
            go_btn_Upgread[i].SetActive(false);
        }
    }

    /// <summary>
    /// Compares the price with the manager's available star count. When the stars are short, only a
    /// strong shake plays and nothing is saved.
    /// </summary>
    public void btn_Up()
    {
        int availStar = sc_up_Manager.GetAvailableStar();
        int upIndex = UpgreadTypeNum + 2;

        // 강화
        if (Price <= availStar)
        {
            Sound.Instance.Play(Sound.SOUNDMENU.Upgread);

            string org = string.Empty;
            // Raises the chosen stat's level and then saves the whole array, so [3,0,2,1] becomes
            // "3/0/2/1".
            ItemData[upIndex]++;
            for (int i = 0; i < ItemData.Length; i++)
            {
                org += ItemData[i];
                if (i < ItemData.Length - 1)
                    org += "/";
            }

            FileSaveLoad.Save_Inventory(ChrNum, InvenType, ItemNum, org);

            ReUpdate();

            sc_up_Manager.Shake_Star(EnumList.CAMERASHAKE.middle);
            sc_up_Manager.ShowMoveStar(true, Label_Price.transform.position);

            sc_up_Manager.ui_EquipItemStat_Update();

            // Turning the effect off and on again restarts it.
            go_Fx.SetActive(false);
            go_Fx.SetActive(true);
        }
        else
        {
            // 재화 부족
            sc_up_Manager.Shake_Star(EnumList.CAMERASHAKE.strong);
        }
    }
    /// <summary>
    /// The tutorial path hides the overlay and marks the upgrade tutorial done before upgrading.
    /// The manager then moves on to the map step.
    /// </summary>
    public void Tuto_btn_Up(GameObject _go)
    {
        _go.SetActive(false);
        FileSaveLoad.SetTuto(EnumList.TUTOLIST.Upgread_End, true);
        btn_Up();
        sc_up_Manager.Tuto_Upgread_GoMap();
    }
    public void btn_Down()
    {
        // Lowers the level only when it is above zero. It uses the same save and refresh path as
        // btn_Up, with the star animation played in reverse and no price check.
        int lv = ItemData[UpgreadTypeNum + 2];
        int upIndex = UpgreadTypeNum + 2;

        if (lv > 0)
        {
            string org = string.Empty;
            ItemData[upIndex]--;
            for (int i = 0; i < ItemData.Length; i++)
            {
                org += ItemData[i];
                if (i < ItemData.Length - 1)
                    org += "/";
            }

            FileSaveLoad.Save_Inventory(ChrNum, InvenType, ItemNum, org);

            ReUpdate();

            sc_up_Manager.Shake_Star(EnumList.CAMERASHAKE.middle);
            sc_up_Manager.ShowMoveStar(false, Label_Price.transform.position);

            sc_up_Manager.ui_EquipItemStat_Update();
        }
    }

    void ReUpdate()
    {
        // Turning this object off and on reruns its OnEnable. Load_Inventory follows so that later
        // reads see the file that was just saved.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        Manager.Instance.Load_Inventory();

        sc_up_Manager.Star_Update();
        sc_up_Manager.ShowItmeUpgreadBar(InvenType, ItemNum);
        sc_up_Manager.SetItemUseStar(ChrNum, InvenType, ItemNum);

        // Cases 0 to 4 each pass InvenType straight through; any other type leaves the dummy
        // unchanged.
        switch (InvenType)
        {
            case 0:
                sc_up_Manager.sc_Up_Dummy.SetPlayerItem(0, ItemNum);
                break;
            case 1:
                sc_up_Manager.sc_Up_Dummy.SetPlayerItem(1, ItemNum);
                break;
            case 2:
                sc_up_Manager.sc_Up_Dummy.SetPlayerItem(2, ItemNum);
                break;
            case 3:
                sc_up_Manager.sc_Up_Dummy.SetPlayerItem(3, ItemNum);
                break;
			case 4:
				sc_up_Manager.sc_Up_Dummy.SetPlayerItem(4, ItemNum);
				break;
			default:
                break;
        }
    }

}
