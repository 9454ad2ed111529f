/*
 * Static stat formulas for guns, armor, hammers and items, plus price and level lookups. Each
 * method switches on an item number and derives its values from a level. Vector2 results carry a
 * pair in x and y. Some loops accumulate over 0..level, while others overwrite on each pass so
 * only the last pass counts. Item numbers outside a method's cases give zero or that method's
 * default, and a negative level skips the loops.
 */
using UnityEngine;

public class Stat : MonoBehaviour {

    #region Gun

    public static Vector2 GetGunPower(int _itemNum , int _lv)
    {
        int i;
        int Best;
        int Less;
        Vector2 Power = Vector2.zero;

        switch(_itemNum)
        {
            case 0 :

            // The loop overwrites, so only i = lv counts: x = (lv+1)*Best and y = (lv+1)*Less. lv
            // 0 gives Less 2, Best 1 and (1,2); lv 3 gives Less 3, Best 2 and (8,12).
            Less = (int)((_lv+1) * 0.25f) + 2;
            Best = Less - 1;
            if(Best <= 1)
            {
                Best = 1;
            }

            i = 0;
                for(; i < _lv +1 ; i++)
                {
                    Power.x = (i+1) * Best;
                    Power.y = (i+1) * Less;
                }
            break;


            case 1 :
            i = 0;
                // Accumulates x = 1+2+…+(lv+1) and y = 2*(2+…+(lv+2)); lv 2 gives (6,18).
                for(; i < _lv +1 ; i++)
                {
                    Power.x += (i+1);
                    Power.y += (i+2) * 2;
                }
            break;


            case 2 :
            i = 0;
                // lv 1 gives x = 2+4 = 6 and y = 6+9 = 15.
                for(; i < _lv +1 ; i++)
                {
                    Power.x += (i+1) * 2;
                    Power.y += (i+2) * 3;
                }
            break;

            case 3 : 
                // lv 2 gives x = 3 and y = 3+4+5 = 12.
                Power.x = (_lv+1);
            i = 0;
                for(; i < _lv +1 ; i++)
                {
                    Power.y +=(i+3);
                }
            break;

            case 4 :
            // Same overwrite pattern as gun 0 with a slower Less, and Best is floored at 1. lv 0
            // gives (1,1); lv 3 gives Less 2, Best 1 and (4,8).
            Less = (int)((_lv+1) * 0.3f) + 1;
            Best = Less - 1;
            if(Best <= 1)
            {
                Best = 1;
            }


            i = 0;
                for(; i < _lv +1 ; i++)
                {
                    Power.x = (i+1) * Best;
                    Power.y = (i+1) * Less;
                }
            break;

            case 5 :
            i = 0;
                // Each level adds a flat 30 to both values: lv 0 gives (34,40) and lv 1 gives
                // (70,85).
                for(; i < _lv +1 ; i++)
                {
                    Power.x += 30+(i+2) * 2;
                    Power.y += 30+(i+2) * 5;
                }
            break;

            case 6 : 
                // lv 3 gives x = 4 and y = 1+2+3+4 = 10.
                Power.x = (_lv+1);
            i = 0;
                for(; i < _lv +1 ; i++)
                {
                    Power.y +=(i+1);
                }
            break;
        }

        return Power;
    }


    /// <summary>
    /// Casts truncate the level bonus. Gun 0 at lv 3 has Best = (int)1.2 = 1, giving 100+3*4 = 112;
    /// gun 1 is 10+3*lv; unknown guns give 0.
    /// </summary>
    public static int GetGunBulletCount(int _itemNum, int _lv)
    {
        int Best;
        switch(_itemNum)
        {
            case 0 : Best = (int)((_lv+1) * 0.3f); return 100 + _lv*(3+Best);
            case 1 : Best = _lv * 2; return 10 + _lv + Best;
            case 2 : return 25+_lv*5;
            case 3 : Best = (int)((_lv+1) * 0.2f); return 20+_lv*(3+Best);
            case 4 : return 40+_lv*3;
            case 5 : return 5+_lv;
            case 6 : Best = (int)((_lv+1) * 0.2f); return 50+_lv*(3+Best);
            default : return 0;
        }
    }

    public static float GetGunStun(int _itemNum)
    {
        switch(_itemNum)
        {
            case 0 : return 0.1f;
            case 1 : return 0.3f;
            case 2 : return 0.3f;
            case 3 : return 0;
            case 4 : return 0;
            case 5 : return 0.3f;
            case 6 : return 0.7f;
            default : return 0;
        }
    }

    public static float GetGunSpeed(int _itemNum)
    {
        switch(_itemNum)
        {
            case 0 : return 0.1f;
            case 1 : return 0.8f;
            case 2 : return 0.4f;
            case 3 : return 0.3f;
            case 4 : return 0.2f;
            case 5 : return 2f;
            case 6 : return 0.1f;
            default : return 0;
        }
    }

    /// <summary>
    /// Guns 0 and 2 reach 4 facing Right and 3 facing any other direction; gun 5 and unknown guns
    /// give 0.
    /// </summary>
    public static float GetGunDist(int _gunNum, EnumList.DIR _dir)
    {
        switch(_gunNum)
        {
            case 0 : return _dir == EnumList.DIR.Right ? 4 : 3;
            case 1 : return 2.5f;
            case 2 : return _dir == EnumList.DIR.Right ? 4 : 3;
            case 3 : return 4f;
            case 4 : return 2;
            case 5 : return 0;
            case 6 : return 2;
            default : return 0;
        }

    }
    #endregion

    #region Armor
    /// <summary>
    /// HP is base + lv*(k+lv); armor 0 at lv 2 gives 75+2*7 = 89. Unknown armor falls through to 0.
    /// </summary>
    public static int GetArmorHp(int _itemNum , int _lv)
    {
        int Best;
        int i = 0;
        int HP = 0;
        switch(_itemNum)
        {
            case 0 : return 75+_lv*(5+_lv);
            case 1 : return 50+_lv*(5+_lv);
            case 2 : return 100+_lv*(15+_lv);
            case 3 : return 35+_lv*(3+_lv);            
            case 4 : return 60+_lv*(4+_lv);
        }

        return HP;
    }
    /// <summary>
    /// Each armor sums (i+c) for i = 0..lv, which equals (lv+1)*c + lv*(lv+1)/2; armor 0 at lv 2
    /// gives 6+7+8 = 21.
    /// </summary>
    public static int GetArmorDef(int _itemNum , int _lv)
    {
        int i = 0;
        int Best;
        int def = 0;
        switch(_itemNum)
        {
            case 0 : 
            i = 0;
                for(; i < _lv+1 ; i++)
                {
                    def += i+6;
                }
            break;
            case 1 : 
            i = 0;
                for(; i < _lv+1 ; i++)
                {
                    def += i+4;
                }
            break;
            case 2 : 
            i = 0;
                for(; i < _lv+1 ; i++)
                {
                    def += i+4;
                }
            break;
            case 3 :
            i = 0;
                for(; i < _lv+1 ; i++)
                {
                    def += i+8;
                }
            break;
            case 4 :
            i = 0;
                for(; i < _lv+1 ; i++)
                {
                    def += i+5;
                }
            break;
        }
        
        return def;
    }

    public static int GetArmorEtcPower(int _itemNum , int _lv)
    {
        int i = 0;
        switch(_itemNum)
        {
            case 0 : return 0;
            case 1 : return 1;
            case 2 : return _lv+1;
            case 3 : return _lv+1;
            case 4 : return 0;
            default : return i;
        }
    }

    #endregion

    #region Hammer

    public static Vector2 GetHammerPower(int _itemNum , int _statLv)
    {
        int i = 0;
        int Less;
        int Best;

        Vector2 Power = Vector2.zero;
        switch(_itemNum)
        {
            case 0 :
                // Accumulates, then adds 2 to both values: lv 1 gives x = 1+2+2 = 5 and y = 2+4+2
                // = 8.
                i = 0;
                for(; i < _statLv+1 ; i++)
                {
                    Power.x +=(i+1);
                    Power.y +=(i+1)*2;
                }
                Power.x += 2;
                Power.y += 2;

            break;
            case 2 :
                {
                    Power.x = _statLv+1;
                    Power.y = _statLv+1;
                }
            break;

            case 1 :
            case 3 :
                Power.x = _statLv+1;

                // y is overwritten on each pass, so it ends as (lv+1)*Less; lv 4 gives Less =
                // (int)1.0+1 = 2 and a result of (5,10).
                Less = (int)((_statLv+1) * 0.2f) + 1;
                Best = Less - 1;
                if(Best <= 1)
                {
                    Best = 1;
                }
                i = 0;
                for(; i < _statLv+1 ; i++)
                {
                    Power.y = (i+1) * Less;
                }
                break;

            case 4 :
                Power.x = _statLv+1;
                Power.y = _statLv+1;
                break;
        }

        return Power;
    }
    /// <summary>
    /// Hammer 0 gives 5 per level from 4, and the others give 3 per level from 3: lv 2 gives 14 and
    /// 9 respectively. Unknown hammers give 0.
    /// </summary>
    public static int GetHammerDoorPower(int _itemNum , int _statLv)
    {
        int i = 0;
        switch(_itemNum)
        {
            case 0 : i = _statLv*5 +4; break;
            case 1 : i = _statLv*3 +3; break;
            case 2 : i = _statLv*3 +3; break;
            case 3 : i = _statLv*3 +3; break;
            case 4 : i = _statLv*3 +3; break;
        }
        return i;
    }
    public static int GetHammerEtcPower(int _itemNum , int _statLv)
    {
        int i = 0;
        switch(_itemNum)
        {
            case 0 : return 0;
            case 1 : return 1;
            case 2 : return _statLv+1;
            // Hammer 3 returns 1 through i, like hammer 1; unknown hammers give 0.
            case 3 : i = 1; break;
            case 4 : return 0;
        }
        return i;
    }
    /// <summary>
    /// Every hammer, listed or not, has extent 1 and delay 1; stun is 2 for hammers 0 to 4 and 1
    /// otherwise.
    /// </summary>
    public static float GetHammerExtent(int _itemNum)
    {
        switch(_itemNum)
        {
            case 0 : return 1;
            case 1 : return 1;
            case 2 : return 1;
            case 3 : return 1;
            case 4 : return 1;
            default : return 1;
        }
    }

    public static float GetHammerStun(int _itemNum)
    {
        switch(_itemNum)
        {
            case 0 : return 2;
            case 1 : return 2;
            case 2 : return 2;
            case 3 : return 2;
            case 4 : return 2;
            default : return 1;
        }
    }

    public static float GetHammerDelay(int _itemNum)
    {
        switch(_itemNum)
        {
            case 0 : return 1;
            case 1 : return 1;
            case 2 : return 1;
            case 3 : return 1;
            case 4 : return 1;
            default : return 1;
        }
    }
    #endregion

    #region Item

    public static Vector2 GetItemPower(int _itemNum , int _lv)
    {
        int i = 0;
        int Less;
        int Best;
        Vector2 Power = Vector2.zero;
        switch(_itemNum)
        {
            case 0 : 
                // Linear in level: item 0 at lv 2 gives (20,25).
                Power.x = 10 + _lv * 5;
                Power.y = 15 + _lv * 5;
                break;
            case 1 :
                Power.x = 15 + _lv * 5;
                Power.y = 20 + _lv * 5;
                break;
            case 2 :
i = 0;
                // lv 1 gives x = 20+30 = 50 and y = 60+90 = 150.
                for(; i < _lv+1 ; i++)
                {
                    Power.x += (i+2)*10;
                    Power.y += (i+2)*30;
                }
                break;
            case 3 :
i = 0;
                for(; i < _lv+1 ; i++)
                {
                    Power.x += (i+1);
                    Power.y += (i+2) * 2;
                }
                break;
        }
        return Power;
    }

    /// <summary>
    /// Fixed per item regardless of level; unknown items give 0.
    /// </summary>
    public static int GetItemTime(int _itemNum , int _lv)
    {
        int Less;
        int Best;
        switch(_itemNum)
        {
            case 0 : return 15;
            case 1 : return 15;
            case 2 : return 20;
            case 3 : return 15;
        }
        return 0;
    }

    /// <summary>
    /// Items 0 to 3 all give lv+2, and unknown items give 0.
    /// </summary>
    public static int GetItemEtc(int _itemNum , int _lv)
    {
        switch(_itemNum)
        {
            case 0 : return _lv+2;
            case 1 : return _lv+2;
            case 2 : return _lv+2;
            case 3 : return _lv+2;
        }
        return 0;
    }
    #endregion
    /// <summary>
    /// Price starts at lv+1 and only the listed combinations replace it. Inventory type 0 or 1,
    /// item 5, upgrade 1 at lv 3 gives 3*2+10 = 16, and type 4 item 0 at lv 2 gives 30. Type 2 and
    /// every unlisted combination keep lv+1.
    /// </summary>
    public static int GetPrice(int _invenType ,int _itemNum , int _upgreadType, int _lv)
    {
        int i = _lv+1;
        switch(_invenType)
        {
            case 0 :
            case 1 :
                switch(_itemNum)
                {
                    case 0 :
                    break;
                    case 1 : switch(_upgreadType)
                        {
                            case 0 : break;
                            case 1 : i = _lv * 2 + 2; break;
                        }
                        break;
                    case 2 :
                    break;
                    case 3 :
                        break;
                        case 4 : 
                            break;
                    case 5 :
                        switch(_upgreadType)
                        {
                            case 0 : i = _lv * 2 + 5; break;
                            case 1 : i = _lv * 2 + 10; break;
                        }
                        break;
                        case 6 :
                        break;
                }
                break;

            case 2 :
                break;

            case 3 :
                switch(_itemNum)
                {
                    case 0 :
                        break;
                    case 1 :  switch(_upgreadType)
                        {
                            case 0 : break;
                            case 1 :  i = _lv * 2 + 2; break;
                        }
                        break;
                    case 2 :switch(_upgreadType)
                        {
                            case 0 :  break;
                            case 1 :  i = _lv * 2 + 2; break;
                        }
                        break;
                    case 3 :switch(_upgreadType)
                        {
                            case 0 :  break;
                            case 1 :  i = _lv * 2 + 2; break;
                        }
                        break;
                    case 4 :switch(_upgreadType)
                        {
                            case 0 :  break;
                            case 1 :  i = _lv * 2 + 2; break;
                        }
                        break;
                    
                }
                break;

            case 4 :
                switch(_itemNum)
                {
                    case 0 : i = 10 * (_lv+1); break;
                    case 1 : i = 10 * (_lv+1); break;
                    case 2 : i = 5 * (_lv+1); break;
                    case 3 : break;
                    case 4 : break;
                }
                break;
        }
        return i;
    }

    /// <summary>
    /// Type 4 returns Info.ItemMaxLv at once. Otherwise the level is kept, raised by 2 for type 2
    /// item 1 and for type 3 item 3, then capped at Info.ItemMaxLv; lv 5 for type 2 item 1 gives 7
    /// unless the cap is lower.
    /// </summary>
    public static int GetLvExp(int _invenType ,int _itemNum , int _lv)
    {
        if(_invenType == 4)
            return Info.ItemMaxLv;

        int i = _lv ;
        switch(_invenType)
        {
            case 0 :
            case 1 :
                switch(_itemNum)
                {
                    case 0 : break;
                    case 1 : break;
                    case 2 : break;
                    case 3 : break;
                    case 4 : break;
                    case 5 : break;
                    case 6 : break;
                }
                break;
            case 2 : 
                switch(_itemNum)
                {
                    case 0 : break;
                    case 1 : i += 2; break;
                    case 2 : break;
                    case 3 : break;
                }
                break;
            case 3 : 
                switch(_itemNum)
                {
                    case 0 : break;
                    case 1 : break;
                    case 2 : break;
                    case 3 : i += 2; break;
                }
                break;

            case 4 : 
                switch(_itemNum)
                {
                    case 0 :
                    case 1 :
                    case 2 :
                    case 3 : 
                    case 4 : return Info.ItemMaxLv;
                }
                break;
        }

        if(i > Info.ItemMaxLv)
            i = Info.ItemMaxLv;

        return i;
    }

}
