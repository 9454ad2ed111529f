using UnityEngine;
using System.Collections.Generic;

// Pool of the scene's prefabs, found by prefab name. A scene fills go_PoolList with its prefabs (kept inactive, like
// inspector references: "money0" carrying Money, "Zombie_001" carrying UnitZombie, fx ...) and sets PoolCount;
// Init_Pool makes PoolCount hidden copies of each under tm_Unit. A name it was not given is loaded from Resources
// "Prefab/<name>" on first use. When every copy of a name is in use, one more is made.
public class PoolManager : MonoBehaviour {
	public static PoolManager instance_ = null;
	public GameObject[] go_PoolList = new GameObject[0];
	public int PoolCount = 5;
	public GameObject go_SpawnStar;
	public Transform tm_Unit;

	private Dictionary<string, GameObject> PrefabList = new Dictionary<string, GameObject>();
	private Dictionary<string, List<GameObject>> PoolList = new Dictionary<string, List<GameObject>>();
	private bool bCreateEnd = false;

	public static PoolManager Instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = FindObjectOfType(typeof(PoolManager)) as PoolManager;
				if(instance_ == null)
				{
					GameObject go = new GameObject("2_PoolManager");
					instance_ = go.AddComponent(typeof(PoolManager)) as PoolManager;
				}
			}
			return instance_;
		}
	}

	public void Init_Pool()
	{
		// Runs once only; later calls do nothing, even if go_PoolList has changed.
		if(bCreateEnd)
			return;

		for(int i=0; i<go_PoolList.Length; ++i)
		{
			// Keyed by name: two prefabs with one name share a single pool list, and the later one
			// is used for extra copies.
			PrefabList[go_PoolList[i].name] = go_PoolList[i];
			for(int n=0; n<PoolCount; ++n)
				Create(go_PoolList[i].name);
		}
		bCreateEnd = true;
	}

	public bool CreateEnd()
	{
		return bCreateEnd;
	}

	GameObject Create(string _name)
	{
		if(tm_Unit == null)
			tm_Unit = transform;

		GameObject prefab;
		if(!PrefabList.TryGetValue(_name, out prefab))
		{
			// A missing resource caches null here, and Instantiate then throws for that name on
			// every call.
			prefab = Resources.Load("Prefab/" + _name) as GameObject;
			PrefabList[_name] = prefab;
		}

		GameObject go = Instantiate(prefab, tm_Unit.position, Quaternion.identity);
		// Drops Unity's "(Clone)" suffix so the name equals the pool key.
		go.name = _name;
		go.SetActive(false);
		go.transform.parent = tm_Unit;

		if(!PoolList.ContainsKey(_name))
			PoolList[_name] = new List<GameObject>();
		PoolList[_name].Add(go);
		return go;
	}

	GameObject GetPoolObject(string _name)
	{
		List<GameObject> list;
		if(PoolList.TryGetValue(_name, out list))
		{
			for(int i=0; i<list.Count; ++i)
			{
				// activeSelf, not activeInHierarchy: a linked copy under an inactive parent still
				// counts as in use.
				if(!list[i].activeSelf)
				{
					// Show_ObjectPool_Link may have moved the copy under another parent.
					list[i].transform.parent = tm_Unit;
					return list[i];
				}
			}
		}
		return Create(_name);
	}

	public void Show_ObjectPool(string _name, Vector3 _pos)
	{
		Show_ObjectPool_Go(_name, _pos);
	}

	public GameObject Show_ObjectPool_Go(string _name, Vector3 _pos)
	{
		GameObject go = GetPoolObject(_name);
		// Position is set before SetActive so enable-time code sees the new place.
		go.transform.position = _pos;
		go.SetActive(true);
		return go;
	}

	// shown as a child of _tm, following it
	public void Show_ObjectPool_Link(string _name, Transform _tm)
	{
		GameObject go = GetPoolObject(_name);
		go.transform.parent = _tm;
		go.transform.localPosition = Vector3.zero;
		go.SetActive(true);
	}

	public void HideAll()
	{
		foreach(List<GameObject> list in PoolList.Values)
		{
			for(int i=0; i<list.Count; ++i)
			{
				list[i].SetActive(false);
				// Also pulls linked copies back from under their other parents.
				list[i].transform.parent = tm_Unit;
			}
		}
	}
}
