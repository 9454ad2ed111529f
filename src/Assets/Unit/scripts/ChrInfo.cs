// A unit's base info set in the inspector (UnitZombie.ChrBaseInfo); the code reads none of it.
[System.Serializable]
public class ChrInfo
{
}
