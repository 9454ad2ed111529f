/*
 * Serializable entry of Info_ShowInfo's ShowUiList, holding only its time span and State.
 */
using System;

[Serializable]
public class ShowInfo_ShowUi
{
    public float StartTime;
    public float EndTime;
    public SHOWPLAY_STATE State;
}
