/*
 * Timed effect emitter with a limited lifetime. Each frame it counts LifeTime down and FxSpawnTime
 * up, and spawns each FxList entry once when FxSpawnTime reaches that entry's SpawnTime, either
 * from PoolManager by the prefab's name or by instantiating the prefab. At LifeTime zero it
 * deactivates Tm_Child's children and destroys itself; disabling the component also deactivates
 * those children.
 */
using UnityEngine;

public class ShowFx : MonoBehaviour {

    public bool ObjPool;
    public Transform Tm_Child;
    public FxData[] FxList;

    string[] PoolName = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
    public float LifeTime;

	void Start () {
        
        if(Tm_Child == null)
            Tm_Child = transform;

        Init();
	}

    void Init()
    {
        if(ObjPool)
        {
            // Pool names come from each SpawnFx prefab's name; the array only grows when pooling
            // is on and six slots are too few.
            if(PoolName.Length < FxList.Length)
                PoolName = new string[FxList.Length];
        }

        for(int i = 0 ; i < FxList.Length ; i++)
        {
            FxList[i].Init();

            if(ObjPool)
                PoolName[i] = FxList[i].SpawnFx.name;
        }
    }

    void OnDisable()
    {
        Child_Hide();
    }

    public float FxSpawnTime;

	void Update () {

        LifeTime -= Time.deltaTime;

        FxSpawnTime += Time.deltaTime;

        SpawnFx();

        if(LifeTime <= 0)
        {
            Child_Hide();
            Destroy(gameObject);
        }
	}

    void Child_Hide()
    {
        for(int i = 0 ; i < Tm_Child.childCount ; i++)
        {
            Tm_Child.GetChild(i).gameObject.SetActive(false);
        }
    }

    void SpawnFx()
    {
        for(int i = 0 ; i < FxList.Length ; i++)
        {
            if(FxList[i].bSpawn)
                continue;

            if(FxList[i].SpawnTime <= FxSpawnTime)
            {
                FxList[i].bSpawn = true;
                GameObject Fx;

                if(ObjPool)
                {
                    Fx = PoolManager.Instance.Show_ObjectPool_Go(PoolName[i],Vector3.zero);
                }else{
                    Fx = Instantiate(FxList[i].SpawnFx,FxList[i].GetSpawnPos(),Quaternion.identity);
                }
                // A helper child placed at the entry's local offset turns that offset into a world
                // position and rotation that follow this object's rotation and scale. For example,
                // offset (1,0,0) on an object turned 90° about Y puts the effect at world offset
                // (0,0,-1).
                GameObject go_SpawnPos = new GameObject();
                Fx.SetActive(true);
                go_SpawnPos.transform.parent = transform;
                go_SpawnPos.transform.localPosition = FxList[i].GetSpawnPos();
                go_SpawnPos.transform.localRotation = Quaternion.identity;
                Fx.transform.position = go_SpawnPos.transform.position;
                Fx.transform.rotation = go_SpawnPos.transform.rotation;
            }
        }
    }
}
