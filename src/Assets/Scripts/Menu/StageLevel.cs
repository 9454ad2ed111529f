using UnityEngine;

// Which levels each stage has, indexed by stage number (Info/StageLevel_<player>)
public class StageLevel : ScriptableObject
{
    public bool[] Lv0;
    public bool[] Lv1;
    public bool[] Lv2;
    public bool[] Lv3;
}
