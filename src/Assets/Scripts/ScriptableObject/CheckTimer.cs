using UnityEngine;

// Timings of a ZS_EventBoom: TimeList[0] from entering to the blast, then the delays hiding each collider in turn.
[CreateAssetMenu(fileName = "Data", menuName = "ZStory/CheckTimer", order = 3)]
public class CheckTimer : ScriptableObject
{
    public float[] TimeList = new float[]{ 1f };
    public float[] CameraShakeTimeList = new float[0];
    public EnumList.CAMERASHAKE[] CameraShakePower = new EnumList.CAMERASHAKE[0];
    public float DeathCollBoxShowTime = 0f;
    public float DeathCollBoxLifeTime = 0.1f;
}
