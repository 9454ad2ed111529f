using UnityEngine;

// Unit stats by stage (Resources Info/Zombie_Easy), index = stage number / 2: Hp, Power x = min, y = max.
public class UnitInfo : ScriptableObject
{
    public int[] Hp;
    public Vector2[] Power;
}
