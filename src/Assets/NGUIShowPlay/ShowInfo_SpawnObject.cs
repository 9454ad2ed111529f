/*
 * Serializable entry of Info_ShowInfo's SpawnObjetPoolList: a SpawnName and SpawnPos with its time
 * span.
 */
using UnityEngine;
using System;

[Serializable]
public class ShowInfo_SpawnObject
{
    public string SpawnName;
    public Vector3 SpawnPos;
    public float StartTime;
    public float EndTime;
    public SHOWPLAY_STATE State;
}
