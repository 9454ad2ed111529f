using UnityEngine;
using System.Collections.Generic;

// A timeline that ShowPlay plays: each list entry starts at StartTime and ends at EndTime (seconds).
[CreateAssetMenu(fileName = "Data", menuName = "ZStory/ShowInfo", order = 4)]
public class Info_ShowInfo : ScriptableObject
{
    public float Length = 1f;
    public bool Loop = false;
    public List<ShowInfo_Animation> AnimationList = new List<ShowInfo_Animation>();
    public List<ShowInfo_SpawnObject> SpawnObjetPoolList = new List<ShowInfo_SpawnObject>();
    public List<ShowInfo_ShowUi> ShowUiList = new List<ShowInfo_ShowUi>();
    public List<ShowInfo_EventKey> EventKey = new List<ShowInfo_EventKey>();
    public List<ShowInfo_Sound> Sound = new List<ShowInfo_Sound>();
}
