/*
 * Serializable description of one effect to spawn at SpawnTime. Init clears bSpawn and caches
 * tm_SpawnPos's local position, which GetSpawnPos returns; the result stays zero when no transform
 * is set.
 */
using UnityEngine;

[System.Serializable]
public class FxData {

    [HideInInspector]
    public bool bSpawn;

    public GameObject SpawnFx;
    public float SpawnTime;

    public Transform tm_SpawnPos;
    protected Vector3 SpawnPos;

    public EnumList.AXISTYPE SpawnPosType = EnumList.AXISTYPE.World;

    public void Init()
    {
        bSpawn = false;

        if(tm_SpawnPos != null)
            SpawnPos = tm_SpawnPos.localPosition;
    }

    public Vector3 GetSpawnPos()
    {
        return SpawnPos;
    }
}
