using UnityEngine;

// Events run one after another by Manager.OnIngameEvent: event i happens HitTime[i] seconds after event i-1, with SoundList[i].
[CreateAssetMenu(fileName = "Data", menuName = "ZStory/IngameEventList", order = 2)]
public class IngameEventList : ScriptableObject
{
    public EnumList.EVENTLIST[] EventList = new EnumList.EVENTLIST[0];
    public float[] HitTime = new float[0];
    public Sound.SOUNDMENU[] SoundList = new Sound.SOUNDMENU[0];
}
