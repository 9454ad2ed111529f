/*
 * Holds game-wide tuning constants and stateless helper functions, all reached through static
 * members: stat scaling by level, floor lookup from height, mapping a direction to a rotation or a
 * sign, star flags packed into an integer code, slash-separated integer strings, axis-aligned box
 * overlap, and names for item resources and sprites. Its shared state is the public static fields.
 * These include three layer masks that are cached on first read, and screen halves and quarters
 * captured once when the class initializes. Some helpers are inverse pairs, such as GetStar_bool
 * with GetStar_Int and GetStringToArray with GetArrayToString, so a change to one side must be
 * mirrored in the other.
 */
using UnityEngine;

/// <summary>
/// The Serializable attribute lets Unity store this start/end point pair as a field of serialized
/// objects and assets.
/// </summary>
[System.Serializable]
public class  DoubleVector3
{
    public Vector3    Start;
    public Vector3    End;
}

/// <summary>
/// Every member shown is static, so callers use Info.Member directly and no instance state is
/// involved.
/// </summary>
public class Info : MonoBehaviour {
    public static int[] ClimbCheckValue = new int[] { 2, 10, 20, 100, 200 };

    public static float FloorHeight = 1.5f;
    public static float ZombieUpdateStopDist = 7.0f;
    public static float ZombieHideDist = 24f;

    /// <summary>
    /// These four sizes are computed from Screen once, when the static fields initialize, and keep
    /// those values afterwards even if the screen size changes.
    /// </summary>
    public static int ScreenHeight_Half = (int)(Screen.height * 0.5f);
    public static int ScreenWidth_Half = (int)(Screen.width*0.5f);

    public static int ScreenHeight_Quater = (int)(Screen.height * 0.25f);
    public static int ScreenWidth_Quater = (int)(Screen.width * 0.25f);

    /// <summary>
    /// Zero means not yet looked up; a layer name that resolves to mask 0 is looked up again on
    /// every read.
    /// </summary>
    public static int colltype_bg = 0;
    public static int CollType_Bg
    {
        get {
            if (colltype_bg == 0)
                colltype_bg = LayerMask.GetMask("BG");
            return colltype_bg; 
        }
    }


    public static int colltype_zombie = 0;
    public static int CollType_Zombie
    {
        get {
            if (colltype_zombie == 0)
                colltype_zombie = LayerMask.GetMask("Zombie"); 
            return colltype_zombie;
        }

    }

    public static int colltype_ignoreray = 0;
    public static int CollType_IgnoreRay
    {
        get {
            if (colltype_ignoreray == 0)
                colltype_ignoreray = LayerMask.GetMask("Ignore Raycast");
            return colltype_ignoreray; 
        }
    }


    public static int ChrCount = 1;

    public static int InvenTypeCount = 5;

    public static int StageLvCount = 4;
    public static int StageBlockCount = 6;
    public static int StageMaxCount = 41;

    public static int EquipCount = 5;

    public static int BonusMoney = 250;

    public static int Gacha_1_Price = 3000;

    public static int CashBoxValue = 4;

    public static int ItemMaxLv = 5;

    public static int ChargeStageLock = 3;

    public static int HammerGunLoadAmount = 15;

    public static float ArmorGunLoadTime = 15;

    public static float AutoHealTime = 2f;      // 初期値2(秒)

    /// <summary>
    /// 420 seconds equals the 7 minutes in the next field, so the two should be changed together.
    /// </summary>
    public static int AD_VideoTime_MoneyMul = 420;            // 初期値420(秒)
    public static int AD_VideoTimeMinute_MoneyMul = 7;        // 初期値7(分)
    /// <summary>
    /// 900 seconds is 15 minutes.
    /// </summary>
    public static int AD_VideoTime_Reset     = 900;           // 初期値900(秒)

    public static bool AutoMove = false;

    /// <summary>
    /// Adds a flat bonus that grows with level, e.g. level 2 with base 30 gives 30 + 8 + 15 = 53.
    /// Levels outside 0 to 3 return 0, not the base value.
    /// </summary>
    public static int GetZombieLvPower(int _lv, int _value)
    {
        switch (_lv)
        {
            case 0:
                return _value;
            case 1:
                return _value + (_lv * 2) + 10;
            case 2:
                return _value + (_lv * 4) + 15;
            case 3:
                return _value + (_lv * 7) + 20;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Multiplies the base by 1, 3, 10 or 20 for levels 0 to 3, e.g. level 2 with base 50 gives
    /// 500. Any other level yields 0.
    /// </summary>
    public static int GetZombieLvHp(int _lv, int _value)
    {
        switch (_lv)
        {
            case 0:
                return _value;
            case 1:
                return _value*3;
            case 2:
                return _value*10;
            case 3:
                return _value * 20;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Scales the stage number by 1, 3, 7 or 15 by level, e.g. stage 4 at level 3 gives 60. Other
    /// levels give 0.
    /// </summary>
    public static int GetNpcLvDef(int _lv, int _stage)
    {
        switch (_lv)
        {
            case 0:
                return _stage;
            case 1:
                return _stage*3;
            case 2:
                return _stage*7;
            case 3:
                return _stage*15;
            default:
                return 0;
        }
    }

    public static void TransformLocalReset(Transform _tm) 
    {
        _tm.localPosition = Vector3.zero;
        _tm.localRotation = Quaternion.identity;
        _tm.localScale = Vector3.one;
    }

    /// <summary>
    /// Depth-first search that never tests the root itself. Each child's name is checked, then that
    /// child's whole subtree is searched before moving to the next sibling, so the first match in
    /// that order wins. Returns null when no descendant matches.
    /// </summary>
    public static Transform GetFindTm(string _name, Transform _tm) 
    {
        Transform returnValue = null;
        for (int i = 0; i < _tm.childCount; i++)
        {
            // A zero CompareTo result is treated as a name match.
            if (_tm.GetChild(i).name.CompareTo(_name)==0)
            {
                return _tm.GetChild(i);
            }
            returnValue = GetFindTm(_name, _tm.GetChild(i));

            if (returnValue != null)
                return returnValue;
        }

        return null;
    }

    /// <summary>
    /// Right is the identity, Left is a half turn about Y, and Up and Down are approximate quarter
    /// turns about Y in opposite senses. Any other value falls through to the identity.
    /// </summary>
    public static Quaternion GetRotationDir(EnumList.DIR _dir) 
    {
        Quaternion returnValue = Quaternion.identity;
        switch (_dir)
        {
            case EnumList.DIR.Left:
                returnValue = new Quaternion(0, 1, 0, 0);
                break;
            case EnumList.DIR.Right:
                returnValue = new Quaternion(0, 0, 0, 1);
                break;
            case EnumList.DIR.Up:
                returnValue = new Quaternion(0, -0.7f, 0, 0.7f);
                break;
            case EnumList.DIR.Down:
                returnValue = new Quaternion(0, 0.7f, 0, 0.7f);
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Buckets a height into floors 0 to 5 by fixed thresholds, e.g. y = 3.0 is below 4.2 but not
    /// 2.6, so it returns floor 2. Anything at 7.2 or above is floor 5.
    /// </summary>
    public static int GetFloorNum(float _y)
    {
        int returnValue = 0;

        if (_y < 1.2f)      returnValue = 0;
        else if (_y < 2.6f) returnValue = 1;
        else if (_y < 4.2f) returnValue = 2;
        else if (_y < 5.6f) returnValue = 3;
        else if (_y < 7.2f) returnValue = 4;
        else returnValue = 5;

        return returnValue;
    }

    /// <summary>
    /// Left gives -1 and Right gives +1, swapped when _reverse is true. Every other direction gives
    /// 0 either way, so callers can multiply by the result to zero out the move.
    /// </summary>
    public static int GetRaydirInt(EnumList.DIR _dir, bool _reverse=false) 
    {
        if (_reverse)
        {
            if (_dir == EnumList.DIR.Left) return 1;
            if (_dir == EnumList.DIR.Right) return -1;
        }
        else 
        {
            if (_dir == EnumList.DIR.Left) return -1;
            if (_dir == EnumList.DIR.Right) return 1;
        }

        return 0;
    }

    /// <summary>
    /// Absolute difference of two values, e.g. (2, 5) gives 3.
    /// </summary>
    public static float Distance(float _x, float _y) 
    {
        float returnValue = _x - _y;
        if (returnValue < 0)
            returnValue *= -1;

        return returnValue;
    }

	/// <summary>
	/// Converts 0 to 255 channel values into Unity's 0 to 1 range, e.g. 255 becomes 1. Alpha is
	/// left at the constructor default of 1.
	/// </summary>
	public static Color GetColor (float _r, float _g, float _b)
	{
		float ratio = 1 / 255f;
		return new Color (_r * ratio, _g * ratio, _b * ratio);
	}

    /// <summary>
    /// Unpacks a star code into three flags: 1 to 3 set a single star, 4 to 6 set a pair, and 7 and
    /// 8 set all three. Zero and any other value leave all three false.
    /// </summary>
    public static bool[] GetStar_bool(int _starInfo) 
    {
        bool[] returnValue = new bool[3];
        switch (_starInfo)
        {
            case 0:
                break;
            case 1:
                returnValue[0] = true;
                break;
            case 2:
                returnValue[1] = true;
                break;
            case 3:
                returnValue[2] = true;
                break;
            case 4:
                returnValue[0] = true;
                returnValue[1] = true;
                break;
            case 5:
                returnValue[1] = true;
                returnValue[2] = true;
                break;
            case 6:
                returnValue[0] = true;
                returnValue[2] = true;
                break;
            // Codes 7 and 8 unpack identically, so GetStar_Int turns either back into 7.
            case 7:
            case 8:
                returnValue[0] = true;
                returnValue[1] = true;
                returnValue[2] = true;
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Inverse of GetStar_bool for codes 0 to 7. It reads indexes 0 to 2 only, so the array needs
    /// at least three elements or it throws.
    /// </summary>
    public static int GetStar_Int(bool[] _starInfo) 
    {
        if (!_starInfo[0] && !_starInfo[1] && !_starInfo[2])
            return 0;

        if (_starInfo[0] && !_starInfo[1] && !_starInfo[2])
            return 1;

        if (!_starInfo[0] && _starInfo[1] && !_starInfo[2])
            return 2;

        if (!_starInfo[0] && !_starInfo[1] && _starInfo[2])
            return 3;

        if (_starInfo[0] && _starInfo[1] && !_starInfo[2])
            return 4;

        if (!_starInfo[0] && _starInfo[1] && _starInfo[2])
            return 5;

        if (_starInfo[0] && !_starInfo[1] && _starInfo[2])
            return 6;

        if (_starInfo[0] && _starInfo[1] && _starInfo[2])
            return 7;

        // Every combination of three flags is matched above, so this line is reached only to
        // satisfy the compiler.
        return 0;
    }

    /// <summary>
    /// Counts the stars a code stands for, matching GetStar_bool, e.g. code 5 has two stars and
    /// code 8 has three. Unknown codes count as 0.
    /// </summary>
    public static int GetStar_int_Count(int _n)
    {
        switch (_n)
        {
            case 0:
                return 0;
            case 1:
            case 2:
            case 3:
                return 1;
            case 4:
            case 5:
            case 6:
                return 2;
            case 7:
            case 8:
                return 3;
            default:
                return 0;
        }

    }

    /// <summary>
    /// Splits on '/' and parses each piece, e.g. "3/0/12" becomes {3, 0, 12}. Any empty or
    /// non-numeric piece, including from an empty input string, makes int.Parse throw.
    /// </summary>
    public static int[] GetStringToArray(string _data)
    {
        string[] str = _data.Split('/');
        int[] returnValue = new int[str.Length];

        for (int i = 0; i < str.Length; i++)
        {
            returnValue[i] = int.Parse(str[i]);
        }

        return returnValue;
    }

    /// <summary>
    /// Inverse of GetStringToArray, joining with '/' and no trailing separator, e.g. {3, 0, 12}
    /// becomes "3/0/12". An empty array gives an empty string.
    /// </summary>
    public static string GetArrayToString(int[] _data) 
    {
        string returnValue = string.Empty;

        for (int i = 0; i < _data.Length; i++)
        {
            returnValue += _data[i].ToString();
            if (i < _data.Length - 1)
                returnValue += "/";
        }

        return returnValue;
    }

    /// <summary>
    /// Axis-aligned overlap test that expects each start point to be the lower-left corner and each
    /// end point the upper-right. The checks use strict comparisons, so boxes that only touch along
    /// an edge still count as colliding.
    /// </summary>
    public static bool GetBoxColl(Vector2 _box1StartPoint, Vector2 _box1EndPoint, Vector2 _box2StartPoint, Vector2 _box2EndPoint) 
    {
        if (_box1StartPoint.x > _box2EndPoint.x)
            return false;

        if (_box1EndPoint.x < _box2StartPoint.x)
            return false;

        if (_box1StartPoint.y > _box2EndPoint.y)
            return false;

        if (_box1EndPoint.y < _box2StartPoint.y)
            return false;

        return true;
    }

    /// <summary>
    /// Builds a resource name from the character and inventory type and loads it from the Info
    /// folder. Types 0 and 1 share the Gun_ prefix. Combinations not handled leave the path empty.
    /// The result is null if nothing loads or the asset is not an ItemInfo.
    /// </summary>
    public static ItemInfo GetItemInfo(int _chrNum, int _invenType, int _itemNum)
    {
		string path = string.Empty;
        switch (_chrNum)
        {
            case 0:
                switch (_invenType)
                {
                    case 0:
                    case 1:
                        path = "Gun_" + _itemNum;
                        break;
                    case 2:
                        path = "Armor_" + _itemNum;
                        break;
                    case 3:
					path = "Hammer_" + _itemNum;
                        break;
                    case 4:

					path = "Item_" + _itemNum;
                        break;
                }
                break;
            case 1:
                switch (_invenType)
                {
                    case 0:
                        break;
                }
                break;
        }


        return Resources.Load("Info/" + path) as ItemInfo;
    }

    /// <summary>
    /// Sums the absolute axis differences (Manhattan distance) instead of taking a square root, so
    /// the result is never below the true distance, e.g. (0,0,0) to (3,4,0) gives 7 rather than 5.
    /// </summary>
    public static float FastDistance(Vector3 _pos1, Vector3 _pos2) 
    {
        float x = Mathf.Abs(_pos2.x - _pos1.x);
        float y = Mathf.Abs(_pos2.y - _pos1.y);
        float z = Mathf.Abs(_pos2.z - _pos1.z);

        return x + y + z;
    }

    /// <summary>
    /// Both gun slots share one sprite name, and unhandled values give an empty string.
    /// </summary>
    public static string GetItemTypeImgName(EnumList.EQUIPWEAPON _invenType) 
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                return "item_gun";
            case EnumList.EQUIPWEAPON.Armor:
                return "item_armor";
            case EnumList.EQUIPWEAPON.Hammer:
                return "item_hammer";
            case EnumList.EQUIPWEAPON.Item:
                return "item_etc";
        }

        return string.Empty;
    }

    public static string GetItemImgName(EnumList.EQUIPWEAPON _invenType, int _num)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                return "img_gun" + _num;
            case EnumList.EQUIPWEAPON.Armor:
                return "img_armor" + _num;
            case EnumList.EQUIPWEAPON.Hammer:
                return "img_hammer" + _num;
            case EnumList.EQUIPWEAPON.Item:
                return "img_item" + _num;
        }

        return string.Empty;
    }

    /// <summary>
    /// For weapon and armor slots, any nonzero upgrade type picks the second name. For Item, only
    /// item numbers 0 to 3 have names, and others fall through to an empty string.
    /// </summary>
    public static string GetItemTypeImgName(EnumList.EQUIPWEAPON _invenType, int _upgreadType, int _itemNum) 
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                if (_upgreadType == 0)
                    return "img_up_attack0";

                return "img_up_bullet";
            case EnumList.EQUIPWEAPON.Armor:
                if (_upgreadType == 0)
                    return "img_up_hp";

                return "img_up_def";
            case EnumList.EQUIPWEAPON.Hammer:
                if (_upgreadType == 0)
                    return "img_up_attack1";
                return "common_25_exit";
            case EnumList.EQUIPWEAPON.Item:
                switch (_itemNum)
                {
                    case 0:
                        return "79";
                    case 1:
                        return "img_up_bullet";
                    case 2:
                        return "img_up_attack1";
                    case 3:
                        return "item_gun";
                }
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Label text matching the sprite choice in the GetItemTypeImgName overload with the same
    /// parameters. Branch on the same values when editing either one.
    /// </summary>
    public static string GetItemTypeName(EnumList.EQUIPWEAPON _invenType, int _upgreadType,int _itemNum)
    {
        switch (_invenType)
        {
            case EnumList.EQUIPWEAPON.Gun_0:
            case EnumList.EQUIPWEAPON.Gun_1:
                if (_upgreadType == 0)
                    return "POWER";
                return "magazine";
            case EnumList.EQUIPWEAPON.Armor:
                if (_upgreadType == 0)
                    return "HP";
                return "DEF";
            case EnumList.EQUIPWEAPON.Hammer:
                if (_upgreadType == 0)
                    return "POWER";
                return "DOOR";
            case EnumList.EQUIPWEAPON.Item:
                switch (_itemNum)
                {
                    case 0:
                        return "HEAL";
                    case 1:
                        return "magazine";
                    case 2:
                        return "POWER";
                    case 3:
                        return "item_gun";
                }
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Colors for item numbers 0 to 6. Any other number, including negatives, gets a grey of 135 in
    /// each channel.
    /// </summary>
    public static Color GetItemColor(int _itemNum) 
    {
        switch (_itemNum)
        {
            case 0:
                return Color.red;
            case 1:
                return Info.GetColor(243, 117, 58);
            case 2:
                return Color.yellow;
            case 3:
                return Color.green;
            case 4:
                return Color.blue;
            case 5:
                return Info.GetColor(42, 54, 92);
            case 6:
                return Info.GetColor(95, 0, 255);
        }

        return Info.GetColor(135, 135, 135);
    }

    /// <summary>
    /// Slot counts for inventory types 0 to 4. Any other type gets 4.
    /// </summary>
    public static int GetInvenItemCount(int _invenType) 
    {
        switch (_invenType)
        {
            case 0:
                return 7;
            case 1:
                return 7;
            case 2:
                return 5;
            case 3:
                return 5;
            case 4:
                return 3;
        }

        return 4;
    }
}
