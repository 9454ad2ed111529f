/*
 * Keeps pre-created, inactive HP bar objects under one parent and hands out the first free one,
 * with a separate pool for NPC bars. Instance finds the scene component or creates one, Start
 * fills the pools once, and callers keep the returned index to fetch their bar later.
 */
using UnityEngine;
using System.Collections.Generic;


public class HpList : MonoBehaviour {
	public static HpList instance_;

	bool Init;
	public List<ui_HpBar>	ui_HpBarList	= new List<ui_HpBar>();
	public List<ui_HpBar>	ui_NpcHpBarList	= new List<ui_HpBar>();
	public GameObject[] go_SpawnHpbar;

	public static HpList Instance{
		get{
			if(instance_ == null){
				instance_ = FindObjectOfType(typeof(HpList)) as HpList;
				if(instance_ == null){
					var obj = new GameObject ("1_HpBarList"); 
					instance_ = obj.AddComponent(typeof(HpList)) as HpList;
				}
			}
			return instance_;
		}
	}
	void Start(){
		Spawn();
	}
	void Spawn(){
		if(Init)	return ;
		Init	= true;
		ui_HpBarList.Clear();
		ui_NpcHpBarList.Clear();
		// Prefab 0 gets 30 copies for the player list, and every later prefab goes to the NPC list
		// (5, then 0 copies). go_SpawnHpbar must not have more than three entries.
		int[] spawnCnt	= new int[]{30,5,00};
		for(int i=0;i<go_SpawnHpbar.Length;i++){
			for(int z=0;z<spawnCnt[i];z++){
				GameObject go = Instantiate (go_SpawnHpbar[i], this.transform.position , Quaternion.identity);
				go.transform.parent = this.transform;
				go.transform.localPosition	=  Vector3.zero;
				go.transform.localRotation	=  Quaternion.identity;
				go.transform.localScale	=  Vector3.one;
				go.SetActive(false);
				if(i == 0){
					ui_HpBarList.Add(go.GetComponent<ui_HpBar>());
				}else{
					ui_NpcHpBarList.Add(go.GetComponent<ui_HpBar>());
				}
			}
		}
		
	}

	/// <summary>
	/// A bar counts as free while its object is inactive. A result of -1 means all are in use, and
	/// passing it to GetHpBar throws.
	/// </summary>
	public int HpInit( Transform _tm , float _sizeY){
		for(int i=0;i<ui_HpBarList.Count;i++){
			if(!ui_HpBarList[i].gameObject.activeSelf){
				ui_HpBarList[i].HpInit(_tm, _sizeY);
				return i;
			}
		}
		return -1;
	}
	public ui_HpBar GetHpBar(int _num){
		return ui_HpBarList[_num];
	}


	public int NpcHpInit( Transform _tm , float _sizeY){
		for(int i=0;i<ui_NpcHpBarList.Count;i++){
			if(!ui_NpcHpBarList[i].gameObject.activeSelf){
				ui_NpcHpBarList[i].HpInit(_tm, _sizeY);
				return i;
			}
		}
		return -1;
	}
	public ui_HpBar GetNpcHpBar(int _num){
		return ui_NpcHpBarList[_num];
	}
}
