/*
 * Serializable entry of Info_ShowInfo's Sound list: a menu sound effect with its time span.
 */
using System;

[Serializable]
public class ShowInfo_Sound
{
    public Sound.SOUNDMENU SoundFx;
    public float StartTime;
    public float EndTime;
    public SHOWPLAY_STATE State;
}
