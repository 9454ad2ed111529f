/*
 * A spawner event that builds on ZS_Event, which supplies State, run_Check and OnEnd. On enable it
 * sets its remaining count to SpawnCount plus the stage level and records its x position before
 * running the base setup. In Ready it shows pooled ready effects on a timer. Each FixedUpdate that
 * finds State at Hit spawns one pooled zombie, then either ends the event or returns to Play.
 */
using UnityEngine;

public class ZS_EventSpawn : ZS_Event {
	public bool AnimationPlay = false;

	public bool ShowReadyFx = false;
	public bool ShowHitFx = false;
	public bool ShowSpawnFx = false;
	//Zombie
	public string SpawnName = "Zombie_001";
	public EnumList.ANIMATIONLIST[] ZombieSpawnAni = null;
	public Animation sc_Ani = null;
	bool bAniAction = false;
	public int SpawnCount = 0;
	protected int CurrentSpawnCount = 0;
	public Transform tm_SpawnPos = null;

	public Vector3 SpawnRandomPos = Vector3.zero;

	public Transform tm_FxPos = null;
	public Transform tm_FxSpawnPos = null;

	public float ReadyFxSpawnDelay;
	protected float ReadFxSpawnTime = 0f;
	public string ReadFx_Name;
	public string HitFx_Name;
	public string SpawnFx_Name;
	//내용
	public Sound.SOUNDMENU SpawnStartSound = Sound.SOUNDMENU.None;
	bool bSpawnStartSound = false;
	public Sound.SOUNDMENU SpawnSound = Sound.SOUNDMENU.None;
	//star
	bool bShowStar = false;
	int StarNum = 0;

	void OnEnable(){
		if(AnimationPlay == true){
			sc_Ani.Play("idle01");
			bAniAction = false;
		}
		// SpawnCount 3 at stage level 2 gives 5 zombies.
		CurrentSpawnCount = SpawnCount + Manager.Instance.GetStageLv();
		ReadFxSpawnTime = 0;
		Star_Check();

		SetMyPos(transform.position.x);

		bSpawnStartSound = false;

		base.OnEnable();
	}
	//별 표시 여부
	void Star_Check(){
		Star star = GetComponent<Star>();
		if(star != null){
			bShowStar = true;
			StarNum = star.StarNum;
		}else{
			bShowStar = false;
		}
	}

	//------------------------------------------------
	//스폰 될 형식에 맞춰서 파티클과 FX를 띄운다
	//------------------------------------------------
	void OnShowReadyFx(){
		if(ShowReadyFx == false){
			return;
		}
		ReadFxSpawnTime += Time.deltaTime;
		if(ReadFxSpawnTime > ReadyFxSpawnDelay){
			ReadFxSpawnTime = 0;
			GameObject go_Fx = PoolManager.Instance.Show_ObjectPool_Go(ReadFx_Name , tm_FxPos.position);
			go_Fx.SetActive(true);
		}
	}
	void OnShowHitFx(){
		if(ShowHitFx == false){
			return;
		}
		GameObject go_Fx = PoolManager.Instance.Show_ObjectPool_Go(HitFx_Name , tm_FxPos.position);
		go_Fx.SetActive(true);
	}
	void OnShowSpawnFx(){
		if(ShowSpawnFx == false){
			return;
		}
		GameObject go_Fx = PoolManager.Instance.Show_ObjectPool_Go(SpawnFx_Name , tm_FxSpawnPos.position);
		go_Fx.SetActive(true);
	}
	
	void FixedUpdate () {
		run_Check();
		if(State == EnumList.EVENTSTATE.Ready){
			OnShowReadyFx();
		}else if(State == EnumList.EVENTSTATE.Hit){
			if(AnimationPlay == true){
				// bAniAction is reset only in OnEnable, so the action animation and hit effect
				// play once per activation, not once per spawn.
				if(bAniAction == false){					
					sc_Ani.Play("action0");
					OnShowHitFx();
					bAniAction = true;
				}
			}

			if(bSpawnStartSound == false){
				bSpawnStartSound = true;
				if(SpawnStartSound != Sound.SOUNDMENU.None){
					Sound.Instance.Play(SpawnStartSound);
				}
			}

			OnShowSpawnFx();
			ZombieSpawn();
			CurrentSpawnCount--;
			// Because the decrement comes after the spawn, a count of zero or less still yields
			// one zombie before OnEnd.
			if(CurrentSpawnCount <= 0){
				OnEnd();
			}else{
				State = EnumList.EVENTSTATE.Play;
			}
		}
	}

	void ZombieSpawn(){
		if(SpawnSound != Sound.SOUNDMENU.None){
			Sound.Instance.Play(SpawnSound);
		}
		Vector3 tm_SpawnPosAddRandom = tm_SpawnPos.position;
		// Each axis gets a float offset in [-range, range], so a zero component keeps that axis
		// fixed.
		tm_SpawnPosAddRandom += new Vector3(Random.Range(-SpawnRandomPos.x, SpawnRandomPos.x), Random.Range(-SpawnRandomPos.y, SpawnRandomPos.y), Random.Range(-SpawnRandomPos.z, SpawnRandomPos.z));
		
		GameObject go = PoolManager.Instance.Show_ObjectPool_Go(SpawnName, tm_SpawnPosAddRandom);
			
		if(bShowStar == true){
			// Only the first zombie spawned while the stage star is still unclaimed gets the
			// following star; clearing bShowStar stops further ones.
			if(Manager.Instance.GetStageTmpStar(StarNum) == false){
				GameObject go_star = GameObject.Instantiate(PoolManager.Instance.go_SpawnStar, transform.position, Quaternion.identity);
				go_star.GetComponent<Star>().OnFollow(StarNum, go);
				go.GetComponent<UnitZombie>().go_Star = go_star;
				bShowStar = false;
			}
		}

		if(ZombieSpawnAni.Length > 0){
			// The integer Random.Range excludes its upper bound, so num always indexes
			// ZombieSpawnAni.
			int num = Random.Range(0, ZombieSpawnAni.Length);
			go.GetComponent<UnitZombie>().OnSpawn(0.7f, ZombieSpawnAni[num]);
		}
	}
}
