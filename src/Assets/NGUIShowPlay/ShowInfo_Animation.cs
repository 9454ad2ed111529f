/*
 * Serializable entry of Info_ShowInfo's AnimationList, naming an animation between StartTime and
 * EndTime.
 */
using System;

[Serializable]
public class ShowInfo_Animation
{
    public string Ani_Name;
    public float StartTime;
    public float EndTime;
    public SHOWPLAY_STATE State;
}
