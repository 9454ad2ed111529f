/*
 * Serializable entry of Info_ShowInfo's EventKey list: a trigger item key with its time span.
 */
using System;

[Serializable]
public class ShowInfo_EventKey
{
    public EnumList.TRIGGERITEMKEY EventKey;
    public float StartTime;
    public float EndTime;
    public SHOWPLAY_STATE State;
}
